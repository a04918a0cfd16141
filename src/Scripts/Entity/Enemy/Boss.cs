/*
 * Drives an enemy that repeats a four-phase vertical movement cycle on the physics step and fires
 * a fan of three bullets each time a cooldown timer comes round. Start must run both initializers
 * before FixedUpdate and Update touch the rigidbody or the timers. Movement and firing use
 * separate StandardTimer instances, so their cycles run independently of each other.
 */
using UnityEngine;
using Timer;
using Summon;


public class Boss : MonoBehaviour {

  // ================================================
  // --------------- Summonables --------------------
  // ================================================

  [SerializeField]
  private MonoBehaviour boss_bullet_prefab;
  private Summonable boss_bullet_summonable;
  private StandardTimer boss_bullet_summon_cooldown_timer;
  private void InitializeSummonables() {
    // Prepares the prefab's own BossBullet component with a zero rotation before the prefab's
    // GameObject is wrapped for summoning.
    BossBullet.Creation(boss_bullet_prefab as BossBullet, 0f);
    this.boss_bullet_summonable = new Summonable(boss_bullet_prefab.gameObject);
    this.boss_bullet_summon_cooldown_timer = new StandardTimer(5.0f);

    Debug.Log("init boss_bullet_summon_cooldown+timer");
  }
  private void SummonBossBullet() {
    // Only the Waiting case fires; Running just advances the cooldown and Finished resets it, so
    // at most one volley is fired per cooldown round.
    switch(StandardTimer.RetrieveTimerState(boss_bullet_summon_cooldown_timer)) {
      case TimerStates.Waiting:
        StandardTimer.StartTimer(boss_bullet_summon_cooldown_timer);

        Vector3 summon_position = transform.position;

        // Three bullets spawn at the boss's current position with rotations of 45, -45 and 90,
        // which BossBullet uses as the direction of its launch impulse.
        Summonable.SummonObject(boss_bullet_summonable, summon_position, 45f);
        Summonable.SummonObject(boss_bullet_summonable, summon_position, -45f);
        Summonable.SummonObject(boss_bullet_summonable, summon_position, 90f);
        break;
      case TimerStates.Running:
        StandardTimer.RunTimer(boss_bullet_summon_cooldown_timer);
        break;
      case TimerStates.Finished:
        StandardTimer.ResetTimer(boss_bullet_summon_cooldown_timer);
        break;
      default:
        return;
    }
  }
  // ===============================================
  // ---------------- Movement ---------------------
  // ===============================================
  [SerializeField]
  private Rigidbody2D rigid_body;
  private Vector2 left_force;
  private Vector2 right_force;
  private Vector2 up_force;
  private Vector2 down_force;
  /// <summary>
  /// Shared by all four movement phases; each phase resets it when it finishes, so every phase
  /// lasts one 3.0 timer run.
  /// </summary>
  private StandardTimer timer;
  /// <summary>
  /// Phase index: 0 pushes up, 1 holds still, 2 pushes down, 3 holds still, then the cycle wraps
  /// back to 0.
  /// </summary>
  private int current_movement;
  private void InitializeMovementSettings() {
    this.rigid_body = GetComponent<Rigidbody2D>();
    this.left_force = new Vector2(-3.0f, 0.0f);
    this.right_force = new Vector2(3.0f, 0.0f);
    this.up_force = new Vector2(0.0f, 3.0f);
    this.down_force = new Vector2(0.0f, -3.0f);

    this.timer = new StandardTimer(3.0f);
    this.current_movement = 0;

  }
  private void ApplyMovement() {
    // Start and run are called on every physics step; the phase checks below then test whether
    // this step finished the timer.
    StandardTimer.StartTimer(timer);
    StandardTimer.RunTimer(timer);


    if(current_movement == 0) {
      // AddForce uses the default continuous force mode, so the upward push builds speed across
      // the whole phase.
      rigid_body.AddForce(up_force);
      if(StandardTimer.RetrieveTimerState(timer) == TimerStates.Finished) {
        current_movement += 1;
        StandardTimer.ResetTimer(timer);
      }
    } else if(current_movement == 1) {
      // Velocity is zeroed on every step of this phase, so the boss halts and stays in place until
      // the timer finishes.
      rigid_body.velocity = new Vector2(0.0f, 0.0f);
      
      if(StandardTimer.RetrieveTimerState(timer) == TimerStates.Finished) {
        current_movement += 1;
        StandardTimer.ResetTimer(timer);
      }
    } else if(current_movement == 2) {
      rigid_body.AddForce(down_force);
      
      if(StandardTimer.RetrieveTimerState(timer) == TimerStates.Finished) {
        current_movement += 1;
        StandardTimer.ResetTimer(timer);
      }
    } else {
      rigid_body.velocity = new Vector2(0.0f, 0.0f);

      if(StandardTimer.RetrieveTimerState(timer) == TimerStates.Finished) {
        current_movement = 0;
        StandardTimer.ResetTimer(timer);
      }
    }
  }


  private void Start() {
    Debug.Log("Starting boss...");

    InitializeSummonables();
    InitializeMovementSettings();
  }
  /// <summary>
  /// Movement runs on the physics step because it applies forces to the rigidbody.
  /// </summary>
  private void FixedUpdate() {
    Debug.Log("Boss Moving");

    ApplyMovement();
  }
  /// <summary>
  /// Firing runs every frame, so the cooldown timer advances per frame rather than per physics
  /// step.
  /// </summary>
  private void Update() {
    SummonBossBullet();
  }
}
