// A stand-in for Unity's engine, which is not rebuilt here: nothing is drawn; what would be drawn is kept for the host to read.
using System.Linq;

namespace UnityEngine
{
  public class SpriteRenderer : Component
  {
    public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public bool flipX;
  }

  public class Animator : Behaviour
  {
    // the state it last played
    public string played_state;

    public void Play(string state_name) {
      played_state = state_name;
    }
  }

  // an orthographic camera
  public class Camera : Behaviour
  {
    public float orthographicSize;
    public int pixelWidth;
    public int pixelHeight;

    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.enabled && camera.CompareTag("MainCamera"));

    public Vector3 ScreenToWorldPoint(Vector3 position) {
      float units_per_pixel = 2.0f * orthographicSize / pixelHeight;
      Vector3 centre = transform.position;
      return new Vector3(centre.x + (position.x - pixelWidth / 2.0f) * units_per_pixel,
                         centre.y + (position.y - pixelHeight / 2.0f) * units_per_pixel,
                         centre.z + position.z);
    }
  }
}
