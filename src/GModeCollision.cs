/*
 * Finishes with a listed target's key on the first collision with it after Begin, or with
 * timeEndKey after timeToEnd seconds. Start builds a lookup from target object to key. The 2D and
 * 3D handlers look up the hit object, falling back to the object that owns its rigidbody, so a
 * child collider of a listed body also counts. A hit stops the timer before finishing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//碰撞整合
public class GModeCollision : GModeBase
{
    [Space]
    public float timeToEnd = 3;
    public string timeEndKey = "";

    string collisionKey = string.Empty;
    public CollisionObject[] collisionTargets;
    Dictionary<GameObject, string> Dic_Collision;
    protected override void Start()
    {
        base.Start();
        // Add throws if two entries name the same target.
        Dic_Collision = new Dictionary<GameObject, string>();
        foreach (var item in collisionTargets)
        {
            Dic_Collision.Add(item.target, item.key);
        }
    }

    public override void Begin(Action<string> action)
    {
        base.Begin(action);
        StartCoroutine(TimeEnd());
    }

    IEnumerator TimeEnd()
    {
        yield return new WaitForSeconds(timeToEnd);
        Finish(timeEndKey);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // TryGetValue writes null into collisionKey on a miss, so a key from an earlier hit is
        // never reused.
        if (!Dic_Collision.TryGetValue(collision.gameObject, out collisionKey) &&
            collision.rigidbody != null)
        {
            Dic_Collision.TryGetValue(collision.rigidbody.gameObject, out collisionKey);
        }

        // Targets listed with an empty key are found but ignored.
        if (!string.IsNullOrEmpty(collisionKey))
        {
            StopAllCoroutines();
            Finish(collisionKey);
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (!Dic_Collision.TryGetValue(collision.gameObject, out collisionKey) &&
            collision.rigidbody != null)
        {
            Dic_Collision.TryGetValue(collision.rigidbody.gameObject, out collisionKey);
        }
        if (!string.IsNullOrEmpty(collisionKey))
        {
            StopAllCoroutines();
            Finish(collisionKey);
        }
    }

    [System.Serializable]
    public class CollisionObject
    {
        public GameObject target;
        public string key = "";
    }
}
