/*
 * Runs a mode in which every unit must be triggered before timeToEnd seconds pass. Unit colliders
 * stay off until Begin; if the timer runs out it reports loseKey, while RemoveUnit emptying the
 * list stops the timer and reports winKey.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GModeTriggerShowController : GModeBase
{
  public List<GModeTriggerShowUnit> units;
  public float                      timeToEnd = 3f;

  public string winKey = "a";
  public string loseKey = "b";

  protected override void Awake ()
  {
    base.Awake ();
    SetUnitsEnabled (false);
    enabled = false;
  }

  public void SetUnitsEnabled (bool enable)
  {
    foreach (var slotUnit in units)
    {
      slotUnit.GetComponent<Collider2D> ().enabled = enable;
    }
  }

  IEnumerator EndTimer ()
  {
    yield return new WaitForSeconds (timeToEnd);
    Finish (loseKey);
  }

  public override void Begin (System.Action<string> sendEndResult)
  {
    base.Begin (sendEndResult);
    SetUnitsEnabled (true);
    StartCoroutine (EndTimer ());
  }

  public void RemoveUnit (GModeTriggerShowUnit unit)
  {
    units.Remove (unit);
    if (units.Count <= 0)
    {
      StopAllCoroutines ();
      Finish (winKey);
    }
  }
}
