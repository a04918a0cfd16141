// The host's part of the game, where Unity would load its scene and run it: the scene is built in code, standard
// input gives the keys and the mouse, and after each line of input a line tells what the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Example
{
  // ===============================================
  // ---------------- The scene --------------------
  // ===============================================
  public static void BuildScene() {
    GameObject main_camera = new GameObject("Main Camera") { tag = "MainCamera" };
    main_camera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
    Camera camera = main_camera.AddComponent<Camera>();
    // Worked number: with orthographicSize 2 and 600 pixels high, the stub's ScreenToWorldPoint
    // gives 2 × 2 / 600 ≈ 0.00667 units per pixel, so the 800 × 600 screen spans about 5.33 × 4
    // units around (0, 0). Pixel (400, 300) maps to (0, 0), and pixel (800, 300) maps to x ≈ 2.67.
    camera.orthographicSize = 2.0f;
    camera.pixelWidth = 800;
    camera.pixelHeight = 600;

    GameObject ground = new GameObject("Ground") { tag = "Ground" };
    // The 20 × 1 box centred at y −1.5 spans y −2.0 to −1.0. The player's 0.3 box, centred at
    // −0.8, reaches down to −0.95, just above it.
    ground.transform.position = new Vector3(0.0f, -1.5f, 0.0f);
    ground.AddComponent<BoxCollider2D>().size = new Vector2(20.0f, 1.0f);

    // the managers start before the player: Bubble.Creation, from Player's Start, adds to the list
    new GameObject("IInteractableManager").AddComponent<IInteractableManager>();
    new GameObject("SummonableManager").AddComponent<SummonableManager>();

    // A prefab stays out of Scene.objects, so it gets no Start or Update and no Find call returns
    // it. Only the copies that Instantiate makes enter the scene.
    GameObject bubble_prefab = new GameObject("Bubble", prefab: true);
    bubble_prefab.AddComponent<Rigidbody2D>().gravityScale = 0.0f;
    bubble_prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
    bubble_prefab.AddComponent<SpriteRenderer>();
    Bubble bubble = bubble_prefab.AddComponent<Bubble>();

    GameObject player = new GameObject("Player") { tag = "Player" };
    player.transform.position = new Vector3(0.0f, -0.8f, 0.0f);
    player.AddComponent<Rigidbody2D>().gravityScale = 0.1f;
    player.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
    player.AddComponent<SpriteRenderer>();
    player.AddComponent<Animator>();
    // The field receives the Bubble script, not its GameObject. If Player's field type cannot hold
    // a Bubble, FieldInfo.SetValue throws. It is set before any frame, so Player's Start already
    // sees it.
    SetSerializedField(player.AddComponent<Player>(), "bubble_prefab", bubble);

    GameObject boss_bullet_prefab = new GameObject("BossBullet", prefab: true);
    Rigidbody2D boss_bullet_body = boss_bullet_prefab.AddComponent<Rigidbody2D>();
    boss_bullet_body.gravityScale = 0.0f;
    boss_bullet_body.mass = 2.0f;
    BossBullet boss_bullet = boss_bullet_prefab.AddComponent<BossBullet>();

    GameObject boss = new GameObject("Boss");
    boss.transform.position = new Vector3(-2.0f, 0.0f, 0.0f);
    Rigidbody2D boss_body = boss.AddComponent<Rigidbody2D>();
    boss_body.gravityScale = 0.0f;
    boss_body.mass = 10.0f;
    SetSerializedField(boss.AddComponent<Boss>(), "boss_bullet_prefab", boss_bullet);
  }

  // as the editor's scene loading sets a script's serialized field
  private static void SetSerializedField(MonoBehaviour script, string field_name, object value) {
    // Instance | NonPublic finds only a non-public field declared on the script's own type. A
    // public or misspelt field gives null, and SetValue then throws.
    script.GetType().GetField(field_name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
  }

  // ===============================================
  // ---------------- The screen -------------------
  // ===============================================
  public static string Screen() {
    // Screen needs a Player and a Boss in the scene. If either is missing, FindObjectOfType gives
    // null and the lines below throw.
    Player player = UnityEngine.Object.FindObjectOfType<Player>();
    Rigidbody2D player_body = player.GetComponent<Rigidbody2D>();
    // Each bubble is listed in scene order as its 2D position and sprite colour. The prefab is not
    // among them.
    IEnumerable<string> bubbles = UnityEngine.Object.FindObjectsOfType<Bubble>()
      .Select(bubble => $"{(Vector2)bubble.transform.position} {bubble.GetComponent<SpriteRenderer>().color}");
    BossBullet[] bullets = UnityEngine.Object.FindObjectsOfType<BossBullet>();

    return $"player {player_body.position} v {player_body.velocity} {player.GetComponent<Animator>().played_state}"
      + $" flipX {player.GetComponent<SpriteRenderer>().flipX} | bubbles [{string.Join(", ", bubbles)}]"
      + $" | boss {(Vector2)UnityEngine.Object.FindObjectOfType<Boss>().transform.position}"
      + $" | bullets {bullets.Length} [{string.Join(", ", bullets.Select(bullet => (Vector2)bullet.transform.position))}]";
  }

  // ===============================================
  // ---------------- The input --------------------
  // ===============================================
  // each line: <frames> [KEY ...] [mouse <x> <y>], those keys held for that many frames, the mouse at that screen pixel
  public static void Main() {
    BuildScene();
    int frames_run = 0;
    string line;
    while ((line = Console.ReadLine()) != null) {
      // RemoveEmptyEntries tolerates repeated spaces. A blank line runs no frames and prints
      // nothing.
      string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0) { continue; }

      // For example, "25 D Space mouse 600 300" holds D and Space for 25 frames. If the first word
      // is not a number, it is reported as unknown and the loop below never runs.
      string unknown = int.TryParse(words[0], out int frames) ? null : words[0];
      List<KeyCode> keys = new List<KeyCode>();
      // A line without "mouse" keeps the last mouse position.
      Vector3 mouse_position = Input.mousePosition;
      for (int i = 1; i < words.Length && unknown == null; i++) {
        // "mouse" needs two numbers after it. Otherwise it falls to the key check, fails it, and
        // the line is skipped.
        if (words[i] == "mouse" && i + 2 < words.Length && float.TryParse(words[i + 1], out float x) && float.TryParse(words[i + 2], out float y)) {
          mouse_position = new Vector3(x, y, 0.0f);
          i += 2;
        } else if (Enum.GetNames<KeyCode>().Contains(words[i])) {
          keys.Add(Enum.Parse<KeyCode>(words[i]));
        } else {
          unknown = words[i];
        }
      }
      if (unknown != null) {
        Console.WriteLine($"unknown key {unknown}: line skipped");
        continue;
      }

      // Hold replaces the held set, so any key left off this line is released. GetKeyDown is true
      // only in the first frame, because each Frame copies held into held_last_frame at its end.
      Input.Hold(keys.ToArray());
      Input.mousePosition = mouse_position;
      for (int i = 0; i < frames; i++) { Scene.Frame(); }
      frames_run += frames;
      // Time is frames_run × 0.02 s, so after 50 frames this prints "t 1.00 s". A line of 0 frames
      // only sets input and prints.
      Console.WriteLine($"t {frames_run * Time.deltaTime:F2} s | {Screen()}");
    }
  }
}
