/*
 * Holds a list of Summon.Summonable entries that callers add to, remove from and read through
 * static helpers taking the manager instance. The list is created in Start, so those helpers need
 * Start to have run first.
 */
using System.Collections.Generic;

using UnityEngine;


public class SummonableManager : MonoBehaviour
{
  private List<Summon.Summonable> summonables;

  private void InitializeSummonableManager() {
    summonables = new List<Summon.Summonable>();
  }

  public static void AddSummonable(SummonableManager summonable_manager, Summon.Summonable summonable) {
    // Duplicates are accepted, and Remove deletes only the first matching entry.
    summonable_manager.summonables.Add(summonable);
  }

  public static void RemoveSummonable(SummonableManager summonable_manager, Summon.Summonable summonable) {
    summonable_manager.summonables.Remove(summonable);
  }

  public static List<Summon.Summonable> RetrieveSummonableList(SummonableManager summonable_manager) {
    // Returns the live list, so changes made through it affect the manager directly.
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
