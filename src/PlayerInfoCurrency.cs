/*
 * Shows a currency count and, on change, counts the label toward the new value over
 * m_AnimeDuration seconds. While counting up, it spawns coin animations flying from a hit position
 * to the icon. AnimateCountTo restarts the single ChangeOverTime coroutine, which reads its start
 * value back from the label.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoCurrency : MonoBehaviour
{
    public CoinAnimation Obj_Anime;
    public Transform Root_CoinAnime;
    [Space]
    public Button m_Button;
    public Text Label_Num;
    public Image Im_Icon;
    public Image Im_Add;
    Coroutine changeCor;
    [Space]
    public float m_AnimeDuration = 1;
    public void SetCountText( int count)
    {
        Label_Num.text = count + "";
    }

    public void AnimateCountTo( int count, Vector3? hitPos)
    {
        // Coroutines cannot start on an inactive object, so the value is set directly.
        if (!gameObject.activeSelf)
        {
            Label_Num.text = count + "";
            return;
        }
        if (changeCor != null)
        {
            StopCoroutine(changeCor);
        }
        changeCor= StartCoroutine(ChangeOverTime(count, hitPos));
    }

    public System.Action OnAddAnimeOver;
    IEnumerator ChangeOverTime( int count,  Vector3? hitPos)
    {
        // The label must parse as an int; an interrupted count resumes from its last shown value.
        float changeFrom = int.Parse(Label_Num.text);
        float timeLeft = m_AnimeDuration;

        float coinAnimeAddTime = 0;
        yield return new WaitWhile(() =>
        {
            // Lerps by elapsed fraction: from 100 to 200 with 0.5 of 1 second left, it shows 150.
            // Coins spawn every 0.1 s, only when rising and while one can still finish.
            Label_Num.text = (int)Mathf.Lerp(changeFrom, count, 1 - timeLeft / m_AnimeDuration) + "";
            if (hitPos.HasValue && count > changeFrom && coinAnimeAddTime <= 0 && timeLeft > Obj_Anime.Duration)
            {
                var anime = Instantiate(Obj_Anime, Root_CoinAnime);
                anime.Play(Root_CoinAnime.InverseTransformPoint(hitPos.Value), Root_CoinAnime.InverseTransformPoint(Im_Icon.transform.position), null);
                coinAnimeAddTime = 0.1f;
            }
            // Steps by the unscaled frame time, the clock its coins fly by.
            timeLeft -= Time.unscaledDeltaTime;
            coinAnimeAddTime -= Time.unscaledDeltaTime;
            return timeLeft > 0;
        });
        Label_Num.text = count + "";
        if (OnAddAnimeOver != null)
        {
            OnAddAnimeOver();
            OnAddAnimeOver = null;
        }
    }
}
