// A stand-in for Unity's engine, which is not rebuilt here: a small physics step of boxes, written from what the scripts rely on.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public enum ForceMode2D { Force, Impulse }

  public class Rigidbody2D : Component
  {
    public Vector2 velocity;
    public float mass = 1.0f;
    public float gravityScale = 1.0f;

    /// <summary>
    /// Read-only in this stub, unlike Unity's Rigidbody2D.position, which can also be set.
    /// </summary>
    public Vector2 position => transform.position;

    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
      float scale = mode == ForceMode2D.Impulse ? 1.0f : Time.deltaTime;
      velocity = velocity + force * (scale / mass);
    }

    // the force is turned by the body's rotation, as a force given in its own space
    public void AddRelativeForce(Vector2 relative_force, ForceMode2D mode = ForceMode2D.Force) {
      double radians = transform.eulerAngles.z * System.Math.PI / 180.0;
      float cos = (float)System.Math.Cos(radians);
      float sin = (float)System.Math.Sin(radians);
      AddForce(new Vector2(relative_force.x * cos - relative_force.y * sin, relative_force.x * sin + relative_force.y * cos), mode);
    }

    public void SetRotation(float angle) {
      transform.eulerAngles.z = angle;
    }
  }

  public class Collider2D : Behaviour { }

  public class BoxCollider2D : Collider2D
  {
    public Vector2 size = new Vector2(1.0f, 1.0f);
  }

  public class Collision2D
  {
    public Collider2D collider;
  }

  public static class Physics2D
  {
    public static Vector2 gravity = new Vector2(0.0f, -9.81f);

    // the pairs of boxes that overlapped at the last step
    internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

    internal static void Simulate(float step) {
      foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
        body.velocity = body.velocity + gravity * (body.gravityScale * step);
        body.transform.position = body.transform.position + (Vector3)(body.velocity * step);
      }

      BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D>().Where(box => box.enabled).ToArray();
      HashSet<(BoxCollider2D, BoxCollider2D)> now_touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
      for (int i = 0; i < boxes.Length; i++) {
        for (int j = i + 1; j < boxes.Length; j++) {
          BoxCollider2D box_a = boxes[i];
          BoxCollider2D box_b = boxes[j];
          Rigidbody2D body_a = box_a.GetComponent<Rigidbody2D>();
          Rigidbody2D body_b = box_b.GetComponent<Rigidbody2D>();
          if (body_a == null && body_b == null) { continue; }

          float gap_x = box_b.transform.position.x - box_a.transform.position.x;
          float gap_y = box_b.transform.position.y - box_a.transform.position.y;
          float overlap_x = (box_a.size.x + box_b.size.x) / 2.0f - System.Math.Abs(gap_x);
          float overlap_y = (box_a.size.y + box_b.size.y) / 2.0f - System.Math.Abs(gap_y);
          if (overlap_x <= 0.0f || overlap_y <= 0.0f) { continue; }

          now_touching.Add((box_a, box_b));
          if (!touching.Contains((box_a, box_b))) {
            SendCollision(box_a, box_b);
            SendCollision(box_b, box_a);
          }

          // a body is pushed out of a box that has no body, and loses its velocity along that axis
          if (body_a == null || body_b == null) {
            // Two overlapping boxes that both have a body get their collision messages but are
            // never pushed apart in this stub, unlike Unity, which separates two dynamic bodies.
            Rigidbody2D body = body_a ?? body_b;
            float away = body == body_a ? -1.0f : 1.0f;
            if (overlap_x < overlap_y) {
              body.transform.position.x += away * System.Math.Sign(gap_x) * overlap_x;
              body.velocity.x = 0.0f;
            } else {
              body.transform.position.y += away * System.Math.Sign(gap_y) * overlap_y;
              body.velocity.y = 0.0f;
            }
          }
        }
      }
      touching = now_touching;
    }

    private static void SendCollision(Collider2D receiver, Collider2D other) {
      foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
        Scene.Send(behaviour, "OnCollisionEnter2D", new Collision2D { collider = other });
      }
    }
  }
}
