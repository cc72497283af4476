/*
 * Sets a text label and moves it in a straight line between two local positions over Duration
 * seconds of unscaled time. It then calls the callback and destroys itself.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;


public class ExpAnimation : MonoBehaviour
{
    public Text Label_txt;
    public float Duration = 0.5f;

    System.Action onFinish;

    public void Play(string text, Vector3 start, Vector3 end, System.Action call)
    {
        Label_txt.text = text;
        onFinish = call;
        start.z = 0;
        end.z = 0;
        this.transform.localPosition = start;
        StartCoroutine(MoveRoutine(start, end));
    }

    IEnumerator MoveRoutine(Vector3 start, Vector3 end)
    {
        float time = 0;
        // Each frame sets the position before adding frame time, so the first frame shows the
        // label at start, and it keeps moving when timeScale is zero.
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
        GameObject.Destroy(gameObject);
    }
}
