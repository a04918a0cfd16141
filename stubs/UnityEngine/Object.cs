// A stand-in for Unity's engine, which is not rebuilt here: the objects of the scene, written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    // a new scene object with the original's tag and place, and a copy of each of its components
    public static GameObject Instantiate(GameObject original) {
      GameObject clone = new GameObject(original.name + "(Clone)");
      clone.tag = original.tag;
      clone.transform.position = original.transform.position;
      clone.transform.eulerAngles = original.transform.eulerAngles;
      foreach (Component component in original.components) {
        Component copy = (Component)component.MemberwiseClone();
        copy.gameObject = clone;
        clone.components.Add(copy);
      }
      return clone;
    }

    public static GameObject Instantiate(GameObject original, Transform parent) {
      GameObject clone = Instantiate(original);
      clone.transform.parent = parent;
      return clone;
    }

    // a GameObject leaves the scene at the end of the frame
    public static void Destroy(Object obj) {
      if (obj is GameObject game_object) { Scene.destroyed.Add(game_object); }
    }

    public static T FindObjectOfType<T>() where T : Object {
      return FindObjectsOfType<T>().FirstOrDefault();
    }

    public static T[] FindObjectsOfType<T>() where T : Object {
      return Scene.objects.SelectMany(game_object => game_object.components).OfType<T>().ToArray();
    }
  }

  public class GameObject : Object
  {
    public string name;
    public string tag = "Untagged";
    public Transform transform = new Transform();
    internal List<Component> components = new List<Component>();

    // a prefab is kept out of the scene: it gets no messages and is not found
    public GameObject(string name, bool prefab = false) {
      this.name = name;
      if (!prefab) { Scene.objects.Add(this); }
    }

    public T GetComponent<T>() {
      return components.OfType<T>().FirstOrDefault();
    }

    public T AddComponent<T>() where T : Component, new() {
      T component = new T { gameObject = this };
      components.Add(component);
      return component;
    }

    public static GameObject FindGameObjectWithTag(string tag) {
      return Scene.objects.FirstOrDefault(game_object => game_object.tag == tag);
    }
  }

  public class Transform
  {
    public Vector3 position;
    public Vector3 eulerAngles;
    public Transform parent;

    public void Rotate(Vector3 eulers) {
      eulerAngles = eulerAngles + eulers;
    }
  }

  public class Component : Object
  {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() {
      return gameObject.GetComponent<T>();
    }

    public bool CompareTag(string tag) {
      return gameObject.tag == tag;
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool started;
  }

  public class SerializeField : Attribute { }
}
