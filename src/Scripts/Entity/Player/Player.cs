/*
 * Controls the player character. Update reads the bound keys, summons a bubble at the mouse cursor
 * on a cooldown and chooses an animation, while FixedUpdate turns the stored key flags into
 * forces, with speed caps and friction-like slowing. Jumps draw on a MovementHandler.JumpMovement
 * counter that is reset on contact with a Ground-tagged collider. The mouse position is sampled in
 * LateUpdate, so a summon uses the position captured in the previous frame. The input flags are
 * the state shared between the per-frame and per-physics-step halves.
 */
using UnityEngine;
using Timer;
using Summon;


public class Player : MonoBehaviour, HealthHandler.IDamageable, InputHandler.IInteractable {

  // ===============================================
  // --------------- Character variables -----------
  // ===============================================
  private string player_name;

  private void InitializePlayerCharacteristics() {
    player_name = "apple";
  }

  // ===============================================
  // -------------- Hotkey Handling ----------------
  // ===============================================
  private InputHandler.Configuration config;
  private void InitializeInputHandlerConfiguration() {
    config = new InputHandler.Configuration();

    // These key names must match the strings used in ReadInputKeys exactly.
    InputHandler.Configuration.AddKey(config, "move_left", KeyCode.A);
    InputHandler.Configuration.AddKey(config, "move_right", KeyCode.D);
    InputHandler.Configuration.AddKey(config, "move_jump", KeyCode.Space);
    InputHandler.Configuration.AddKey(config, "move_down", KeyCode.S);

    InputHandler.Configuration.AddKey(config, "use_bubble", KeyCode.F);
    

    // A null texture tells Unity to use the default system cursor.
    Cursor.SetCursor(null, new Vector2(0, 0), CursorMode.Auto);


    return;
  }

  Cursor cursor;

  // ===============================================
  // ---------------- Movement ---------------------
  // ===============================================
  private bool move_left;
  private bool move_right;
  private bool move_jump;
  private bool move_down;
  private bool use_bubble;
  /// <summary>
  /// True when none of the four movement flags is set; use_bubble does not count.
  /// </summary>
  private bool no_keys_hit;


  /// <summary>
  /// Screen-space position, written in LateUpdate and read by SummonBubble on the next frame.
  /// </summary>
  Vector3 mouse_position;

  [SerializeField]
  private Rigidbody2D rigid_body;
  private Vector2 left_force;
  private Vector2 right_force;
  private Vector2 up_force;
  private Vector2 down_force;

  private MovementHandler.JumpMovement jump_movement;

  private void ReadInputKeys() {

    move_left = InputHandler.Configuration.ReadKey(config, "move_left", InputHandler.KeyDirection.Default);
    move_right = InputHandler.Configuration.ReadKey(config, "move_right", InputHandler.KeyDirection.Default);
    // The jump flag is latched with OR because a key-down is seen for only one frame, and several
    // Updates can run between physics steps; ApplyMovement clears it once the jump is used.
    move_jump = move_jump || InputHandler.Configuration.ReadKey(config, "move_jump", InputHandler.KeyDirection.Down);
    move_down = InputHandler.Configuration.ReadKey(config, "move_down", InputHandler.KeyDirection.Default);
    // Not latched, because SummonBubble and RunAnimator read it in the same Update.
    use_bubble = InputHandler.Configuration.ReadKey(config, "use_bubble", InputHandler.KeyDirection.Down);

    no_keys_hit = !move_left && !move_right && !move_jump && !move_down;

    return;
  }

  private void InitializeMovementSettings() {

    this.rigid_body = GetComponent<Rigidbody2D>();
    this.left_force = new Vector2(-3.0f, 0.0f);
    this.right_force = new Vector2(3.0f, 0.0f);
    this.up_force = new Vector2(0.0f, 0.5f);
    this.down_force = new Vector2(0.0f, -2.0f);

    this.jump_movement = new MovementHandler.JumpMovement(2, 2);

    return;
  }

