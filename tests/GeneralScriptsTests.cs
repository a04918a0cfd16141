using System;
using System.IO;
using UnityEngine;
using Xunit;
using HealthHandler;
using InputHandler;
using MovementHandler;
using Summon;
using Timer;

// the stand-in's scene is global, as Unity's is: one test at a time, each from an empty scene
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GeneralScriptsTests
{
  public GeneralScriptsTests() {
    Scene.Clear();
  }

  // what the scripts say on Unity's console while the action runs
  public static string ConsoleOutput(Action action) {
    TextWriter console = Console.Error;
    StringWriter output = new StringWriter();
    Console.SetError(output);
    try { action(); } finally { Console.SetError(console); }
    return output.ToString();
  }

  // ===============================================
  // ------------ Key configuration ----------------
  // ===============================================
  [Fact]
  public void AddKeyRefusesABoundKeyCodeOrNameWithAWarning() {
    Configuration config = new Configuration();
    // One binding is made first, so each of the next two calls repeats either its KeyCode or its
    // name.
    Configuration.AddKey(config, "move_jump", KeyCode.Space);

    string warnings = ConsoleOutput(() => {
      Configuration.AddKey(config, "move_up", KeyCode.Space);
      Configuration.AddKey(config, "move_jump", KeyCode.E);
    });

    Assert.Contains("KeyCode already exists", warnings);
    Assert.Contains("Key name already exists", warnings);
    // Both duplicates are refused and only warned of: the list keeps its single key, and neither
    // the new name nor the new code was bound.
    Assert.Single(Configuration.RetrieveKeyList(config));
    Assert.False(Configuration.CheckKeyNameExists(config, "move_up"));
    Assert.False(Configuration.CheckKeyCodeExists(config, KeyCode.E));
  }

  [Fact]
  public void RemoveKeyAndModifyKeyCodeFindTheKeyByName() {
    Configuration config = new Configuration();
    Configuration.AddKey(config, "move_left", KeyCode.A);
    Configuration.AddKey(config, "move_right", KeyCode.D);

    // Both calls find the key by name: move_left is rebound from A to S, and move_right is
    // removed, so looking it up gives a None option.
    Configuration.ModifyKeyCode(config, "move_left", KeyCode.S);
    Configuration.RemoveKey(config, "move_right");

    Key move_left = Option<Key>.RetrieveData(Configuration.FindKeyWithName(config, "move_left"));
    Assert.Equal(KeyCode.S, Key.GetKeyCode(move_left));
    Assert.Equal(Option<Key>.OptionState.None, Option<Key>.RetrieveState(Configuration.FindKeyWithName(config, "move_right")));
  }

  [Fact]
  public void AnUnknownNameIsWarnedOfAndReadsFalse() {
    Configuration config = new Configuration();
    Configuration.AddKey(config, "move_left", KeyCode.A);
    // A is held and bound, so a read of a known key would be true; an unknown name must still read
    // false.
    Input.Hold(KeyCode.A);
    // It starts as true so that the false checked below can only come from ReadKey.
    bool read = true;

    string warnings = ConsoleOutput(() => {
      Configuration.RemoveKey(config, "jump");
      Configuration.ModifyKeyCode(config, "jump", KeyCode.E);
      read = Configuration.ReadKey(config, "jump", KeyDirection.Default);
    });

    Assert.Contains("RemoveKey, key name provided was not found", warnings);
    Assert.Contains("ModifyKeyCode, key name provided was not found", warnings);
    Assert.Contains("ReadKey, key name provided was not found", warnings);
    Assert.False(read);
    Assert.Single(Configuration.RetrieveKeyList(config));
  }

  [Fact]
  public void ReadKeyTellsDownFromHeldAndUp() {
    Configuration config = new Configuration();
    Configuration.AddKey(config, "move_jump", KeyCode.Space);

    // Worked trace: Hold sets held to {Space} while held_last_frame is still empty, so Down and
    // Default are both true.
    Input.Hold(KeyCode.Space);
    Assert.True(Configuration.ReadKey(config, "move_jump", KeyDirection.Down));
    Assert.True(Configuration.ReadKey(config, "move_jump", KeyDirection.Default));

    // Frame copies held into held_last_frame at its end; Space is now in both sets, so Down and Up
    // are false and only Default is true.
    Scene.Frame();
    Assert.False(Configuration.ReadKey(config, "move_jump", KeyDirection.Down));
    Assert.True(Configuration.ReadKey(config, "move_jump", KeyDirection.Default));
    Assert.False(Configuration.ReadKey(config, "move_jump", KeyDirection.Up));

    // Hold with no keys empties held while held_last_frame still has Space, so Up is true and
    // Default is false.
    Input.Hold();
    Assert.True(Configuration.ReadKey(config, "move_jump", KeyDirection.Up));
    Assert.False(Configuration.ReadKey(config, "move_jump", KeyDirection.Default));
  }

  // ===============================================
  // ------------ Health ---------------------------
  // ===============================================
  [Fact]
  public void HealthStatesChangeAtTheirThresholds() {
    Health health = new Health();
    // A Health made with no arguments starts in the Good state.
    Assert.Equal(HealthState.Good, Health.RetrieveState(health));

    (float, HealthState)[] thresholds = {
      (99.9f, HealthState.Ok), (66.0f, HealthState.Ok), (65.9f, HealthState.Bad),
      (33.0f, HealthState.Bad), (32.9f, HealthState.Dead), (0.0f, HealthState.Dead)
    };
    // Each pair sets an amount and checks the state. Ok runs from 99.9 down to 66, Bad from 65.9
    // down to 33, and Dead from 32.9 down to 0, so 66 and 33 are the lowest values that still give
    // the better state.
    foreach ((float amount, HealthState state) in thresholds) {
      Health.SetHealth(health, amount);
      Assert.Equal(state, Health.RetrieveState(health));
    }
  }

  [Fact]
  public void CapHealthClampsBothWays() {
    // The test starts at 150, above the 100 that the cap brings it to; later a value of −5 is
    // raised to 0, so CapHealth clamps on both sides.
    Health health = new Health(150.0f, 100.0f, 0.0f);
    Health.CapHealth(health);
    Assert.Equal(100.0f, Health.RetrieveHealth(health));

    Health.SetHealth(health, -5.0f);
    Health.CapHealth(health);
    Assert.Equal(0.0f, Health.RetrieveHealth(health));
  }

  // ===============================================
  // ------------ Timer ----------------------------
  // ===============================================
  [Fact]
  public void TimerRunsToFinishedAndResets() {
    // Worked numbers: the limit is 0.05 s and each RunTimer adds 0.02. A run before StartTimer
    // leaves the timer Waiting at 0. Two runs after starting reach 0.04, still Running; a third
    // reaches 0.06, which is at least 0.05, so the timer is Finished.
    StandardTimer timer = new StandardTimer(0.05f);
    StandardTimer.RunTimer(timer);
    Assert.Equal(TimerStates.Waiting, StandardTimer.RetrieveTimerState(timer));
    Assert.Equal(0.0f, StandardTimer.GetTimePassed(timer));

    StandardTimer.StartTimer(timer);
    StandardTimer.RunTimer(timer);
    StandardTimer.RunTimer(timer);
    Assert.Equal(TimerStates.Running, StandardTimer.RetrieveTimerState(timer));
    Assert.Equal(2 * Time.deltaTime, StandardTimer.GetTimePassed(timer));

    StandardTimer.RunTimer(timer);
    Assert.Equal(TimerStates.Finished, StandardTimer.RetrieveTimerState(timer));

    // ResetTimer returns the timer to Waiting and sets the time passed back to 0.
    StandardTimer.ResetTimer(timer);
    Assert.Equal(TimerStates.Waiting, StandardTimer.RetrieveTimerState(timer));
    Assert.Equal(0.0f, StandardTimer.GetTimePassed(timer));
  }

  // ===============================================
  // ------------ Jumps ----------------------------
  // ===============================================
  [Fact]
  public void JumpsRunDownToDisabledAndReset() {
    // Two jumps spent bring the count to 0, but the state is read only after UpdateJumpState.
    // After ResetJump, UpdateJumpState is called again before the count of 2 and the Enabled state
    // are checked.
    JumpMovement jumps = new JumpMovement(2, 2);
    JumpMovement.UseJump(jumps);
    JumpMovement.UseJump(jumps);
    JumpMovement.UpdateJumpState(jumps);
    Assert.Equal(0, JumpMovement.RetrieveAmountOfJumps(jumps));
    Assert.Equal(JumpStates.Disabled, JumpMovement.RetrieveJumpState(jumps));

    JumpMovement.ResetJump(jumps);
    JumpMovement.UpdateJumpState(jumps);
    Assert.Equal(2, JumpMovement.RetrieveAmountOfJumps(jumps));
    Assert.Equal(JumpStates.Enabled, JumpMovement.RetrieveJumpState(jumps));
  }

  // ===============================================
  // ------------ Summon ---------------------------
  // ===============================================
  [Fact]
  public void SummonObjectPlacesATurnedCloneOrOneUnderAParent() {
    // The prefab stays out of Scene.objects, so the last object in the list after each summon is
    // the clone.
    GameObject prefab = new GameObject("Shot", prefab: true);
    Summonable summonable = new Summonable(prefab);

    Summonable.SummonObject(summonable, new Vector3(1.0f, 2.0f, 0.0f), 45.0f);
    GameObject turned = Scene.objects[^1];
    Assert.Equal(new Vector3(1.0f, 2.0f, 0.0f), turned.transform.position);
    Assert.Equal(45.0f, turned.transform.eulerAngles.z);

    // The parent joins the scene before the summon, so the clone is still the last object in the
    // list.
    GameObject parent = new GameObject("Parent");
    Summonable.SummonObject(summonable, new Vector3(-1.0f, 0.0f, 0.0f), parent);
    GameObject child = Scene.objects[^1];
    Assert.Same(parent.transform, child.transform.parent);
    Assert.Equal(new Vector3(-1.0f, 0.0f, 0.0f), child.transform.position);
  }

  // ===============================================
  // ------------ Math -----------------------------
  // ===============================================
  [Fact]
  public void MathGivesDotMagnitudeDirectionAndDistance() {
    // 1·3 + 2·4 = 11, and √(3² + 4²) = 5.
    Assert.Equal(11.0f, Math.DotProduct2D(new Vector2(1.0f, 2.0f), new Vector2(3.0f, 4.0f)));
    Assert.Equal(5.0f, Math.RetrieveMagnitude(new Vector2(3.0f, -4.0f)));
    // Not normalized, the direction is the end minus the start: (4 − 1, 5 − 1) = (3, 4) and (−2 −
    // 1, −3 − 1) = (−3, −4).
    Assert.Equal(new Vector2(3.0f, 4.0f), Math.RetrieveDirectionVector(new Vector2(1.0f, 1.0f), new Vector2(4.0f, 5.0f), false));
    Assert.Equal(new Vector2(-3.0f, -4.0f), Math.RetrieveDirectionVector(new Vector2(1.0f, 1.0f), new Vector2(-2.0f, -3.0f), false));

    GameObject source = new GameObject("Source");
    GameObject target = new GameObject("Target");
    target.transform.position = new Vector3(-3.0f, 4.0f, 7.0f);
    // The source stays at the origin. √((−3)² + 4²) = 5, so the distance counts only x and y; the
    // z of 7 would give √74 ≈ 8.6.
    Assert.Equal(5.0f, Math.DistanceBetweenTwoObjects(source, target));
  }

  [Fact]
  public void NormalizedDirectionKeepsItsSigns() {
    // Normalized, (−3, −4) is divided by its length 5, giving (−0.6, −0.8) with both signs kept.
    Vector2 direction = Math.RetrieveDirectionVector(new Vector2(1.0f, 1.0f), new Vector2(-2.0f, -3.0f), true);
    Assert.Equal(-0.6f, direction.x, 5);
    Assert.Equal(-0.8f, direction.y, 5);
  }

  // ===============================================
  // ------------ Option ---------------------------
  // ===============================================
  [Fact]
  public void OptionIsNoneOrSomeWithItsData() {
    // An Option made with no data is None; one made with data is Some and gives that data back.
    Assert.Equal(Option<string>.OptionState.None, Option<string>.RetrieveState(new Option<string>()));

    Option<string> some = new Option<string>("bubble");
    Assert.Equal(Option<string>.OptionState.Some, Option<string>.RetrieveState(some));
    Assert.Equal("bubble", Option<string>.RetrieveData(some));
  }
}
