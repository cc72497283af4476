/*
 * Flies a coin from a randomly scattered point near start to end in local space over Duration
 * seconds of unscaled time. It then runs the caller's callback, destroys the coin and plays a
 * sound.
 */
using UnityEngine;
using System;
using System.Collections;
public class CoinAnimation : MonoBehaviour {

    public float Duration = 0.5f;
    public float CircleRange = 100f;

    System.Action onFinish;

    public void Play(Vector3 start, Vector3 end, System.Action call)
    {
        //局部坐标系下多金币方向不同
        UnityEngine.Random.State randomState = UnityEngine.Random.state;
        // The seed mixes real time with the instance ID, so coins started in the same frame still
        // scatter differently.
        UnityEngine.Random.InitState((int)(Time.realtimeSinceStartup * 100f) + GetInstanceID());
        onFinish = call;
        // The offset lies in a circle of radius CircleRange, so with 100 the coin starts at most
        // 100 units away, in x and y only.
        start += (Vector3)UnityEngine.Random.insideUnitCircle * CircleRange;
        // The coin's own seed serves its scatter alone; the shared sequence goes on where it was.
        UnityEngine.Random.state = randomState;
        start.z = 0;
        end.z = 0;
        this.transform.localPosition = start;
        StartCoroutine(MoveRoutine(start, end));
    }

    IEnumerator MoveRoutine(Vector3 start, Vector3 end)
    {
        float time = 0;
        yield return new WaitWhile(() =>
        {
            transform.localPosition = Vector3.Lerp(start, end, time / Duration);
            time += Time.unscaledDeltaTime;
            return time < Duration;
        });
        if (onFinish != null)
        {
            onFinish();
        }
        // Destroy takes effect at the end of the frame, so the sound below still plays.
        GameObject.Destroy(gameObject);

        EventTracker.PlaySourceOneShot("Common:goldfly");
    }
}
