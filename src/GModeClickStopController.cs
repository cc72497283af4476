/*
 * Runs a row of stop units one after another. Awake hides every unit, and Begin shows only the
 * first. Each unit calls AdvanceToNextUnit when the player stops it, which shows the next unit.
 * After the last unit, the mode finishes with winKey only if every unit is within its threshold of
 * its target, and with loseKey otherwise.
 */
using UnityEngine;

public class GModeClickStopController : GModeBase
{
    public GModeClickStopUnit[] units;
    public string winKey = "a";
    public string loseKey = "b";

    /// <summary>
    /// Index of the unit now shown; AdvanceToNextUnit increments it before it is compared with
    /// units.Length.
    /// </summary>
    int nowIndex = 0;

    protected override void Awake()
    {
        base.Awake();
        foreach (var unit in units)
        {
            unit.gameObject.SetActive(false);
        }
    }

    public override void Begin(System.Action<string> action)
    {
        base.Begin(action);
        units[0].gameObject.SetActive(true);
    }

    public void AdvanceToNextUnit()
    {
        ++nowIndex;
        if (nowIndex < units.Length)
        {
            units[nowIndex].gameObject.SetActive(true);
        }
        else
        {
            //judge
            bool isWin = true;
            foreach (var unit in units)
            {
                if (!unit.IsAtTargetPosition())
                {
                    isWin = false;
                    break;
                }
            }

            Finish(isWin ? winKey : loseKey);
        }
    }
}
