/*
 * Implements a short-lived bubble that the player can grapple toward. Each frame it measures its
 * distance to the object tagged Player; if that is within range and the grapple key is pressed, it
 * gives the player's rigidbody one impulse toward the bubble and then stops being interactable. It
 * fades and destroys itself after any collision or when its 5.0 existence timer finishes, and its
 * colour reflects its state in the meantime. Creation and Start run the same initializers;
 * Creation also registers the bubble with the scene's IInteractableManager, and OnDestroy
 * unregisters it.
 */
using System;

using UnityEngine;
using Timer;

public class Bubble : MonoBehaviour, HealthHandler.IDamageable, InputHandler.IInteractable {

  // ===============================================
  // ------------ Input Handling -------------------
  // ===============================================
  private InputHandler.Configuration config;
  private void InitializeInputHandlerConfiguration() {
    config = new InputHandler.Configuration();

    // The key name "grapple" must match the one read in ApplyInteraction.
    InputHandler.Configuration.AddKey(config, "grapple", KeyCode.E);
  }

  // ===============================================
  // ------------ Health Handling ------------------
  // ===============================================
  private HealthHandler.Health health;
  private void InitializeHealthHandlerHealth() {
    health = new HealthHandler.Health(5.0f, 5.0f, 0.0f);
  }

  // ===============================================
  // ------------ Movement -------------------------
  // ===============================================
  private Rigidbody2D rigid_body;
  private void InitializeRigidBody() {
    rigid_body = GetComponent<Rigidbody2D>();
  }

  // ===============================================
  // ------------ IDamageable ----------------------
  // ===============================================
  float HealthHandler.IDamageable.GetDamageAmount() {
    // Reports zero damage, and the receive and death hooks below do nothing, so this interface has
    // no effect on the bubble.
    return 0.0f;
  }
  void HealthHandler.IDamageable.ReceiveDamage(float damage) {
  }
  void HealthHandler.IDamageable.OnDeath() {
  }

  // ===============================================
  // ------------ Interactables --------------------
  // ===============================================
  [SerializeField]
  private bool is_interactable = true;
  [SerializeField]
  private bool in_distance = false;

  /// <summary>
  /// Compared inclusively against the planar distance to the player; for example, a distance of 0.5
  /// counts as in range and 0.8 does not.
  /// </summary>
  private float range_distance = 0.7f;

  [SerializeField]
  public IInteractableManager interactable_manager;

  /// <summary>
  /// Looked up by the "Player" tag during initialization, so an object with that tag must exist in
  /// the scene at that point.
  /// </summary>
  private GameObject player;
  private Rigidbody2D target_rb;

  private void InitializeInteractableSettings() {
    is_interactable = true;
    in_distance = false;
    range_distance = 0.7f;

    return;
  }
  private void DetermineInDistance(float distance) {
    in_distance = distance <= range_distance;

    return; 
  }


  /// <summary>
  /// Hands out this bubble's own health and rigidbody, each wrapped as Some.
  /// </summary>
  Option<HealthHandler.Health> InputHandler.IInteractable.GiveHealthModule() {
    return new Option<HealthHandler.Health>(health);
  }
  Option<Rigidbody2D> InputHandler.IInteractable.GiveRigidbody2D() {
    return new Option<Rigidbody2D>(rigid_body);
  }

  /// <summary>
  /// Acts only when the option holds a value and T is Rigidbody2D; any other module, or an empty
  /// option, leaves everything unchanged.
  /// </summary>
  void InputHandler.IInteractable.ApplyInteraction<T>(Option<T> module)
  {

    // Once a grapple has fired, this guard turns every later call into a no-op, which makes the
    // bubble single-use.
    if(!is_interactable) { return; }


    switch(Option<T>.RetrieveState(module)) {
      case Option<T>.OptionState.Some:
     
        if(typeof(T) == typeof(Rigidbody2D)) {
          Rigidbody2D rigidbody2d = Option<T>.RetrieveData(module) as Rigidbody2D;
          
          Vector2 source = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);


          // Points from the player's rigidbody toward the bubble as a unit vector, so the impulse
          // pulls the player toward the bubble.
          Vector2 normal = Math.RetrieveDirectionVector(rigidbody2d.position, source, true);
        
          // Down reads only the frame the key is pressed, so holding the key does not fire the
          // grapple repeatedly.
          if(InputHandler.Configuration.ReadKey(config, "grapple", InputHandler.KeyDirection.Down)) {
            is_interactable = false;
            // Applies an instant velocity change of 5 along the unit direction; clearing
            // is_interactable first also switches the bubble's colour to the used state.
            rigidbody2d.AddForce(normal * 5.0f, ForceMode2D.Impulse);
          }
        }


        break;
      case Option<T>.OptionState.None:
        break;
      default:
        Debug.LogError("Error: BubbleScript: Invalid module was passed in.");
        break;
    }