  /// <summary>
  /// This is not a hard clamp. Above 0.8 horizontally, an opposing force of 3 is added on each
  /// step, and above 1.5 upward a downward force of 4 is added, so an overshoot is pulled back over
  /// several steps.
  /// </summary>
  private void CapMovement() {

    // Cap Horizontal Movement
    if(this.rigid_body.velocity.x > 0.8f) {
      this.rigid_body.AddForce(this.left_force);
    } else if (this.rigid_body.velocity.x < -0.8f) {
      this.rigid_body.AddForce(this.right_force);
    }

    if(this.rigid_body.velocity.y > 1.5) {
      this.rigid_body.AddForce(new Vector2(0.0f, -4.0f));
    }
    return;
  }

  private void ApplyMovement() {
    
    if(move_left) {
      // Zeroing horizontal velocity when reversing direction makes the turn immediate instead of
      // first cancelling the old momentum.
      if(this.rigid_body.velocity.x > 0) { this.rigid_body.velocity = new Vector2(0.0f, this.rigid_body.velocity.y); }
      this.rigid_body.AddForce(this.left_force);
    } 

    if(move_right) {
      if(this.rigid_body.velocity.x < 0) { this.rigid_body.velocity = new Vector2(0.0f, this.rigid_body.velocity.y); }
      this.rigid_body.AddForce(this.right_force);
    } 

    // Consumes the latched press even when no jumps remain, so a press made with zero jumps left
    // is dropped rather than saved for later.
    if(move_jump) { 
      move_jump = false;

      int num_jumps = MovementHandler.JumpMovement.RetrieveAmountOfJumps(jump_movement);
      if(num_jumps != 0) {
        this.rigid_body.AddForce(this.up_force, ForceMode2D.Impulse);
        MovementHandler.JumpMovement.UseJump(jump_movement);
      }


    }
    Debug.Log("num_jumps: " + MovementHandler.JumpMovement.RetrieveAmountOfJumps(this.jump_movement).ToString());

    if(move_down) {
      this.rigid_body.AddForce(this.down_force);
    }

    if(no_keys_hit) {
      // Speeds within ±0.03 snap to zero, which lets RunAnimator reach Idle; otherwise the
      // opposing force is velocity/0.3, for example -2.0 at a velocity of 0.6.
      if(this.rigid_body.velocity.x < 0.03f && this.rigid_body.velocity.x > -0.03f) {
        this.rigid_body.velocity = new Vector2(0.0f, this.rigid_body.velocity.y);
      } else {
        float slow_down_time = 0.3f;
        this.rigid_body.AddForce(new Vector2(-this.rigid_body.velocity.x/slow_down_time, 0.0f));
      }

    }

    // Applied after the input forces, so the caps react to this step's velocity before those
    // forces take effect.
    CapMovement();
    
    return;
  }


  // ===============================================
  // ------------ Health Handling ------------------
  // ===============================================
  private HealthHandler.Health health;
  private void InitializeHealthHandlerHealth() {
    health = new HealthHandler.Health();
  }

  // ===============================================
  // ------------ IDamageable ----------------------
  // ===============================================
  float HealthHandler.IDamageable.GetDamageAmount() {
    return 0.0f;
  }
  void HealthHandler.IDamageable.ReceiveDamage(float damage) {

  }
  void HealthHandler.IDamageable.OnDeath() {

  }

  // ===============================================
  // ------------ IInteractable --------------------
  // ===============================================
  Option<HealthHandler.Health> InputHandler.IInteractable.GiveHealthModule() {
    return new Option<HealthHandler.Health>(health);
  }
  Option<Rigidbody2D> InputHandler.IInteractable.GiveRigidbody2D() {
    return new Option<Rigidbody2D>(rigid_body);
  }

  void InputHandler.IInteractable.ApplyInteraction<T>(Option<T> module)
  {
  }

  void InputHandler.IInteractable.ReceiveInteraction() {

  }


  // ===============================================
  // ------------- IInteractableManager ------------
  // ===============================================
  [SerializeField]
  public IInteractableManager interactable_manager;

  // ===============================================
  // ------------ Summonables ----------------------
  // ===============================================
  [SerializeField]
  private MonoBehaviour bubble_prefab;
  private Summonable bubble_summonable;

  private StandardTimer bubble_summon_cooldown_timer;

