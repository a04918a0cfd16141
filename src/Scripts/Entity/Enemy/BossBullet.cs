/*
 * Launches a bullet with a single impulse along its own facing and destroys its GameObject once a
 * 2.0 lifetime timer finishes. Creation sets a component up from outside, including its rotation,
 * while Start repeats the same setup for instances entering the scene. The firable flag makes
 * FixedUpdate apply the impulse only once.
 */
using UnityEngine;

using Timer;


public class BossBullet : MonoBehaviour
{
  private Rigidbody2D rigid_body;
  private StandardTimer existence_timer;
  private bool is_dying = false;
  /// <summary>
  /// Stays true until the first physics step consumes it, so the launch impulse is applied exactly
  /// once.
  /// </summary>
  private bool firable = true;

  private void InitializeRigidBody() {
    this.rigid_body = GetComponent<Rigidbody2D>();
  }

  private void InitializeExistenceSettings() {
    this.existence_timer = new StandardTimer(2.0f);
    
    return;
  }
  private void RunExistenceTimer() {
    StandardTimer.StartTimer(existence_timer);
    StandardTimer.RunTimer(existence_timer);

    if(StandardTimer.RetrieveTimerState(existence_timer) == TimerStates.Finished) {
      is_dying = true;
    }

    return;
  }

  private void Start()
  {
    InitializeRigidBody();
    InitializeExistenceSettings();
    RunExistenceTimer();
  }

  // ===============================================
  // ------------------ Summonables -----------------
  // ===============================================


  public static void Creation(BossBullet boss_bullet_script, float rotation_value) {
    boss_bullet_script.InitializeExistenceSettings();
    boss_bullet_script.InitializeRigidBody();
    boss_bullet_script.InitializeExistenceSettings();
    boss_bullet_script.RunExistenceTimer();
    
    // The rotation set here determines the direction AddRelativeForce pushes in FixedUpdate.
    boss_bullet_script.rigid_body.SetRotation(rotation_value);

    boss_bullet_script.firable = true;

    return;
  }
  private void FixedUpdate() {
    if(firable) {
      // A force of (5, 0) in local space pushes the bullet along its own x axis; Impulse mode
      // applies it as an instant change in velocity.
      rigid_body.AddRelativeForce(new Vector2(5.0f, 0.0f), ForceMode2D.Impulse);
      firable = false;
    }

    
    return;
  }
  private void Update()
  {
    // The existence timer advances every frame, and the bullet is destroyed on the frame it
    // finishes.
    RunExistenceTimer();
    if(is_dying) {
      Destroy(gameObject);
    }


    return;
  }
}