    return;
  }

  void InputHandler.IInteractable.ReceiveInteraction()
  {
    return;
  }

  private void InitializeIInteractableManager() {
    player = GameObject.FindGameObjectWithTag("Player");
    target_rb = player.GetComponent<Rigidbody2D>();

    return;
  }

  /// <summary>
  /// Runs every frame and keeps in_distance current for DetermineColor, which runs right after it
  /// in Update.
  /// </summary>
  private void CheckInteractables() {
    float dist = Math.DistanceBetweenTwoObjects(this.gameObject, player);
    DetermineInDistance(dist);

    if(in_distance) {
      // ApplyInteraction is implemented explicitly, so the call has to go through an
      // interface-typed reference.
      InputHandler.IInteractable player_interaction = this;

      player_interaction.ApplyInteraction(new Option<Rigidbody2D>(target_rb));
    }

    return;
  }

  // ===============================================
  // ----------- Existence Handling ------------------
  // ===============================================

  private StandardTimer existence_timer;
  [SerializeField]
  private bool is_dying = false;
  private void InitializeExistenceSettings() {
    existence_timer = new StandardTimer(5.0f);
  }

  private void RunExistenceTimer() {
    StandardTimer.StartTimer(existence_timer);
    StandardTimer.RunTimer(existence_timer);

    if(StandardTimer.RetrieveTimerState(existence_timer) == TimerStates.Finished) {
      is_dying = true;
    }
    return;
  }
  // ===============================================
  // -------------- Animation Controls --------------
  // ===============================================
  
  private SpriteRenderer sprite_renderer;

  /// <summary>
  /// Total length of the fade; the bubble is destroyed when this timer finishes.
  /// </summary>
  private StandardTimer opacity_timer;
  /// <summary>
  /// Spacing between fade steps; each time it finishes, the alpha drops once.
  /// </summary>
  private StandardTimer opacity_delay_timer;

  private void InitializeAnimationSettings() {

    sprite_renderer = GetComponent<SpriteRenderer>();

    opacity_timer = new StandardTimer(1.0f);
    opacity_delay_timer = new StandardTimer(0.05f);
  }

  /// <summary>
  /// Priority order is dying, then used, then in range, then default. The dying branch keeps the
  /// current alpha, so it does not undo the fading applied later in the same Update.
  /// </summary>
  private void DetermineColor() {
    if(is_dying) {
      sprite_renderer.color = new Color(0, 130, 142, sprite_renderer.color.a);
      return;
    }
    if(!is_interactable) {
      sprite_renderer.color = new Color(125, 0, 0, 1);
      return;
    }
    if(in_distance) {
      sprite_renderer.color = new Color(0, 125, 0, 1);
      return;
    }

    sprite_renderer.color = new Color(255, 255, 255, 1);

    return;
  }

  /// <summary>
  /// Each finished delay period multiplies the alpha by 0.75; for example, after four steps the
  /// alpha is 0.75^4 ≈ 0.32 of its starting value.
  /// </summary>
  private void ApplyOpacityChanges() {
    if(is_dying) {
      Debug.Log("running timers");
      StandardTimer.StartTimer(opacity_timer);
      StandardTimer.StartTimer(opacity_delay_timer);

      StandardTimer.RunTimer(opacity_timer);
      StandardTimer.RunTimer(opacity_delay_timer);

      Color current_color = sprite_renderer.color;
      
      if(StandardTimer.RetrieveTimerState(opacity_delay_timer) == TimerStates.Finished) {
        sprite_renderer.color = new Color(current_color.r, current_color.g, current_color.b, current_color.a * 0.75f);
        StandardTimer.ResetTimer(opacity_delay_timer);      
      }


      if(StandardTimer.RetrieveTimerState(opacity_timer) == TimerStates.Finished) {
        Debug.Log("Destroying bubble");
        Destroy(gameObject);
      }
    }
  }

  /// <summary>
  /// Any collision starts the fade. Disabling the bubble's own collider stops further contacts
  /// while it fades out.
  /// </summary>
  private void OnCollisionEnter2D(Collision2D collision) {
    Debug.Log("Collision with bubble");

    if(collision.collider != null) { 
      is_dying = true;
      GetComponent<Collider2D>().enabled = false;
    }


  }

  private void ApplyDestroyingObjectBehaviors() {
    ApplyOpacityChanges();
  }


  private void Start() {
    InitializeInputHandlerConfiguration();
    InitializeHealthHandlerHealth();
    InitializeRigidBody();
    InitializeInteractableSettings();
    InitializeIInteractableManager();
    InitializeExistenceSettings();
    InitializeAnimationSettings();
  }


  /// <summary>
  /// Runs the same initializers as Start, then sets the initial colour and registers the component
  /// with the first IInteractableManager found in the scene.
  /// </summary>
  public static void Creation(Bubble bubble_script) {

    bubble_script.InitializeInputHandlerConfiguration();
    bubble_script.InitializeHealthHandlerHealth();
    bubble_script.InitializeRigidBody();
    bubble_script.InitializeInteractableSettings();
    bubble_script.InitializeIInteractableManager();
    bubble_script.InitializeExistenceSettings();
    bubble_script.InitializeAnimationSettings();
    bubble_script.DetermineColor();

    bubble_script.interactable_manager = FindObjectOfType<IInteractableManager>();

    IInteractableManager.AddInteractable(bubble_script.interactable_manager, bubble_script.GetComponent<InputHandler.IInteractable>());

    return;
  }

  private void FixedUpdate() {

  }
  /// <summary>
  /// The order matters: the interaction check updates in_distance before the colour is chosen, and
  /// the existence timer can set is_dying before the fade step runs.
  /// </summary>
  private void Update() {
    CheckInteractables();
    DetermineColor();
    RunExistenceTimer();
    ApplyDestroyingObjectBehaviors();

    return;
  }
  /// <summary>
  /// Removes this bubble from the same manager it was registered with in Creation.
  /// </summary>
  private void OnDestroy() {
    IInteractableManager.RemoveInteractable(interactable_manager, GetComponent<InputHandler.IInteractable>());
    return;
  }
}
