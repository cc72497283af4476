/*
 * Counts colliders on layerMask inside a box centred on this object each frame after Begin, and
 * finishes with an empty key when the count meets the rule. If failDelayTime is positive, a
 * coroutine finishes with failKey when that time runs out first. Awake disables the component so
 * Update waits for Begin. The 3D and 2D paths test the same box: OverlapBox takes half extents,
 * hence the halving, and OverlapBoxAll takes the full size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 檢查指定範圍內的Collider數量是否符合要求 - 數量小於
/// </summary>
public class GModeColliderOverlap : GModeBase
{
    public LayerMask layerMask;
    public int minNum = 10;

    public Vector3 rangeExtents = Vector3.one;
    public bool isLessThan = true;
    public bool isDetect3D = true;
    public float failDelayTime;

    [Header("Fail")]
    public string failKey = "";

    Collider[] colliders;
    Collider2D[] colliders2D;

    protected override void Awake()
    {
        base.Awake();
        enabled = false;
    }

    public override void Begin(Action<string> action)
    {
        base.Begin(action);
        if (failDelayTime > 0)
            StartCoroutine(DelayCheck());
    }

    /// <summary>
    /// Whichever Finish comes first wins, since Finish turns the component off and later calls
    /// return early.
    /// </summary>
    IEnumerator DelayCheck()
    {
        yield return new WaitForSeconds(failDelayTime);
        Finish(failKey);
    }

    private void Update()
    {
        if (isDetect3D)
        {
            colliders = Physics.OverlapBox(transform.position, rangeExtents * 0.5f, Quaternion.identity, layerMask);
            // With isLessThan it finishes when the count is at most minNum, otherwise when it is
            // at least minNum; with minNum 10, exactly 10 colliders finish either way.
            if (isLessThan ? colliders == null || !(colliders.Length > minNum) : colliders.Length >= minNum)
            {
                Finish();
            }
        }
        else
        {
            colliders2D = Physics2D.OverlapBoxAll(
                transform.position,
                rangeExtents,
                0,
                layerMask);
            if (isLessThan ? colliders2D == null || !(colliders2D.Length > minNum) : colliders2D.Length >= minNum)
            {
                Finish();
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, rangeExtents);
    }

}