  /// <summary>
  /// Creation runs on the prefab's own Bubble component, which also registers that component with
  /// the interactable manager, before the prefab is wrapped for summoning.
  /// </summary>
  private void InitializeSummonables() {
    Bubble.Creation(bubble_prefab as Bubble);
    this.bubble_summonable = new Summonable(bubble_prefab.gameObject);
    this.bubble_summon_cooldown_timer = new StandardTimer(1.0f);
  }

  /// <summary>
  /// A bubble is summoned only when the cooldown is Waiting and the key was pressed this frame; the
  /// 1.0 cooldown then blocks further summons until it finishes and is reset.
  /// </summary>
  private void SummonBubble() {
    switch(StandardTimer.RetrieveTimerState(bubble_summon_cooldown_timer)) {
      case TimerStates.Waiting:
        if(use_bubble) {
          StandardTimer.StartTimer(bubble_summon_cooldown_timer);
          // Converts the cursor's screen position to world space; z is then forced to 0 so the
          // bubble sits on the 2D plane.
          Vector3 summon_position = Camera.main.ScreenToWorldPoint(mouse_position);
          summon_position.z = 0.0f;
          Debug.Log("summon_position: " + summon_position.ToString());
          Summonable.SummonObject(bubble_summonable, summon_position, 0.0f);
        }
        break;
      case TimerStates.Running:
        StandardTimer.RunTimer(bubble_summon_cooldown_timer);
        break;
      case TimerStates.Finished:
        StandardTimer.ResetTimer(bubble_summon_cooldown_timer);
        break;
      default:
        return;
    }

    return;
  }

  // ===============================================
  // ----------- Animation Controls ----------------
  // ===============================================
  private Animator animator;
  private SpriteRenderer sprite_renderer;
  private StandardTimer use_bubble_animation_timer;
  private void InitializeAnimationSettings() {
    animator = GetComponent<Animator>();
    sprite_renderer = GetComponent<SpriteRenderer>();
    use_bubble_animation_timer = new StandardTimer(0.14f);
  }

  private void RunAnimator() {
    // The summon animation plays on the press frame and keeps playing while its 0.14 timer runs.
    // Otherwise the timer is reset and the animation is chosen from the sign of the horizontal
    // velocity.
    if(use_bubble || StandardTimer.RetrieveTimerState(use_bubble_animation_timer) == TimerStates.Running) {
      StandardTimer.StartTimer(use_bubble_animation_timer);
      StandardTimer.RunTimer(use_bubble_animation_timer);
      animator.Play("Summon");
      return;
    }

    StandardTimer.ResetTimer(use_bubble_animation_timer);

    if(rigid_body.velocity.x > 0.0f) {
      sprite_renderer.flipX = false;
      animator.Play("Running");
    } else if(rigid_body.velocity.x < 0.0f) {
      sprite_renderer.flipX = true;
      animator.Play("Running");
    } else if(rigid_body.velocity.x == 0.0f) {
      animator.Play("Idle");
    }

    return;
  }


// ===============================================
// ---------------- Other Behaviors --------------
// ===============================================
  private void OnCollisionEnter2D(Collision2D collision) {
    // Any contact with a Ground-tagged collider restores the jumps, including contact from the
    // side.
    if (collision.collider.CompareTag("Ground")) {
      Debug.Log("Resetting jump");
      MovementHandler.JumpMovement.ResetJump(this.jump_movement);
    }
  }


  /// <summary>
  /// The input configuration must exist before Update reads keys, and InitializeSummonables relies
  /// on the serialized bubble_prefab being assigned.
  /// </summary>
  private void Start() {
    InitializePlayerCharacteristics();
    InitializeInputHandlerConfiguration();
    InitializeMovementSettings();
    InitializeHealthHandlerHealth();

    InitializeSummonables();
    InitializeAnimationSettings();
  }

  private void FixedUpdate() {
    ApplyMovement();
  }
  private void Update() {
    ReadInputKeys();
    SummonBubble();
    RunAnimator();

    return;
  }

  /// <summary>
  /// Sampled after Update, so the value is consumed by the next frame's SummonBubble.
  /// </summary>
  private void LateUpdate() {
    mouse_position = Input.mousePosition;
    return;
  }
}
