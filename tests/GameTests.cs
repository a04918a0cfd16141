using System.Linq;
using UnityEngine;
using Xunit;

// the game's jobs on the scene the example builds, driven through the stand-in's frames and input
public class GameTests
{
  private readonly Rigidbody2D player_body;

  public GameTests() {
    Scene.Clear();
    Example.BuildScene();
    player_body = Object.FindObjectOfType<Player>().GetComponent<Rigidbody2D>();
    Run(20);
  }

  /// <summary>
  /// Hold replaces the whole held set, so a call with no keys releases all of them. The keys stay
  /// held for every frame of the run, but GetKeyDown is true only in the first frame, because Frame
  /// copies held into held_last_frame at its end.
  /// </summary>
  private static void Run(int frames, params KeyCode[] keys) {
    Input.Hold(keys);
    for (int i = 0; i < frames; i++) { Scene.Frame(); }
  }

  // a bubble at a screen pixel: the player reads the mouse a frame before F
  private static Bubble SummonBubble(float x, float y) {
    Input.mousePosition = new Vector3(x, y, 0.0f);
    Run(1);
    Run(1, KeyCode.F);
    // Last relies on the new bubble's object coming after older ones in Scene.objects, since the
    // GameObject constructor appends; if no bubble is found, Last throws.
    return Object.FindObjectsOfType<Bubble>().Last();
  }

  private static Color ColorOf(Component component) {
    return component.GetComponent<SpriteRenderer>().color;
  }

  // ===============================================
  // ------------------ Player ---------------------
  // ===============================================
  [Fact]
  public void WalkingPushesEachWayIsCappedAndDecaysToAStop() {
    Run(30, KeyCode.D);
    Assert.InRange(player_body.velocity.x, 0.7f, 0.9f);

    // the key is read in Update, the force applied in the next FixedUpdate
    Run(2, KeyCode.A);
    Assert.Equal(-0.06f, player_body.velocity.x, 4);

    Run(60);
    // Sixty frames with no key, 1.2 s, must bring the horizontal speed to exactly zero.
    Assert.Equal(0.0f, player_body.velocity.x);

    player_body.velocity = new Vector2(0.0f, 3.0f);
    Run(1);
    // Worked numbers: 3.0 − 4.0 × 0.02 − 9.81 × 0.1 × 0.02 = 3.0 − 0.08 − 0.01962 = 2.90038. The
    // last term matches one Simulate gravity step at a gravity scale of 0.1.
    Assert.Equal(3.0f - 4.0f * 0.02f - 9.81f * 0.1f * 0.02f, player_body.velocity.y, 4);
  }

  [Fact]
  public void TwoJumpsUntilTheGroundRestoresThemAndSDrivesDown() {
    Run(2, KeyCode.Space);
    // Space held for two frames is one key-down, so one jump, which raises the speed by 0.45 to
    // 0.5.
    Assert.InRange(player_body.velocity.y, 0.45f, 0.5f);
    Run(5);
    float before = player_body.velocity.y;
    Run(2, KeyCode.Space);
    Assert.InRange(player_body.velocity.y - before, 0.45f, 0.5f);

    Run(5);
    before = player_body.velocity.y;
    Run(2, KeyCode.Space);
    // A third press before landing only sees the speed fall, so two jumps are all there are before
    // the ground.
    Assert.True(player_body.velocity.y < before);

    Run(100);
    // After 100 frames (2 s) the player rests at y −0.85, and a jump works again.
    Assert.Equal(-0.85f, player_body.position.y, 3);
    Run(2, KeyCode.Space);
    Assert.InRange(player_body.velocity.y, 0.45f, 0.5f);

    before = player_body.velocity.y;
    Run(2, KeyCode.S);
    // The expected drop is 2.0 × 0.02 = 0.04 plus two gravity steps of 0.01962 each, 0.07924 in
    // all.
    Assert.Equal(before - 2.0f * 0.02f - 2 * 9.81f * 0.1f * 0.02f, player_body.velocity.y, 4);
  }

  [Fact]
  public void FSummonsABubbleAtTheMouseThenWaitsItsCooldown() {
    Bubble bubble = SummonBubble(460.0f, 218.0f);
    // The expected point depends on the camera the example builds, mapped by ScreenToWorldPoint
    // from pixel (460, 218).
    Assert.Equal(0.4f, bubble.transform.position.x, 4);
    Assert.Equal(-82.0f / 150.0f, bubble.transform.position.y, 4);
    Assert.Equal(0.0f, bubble.transform.position.z);

    Run(10);
    Run(1, KeyCode.F);
    // Eleven frames after the first summon, F adds no bubble.
    Assert.Single(Object.FindObjectsOfType<Bubble>());

    SummonBubble(250.0f, 450.0f);
    Run(50);
    SummonBubble(250.0f, 450.0f);
    // The first bubble still lives, so two bubbles mean that exactly one of the last two summons
    // added a bubble.
    Assert.Equal(2, Object.FindObjectsOfType<Bubble>().Length);
  }

