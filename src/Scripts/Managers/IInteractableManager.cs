/*
 * Keeps a list of IInteractable components in the scene. Start fills it by scanning all active
 * MonoBehaviours, and bubbles add and remove themselves through the static helpers as they are
 * created and destroyed.
 */
using System.Collections.Generic;

using UnityEngine;


public class IInteractableManager : MonoBehaviour
{

  /// <summary>
  /// Created in Start, so the static helpers need Start to have run before they are called.
  /// </summary>
  private List<InputHandler.IInteractable> interactables;

  private void InitializeIInteractableManager() {
    this.interactables = new List<InputHandler.IInteractable>();

    MonoBehaviour[] mono_behaviour_list = FindObjectsOfType<MonoBehaviour>();
    foreach (MonoBehaviour item in mono_behaviour_list)
    {
      // The pattern match keeps only components that implement the interface, bound to a typed
      // variable.
      if(item is InputHandler.IInteractable interactable) {
        this.interactables.Add(interactable);
      }
    }

    return;
  }

  public static void AddInteractable(IInteractableManager interactable_manager, InputHandler.IInteractable interactable_script) {
    // Duplicates are not checked, and List.Remove in RemoveInteractable drops only the first
    // match.
    interactable_manager.interactables.Add(interactable_script);
  }

    public static void RemoveInteractable(IInteractableManager interactable_manager, InputHandler.IInteractable interactable_script) {
    interactable_manager.interactables.Remove(interactable_script);
  }

  public static List<InputHandler.IInteractable> RetrieveInteractableList(IInteractableManager interactable_manager) {
    // Returns the live list rather than a copy, so callers see later additions and removals.
    return interactable_manager.interactables;
  }
  private void Start()
  {
    InitializeIInteractableManager();
  }

  //-------------------------------------------------
  // Function: Update() 
  // Params: N/A
  // Returns: nothing
  //-------------------------------------------------
  private void Update()
  {

  }
}
