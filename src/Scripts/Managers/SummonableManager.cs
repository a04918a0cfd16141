using System.Collections.Generic;

using UnityEngine;


public class SummonableManager : MonoBehaviour
{
  private List<Summon.Summonable> summonables;

  private void InitializeSummonableManager() {
    summonables = new List<Summon.Summonable>();
  }

  public static void AddSummonable(SummonableManager summonable_manager, Summon.Summonable interactable_script) {
    summonable_manager.summonables.Add(interactable_script);
  }

  public static void RemoveSummonable(SummonableManager summonable_manager, Summon.Summonable interactable_script) {
    summonable_manager.summonables.Remove(interactable_script);
  }

  public static List<Summon.Summonable> RetrieveSummonableList(SummonableManager summonable_manager) {
    return summonable_manager.summonables;
  }
  private void Start()
  {
    InitializeSummonableManager();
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