  [Fact]
  public void AnimationShowsSummonThenRunningTurnedThenIdle() {
    Animator animator = Object.FindObjectOfType<Animator>();
    SpriteRenderer sprite_renderer = Object.FindObjectOfType<Player>().GetComponent<SpriteRenderer>();
    Assert.Equal("Idle", animator.played_state);

    SummonBubble(250.0f, 450.0f);
    Run(6);
    // Six frames after the summon, Summon is still the state played; two more frames bring Idle
    // back.
    Assert.Equal("Summon", animator.played_state);
    Run(2);
    Assert.Equal("Idle", animator.played_state);

    Run(5, KeyCode.A);
    Assert.Equal("Running", animator.played_state);
    // Walking left flips the sprite on x, and walking right turns it back.
    Assert.True(sprite_renderer.flipX);
    Run(5, KeyCode.D);
    Assert.Equal("Running", animator.played_state);
    Assert.False(sprite_renderer.flipX);
  }

  // ===============================================
  // ------------------ Bubble ---------------------
  // ===============================================
  [Fact]
  public void EThrowsThePlayerTowardABubbleInReachOnce() {
    Bubble bubble = SummonBubble(460.0f, 218.0f);
    Run(1);
    // Colours here use a 0–255 scale. A frame after the summon, the bubble in reach shows green.
    Assert.Equal(new Color(0, 125, 0, 1), ColorOf(bubble));

    Run(1, KeyCode.E);
    // This is the bubble's position minus the player's, written as a sum with the player's
    // position times −1.
    Vector2 toward = new Vector2(bubble.transform.position.x, bubble.transform.position.y) + player_body.position * -1.0f;
    Assert.Equal(5.0f, Math.RetrieveMagnitude(player_body.velocity), 3);
    // The throw is checked by its speed of 5 and by its slope y/x matching the direction to the
    // bubble; the bubble then shows red.
    Assert.Equal(toward.y / toward.x, player_body.velocity.y / player_body.velocity.x, 3);
    Assert.Equal(new Color(125, 0, 0, 1), ColorOf(bubble));

    Run(1);
    Run(1, KeyCode.E);
    // A second E on the same bubble brings no new throw at speed 5.
    Assert.True(Math.RetrieveMagnitude(player_body.velocity) < 5.0f);
  }

  [Fact]
  public void EOutOfReachDoesNothing() {
    Bubble bubble = SummonBubble(250.0f, 450.0f);
    Run(1);
    Run(1, KeyCode.E);
    Assert.Equal(new Vector2(0.0f, 0.0f), player_body.velocity);
    Assert.Equal(new Color(255, 255, 255, 1), ColorOf(bubble));
  }

  [Fact]
  public void ABubbleFadesAfterItsFiveSecondsThenIsDestroyed() {
    Bubble bubble = SummonBubble(250.0f, 450.0f);
    // The summon's two frames plus 245 make the bubble about 4.9 s old and still white. Ten more
    // frames pass five seconds, and it shows (0, 130, 142) at partial alpha; 50 more frames and it
    // is gone.
    Run(245);
    Assert.Equal(new Color(255, 255, 255, 1), ColorOf(bubble));

    Run(10);
    Color dying = ColorOf(bubble);
    Assert.Equal((0.0f, 130.0f, 142.0f), (dying.r, dying.g, dying.b));
    Assert.InRange(dying.a, 0.5f, 0.8f);

    Run(50);
    Assert.Empty(Object.FindObjectsOfType<Bubble>());
  }

  [Fact]
  public void AHitBubbleDiesAtOnceAndLeavesTheInteractableManager() {
    IInteractableManager manager = Object.FindObjectOfType<IInteractableManager>();
    Bubble bubble = SummonBubble(400.0f, 173.0f);
    // The bubble is added to the manager so that its leaving the list can be seen; Frame sends
    // OnDestroy to a destroyed object's behaviours before removing it.
    IInteractableManager.AddInteractable(manager, bubble);

    Run(1);
    // Summoned at pixel (400, 173), the bubble is hit within one frame: its collider turns off,
    // and it shows the dying colour at once.
    Assert.False(bubble.GetComponent<Collider2D>().enabled);
    Assert.Equal(new Color(0, 130, 142, 1), ColorOf(bubble));

    Run(50);
    Assert.Empty(Object.FindObjectsOfType<Bubble>());
    Assert.DoesNotContain(bubble, IInteractableManager.RetrieveInteractableList(manager));
  }

