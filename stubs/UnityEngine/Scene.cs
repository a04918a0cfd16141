// A stand-in for Unity's engine, which is not rebuilt here: the host side that holds the scene and runs its frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public static class Scene
  {
    public static List<GameObject> objects = new List<GameObject>();
    internal static HashSet<GameObject> destroyed = new HashSet<GameObject>();

    // one frame: Start for the new behaviours, FixedUpdate, the physics step, Update, LateUpdate, then the destroyed objects leave
    public static void Frame() {
      MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
      foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started)) {
        behaviour.started = true;
        Send(behaviour, "Start");
      }
      foreach (MonoBehaviour behaviour in behaviours) { Send(behaviour, "FixedUpdate"); }
      Physics2D.Simulate(Time.deltaTime);
      foreach (MonoBehaviour behaviour in behaviours) { Send(behaviour, "Update"); }
      foreach (MonoBehaviour behaviour in behaviours) { Send(behaviour, "LateUpdate"); }

      foreach (GameObject game_object in destroyed) {
        foreach (MonoBehaviour behaviour in game_object.components.OfType<MonoBehaviour>()) { Send(behaviour, "OnDestroy"); }
        objects.Remove(game_object);
      }
      destroyed.Clear();
      Input.held_last_frame = new HashSet<KeyCode>(Input.held);
    }

    public static void Clear() {
      objects.Clear();
      destroyed.Clear();
      Physics2D.touching.Clear();
      Input.Hold();
      Input.held_last_frame.Clear();
    }

    // a message is the script's own method, called by name as Unity does
    internal static void Send(MonoBehaviour behaviour, string message, params object[] args) {
      MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
  }

  public static class Time
  {
    // one fixed step a frame
    public static readonly float deltaTime = 0.02f;
  }

  public static class Debug
  {
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogWarning(object message) => Console.Error.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
  }
}
