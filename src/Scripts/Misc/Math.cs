/*
 * Provides 2D vector helpers: dot product, magnitude, the direction between two points, and the
 * planar distance between two GameObjects with z ignored.
 */
using UnityEngine;

public class Math
{
  public static float DotProduct2D(Vector2 source, Vector2 target) {
    return (source.x * target.x + (source.y * target.y));
  }

  public static float RetrieveMagnitude(Vector2 source) {
    return Mathf.Sqrt(DotProduct2D(source, source));
  }

  /// <summary>
  /// Returns target minus source, or its unit vector when normalized is set; the signs are stripped
  /// and then restored, so the result is unchanged. For example, source (0,0) and target (-3,4)
  /// gives (-0.6, 0.8). Coincident points give a magnitude of 0, and the float division then yields
  /// NaN components.
  /// </summary>
  public static Vector2 RetrieveDirectionVector(Vector2 source, Vector2 target, bool normalized) {
    Vector2 direction = new Vector2(target.x - source.x, target.y - source.y);

    bool x_negative = direction.x < 0;
    bool y_negative = direction.y < 0;

    if(x_negative) { direction.x *= -1.0f; }
    if(y_negative) { direction.y *= -1.0f; }

    if(normalized) {
      float magnitude = RetrieveMagnitude(direction);
      
      direction.x /= magnitude;
      direction.y /= magnitude;

      if(x_negative) { direction.x *= -1.0f; }
      if(y_negative) { direction.y *= -1.0f; }

      return direction;
    } else {
      if(x_negative) { direction.x *= -1.0f; }
      if(y_negative) { direction.y *= -1.0f; }

      return direction;    
    }
  }


  /// <summary>
  /// Uses only x and y; for example, positions (0,0,5) and (3,4,0) are 5 apart.
  /// </summary>
  public static float DistanceBetweenTwoObjects(GameObject source, GameObject target) {
    Vector3 source_position = source.transform.position;
    Vector3 target_position = target.transform.position;


    float dist_x = Mathf.Pow(target_position.x - source_position.x, 2);
    float dist_y = Mathf.Pow(target_position.y - source_position.y, 2);
    
    return Mathf.Sqrt(dist_x + dist_y);
  }
}
