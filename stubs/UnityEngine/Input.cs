// A stand-in for Unity's engine, which is not rebuilt here: keys and mouse as the host feeds them, and a cursor that is not drawn.
using System.Collections.Generic;

namespace UnityEngine
{
  public enum KeyCode { A, D, E, F, S, Space }

  public static class Input
  {
    // set by the host: the mouse's screen pixel
    public static Vector3 mousePosition;

    internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
    internal static HashSet<KeyCode> held_last_frame = new HashSet<KeyCode>();

    // for the host: the keys held from now on; every other key is released
    public static void Hold(params KeyCode[] keys) {
      held = new HashSet<KeyCode>(keys);
    }

    public static bool GetKey(KeyCode key) {
      return held.Contains(key);
    }

    public static bool GetKeyDown(KeyCode key) {
      return held.Contains(key) && !held_last_frame.Contains(key);
    }

    public static bool GetKeyUp(KeyCode key) {
      return !held.Contains(key) && held_last_frame.Contains(key);
    }
  }

  public enum CursorMode { Auto }

  public class Texture2D : Object { }

  public class Cursor
  {
    public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursor_mode) { }
  }
}