  // ===============================================
  // ------------------ Managers -------------------
  // ===============================================
  [Fact]
  public void TheInteractableManagerHoldsThePlayerAndTheBubblePrefab() {
    IInteractableManager manager = Object.FindObjectOfType<IInteractableManager>();
    Player player = Object.FindObjectOfType<Player>();
    var interactables = IInteractableManager.RetrieveInteractableList(manager);
    Assert.Equal(2, interactables.Count);
    Assert.Contains(player, interactables);
    // The second entry is the Bubble on a prefab, whose object is not in Scene.objects.
    Bubble prefab_bubble = Assert.IsType<Bubble>(interactables[1]);
    Assert.DoesNotContain(prefab_bubble.gameObject, Scene.objects);

    IInteractableManager.RemoveInteractable(manager, player);
    // The interactables list was read before the removal, so these checks expect the manager to
    // return its live list and not a copy.
    Assert.Single(interactables);
    IInteractableManager.AddInteractable(manager, player);
    Assert.Contains(player, interactables);
  }

  [Fact]
  public void TheSummonableManagerAddsListsAndRemoves() {
    SummonableManager manager = Object.FindObjectOfType<SummonableManager>();
    Summon.Summonable summonable = new Summon.Summonable();
    SummonableManager.AddSummonable(manager, summonable);
    Assert.Single(SummonableManager.RetrieveSummonableList(manager), summonable);

    SummonableManager.RemoveSummonable(manager, summonable);
    Assert.Empty(SummonableManager.RetrieveSummonableList(manager));
  }

  // ===============================================
  // ------------------ Boss -----------------------
  // ===============================================
  [Fact]
  public void TheBossIsPushedUpHeldPushedDownAndHeld() {
    Transform boss = Object.FindObjectOfType<Boss>().transform;
    // Counting the constructor's 20 frames, the boss is up by frame 160 (3.2 s), holds until frame
    // 290, is back near 0 by frame 455, and holds until frame 590.
    Run(140);
    float top = boss.position.y;
    Assert.InRange(top, 1.2f, 1.5f);
    Run(130);
    Assert.Equal(top, boss.position.y);
    Run(165);
    Assert.InRange(boss.position.y, -0.1f, 0.1f);
    float bottom = boss.position.y;
    Run(135);
    Assert.Equal(bottom, boss.position.y);
  }

  [Fact]
  public void TheBossFiresThreeTurnedBulletsEveryCooldownCycle() {
    // The scene is rebuilt so that the bullets found are the ones fired in its first frame.
    Scene.Clear();
    Example.BuildScene();
    Run(1);
    BossBullet[] bullets = Object.FindObjectsOfType<BossBullet>();
    // FindObjectsOfType walks Scene.objects in order, so 45, −45, 90 is the order in which the
    // bullets were created.
    Assert.Equal(new[] { 45.0f, -45.0f, 90.0f }, bullets.Select(bullet => bullet.transform.eulerAngles.z));
    Vector3 boss_position = Object.FindObjectOfType<Boss>().transform.position;
    Assert.All(bullets, bullet => Assert.Equal(boss_position, bullet.transform.position));

    Run(240);
    // After 241 frames no bullet is alive; 15 frames later a new volley of three appears.
    Assert.Empty(Object.FindObjectsOfType<BossBullet>());
    Run(15);
    Assert.Equal(3, Object.FindObjectsOfType<BossBullet>().Length);
  }

  [Fact]
  public void ABossBulletFliesOffWithItsImpulseAndLeavesAfterTwoSeconds() {
    Scene.Clear();
    Example.BuildScene();
    Run(2);
    BossBullet bullet = Object.FindObjectOfType<BossBullet>();
    Vector2 velocity = bullet.GetComponent<Rigidbody2D>().velocity;
    // Equal x and y of 1.7678 are 2.5 × cos 45°: a speed of 2.5 along the first bullet's 45° turn,
    // with no gravity showing in y.
    Assert.Equal(1.7678f, velocity.x, 3);
    Assert.Equal(1.7678f, velocity.y, 3);

    Run(95);
    // Ninety-seven frames after the build (1.94 s) all three bullets remain. By frame 102 they are
    // gone, and their objects have left Scene.objects.
    Assert.Equal(3, Object.FindObjectsOfType<BossBullet>().Length);
    Run(5);
    Assert.Empty(Object.FindObjectsOfType<BossBullet>());
    Assert.DoesNotContain(bullet.gameObject, Scene.objects);
  }
}
