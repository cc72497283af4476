/*
 * Shows a pick-a-ball reward popup. Start gathers the random room items that are neither
 * shot-flagged nor already owned, fixes one as the reward and shows its icon, and on the first
 * opening puts a guide hand over each ball. Tapping a ball runs a coroutine that fades the other
 * balls, flies the chosen one onto the award ball, and then reveals the video and decline buttons.
 * A successful rewarded video grants the item and passes this window's close callback on to the
 * new-award window, while declining may show an ad and closes. Analytics log step 0 on show, 1 on
 * video request and 2 on grant, each tagged with source 3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRoomRandom : UIWindowBase
{
    public GameObject Root_Ball;
    public GameObject Root_Award;
    public GameObject Root_Title;
    public Animation[] SelectBall;
    public Button Btn_Video;
    public Button Btn_Nothanks;
    public Animation AwardBall;
    public Image AwardImage;

    /// <summary>
    /// Candidates for the draw, filled once in Start from the random configs.
    /// </summary>
    List<RoomItemConfig> List_Award = new List<RoomItemConfig>();

    /// <summary>
    /// Stays null unless this is the first opening, which is why ButtonEvent_SelectBall checks for
    /// null before hiding the hands.
    /// </summary>
    List<GameObject> List_Guide;
    RoomItemConfig awardConfig;

    void Start()
    {
        UIManager.InitAds();

        Root_Ball.SetActive(true);
        Root_Award.SetActive(false);
        Btn_Video.gameObject.SetActive(false);
        Btn_Nothanks.gameObject.SetActive(false);

        for (int i = 0; i < RoomSetting.GetRoomSettingInstance().RandomConfigs.Length; i++)
        {
            if (!RoomSetting.GetRoomSettingInstance().RandomConfigs[i].IsShoot && !RoomDataManager.GetInstance().OwnsItem(RoomSetting.GetRoomSettingInstance().RandomConfigs[i].Key))
            {
                List_Award.Add(RoomSetting.GetRoomSettingInstance().RandomConfigs[i]);
            }
        }
        // With nothing to draw the window closes at once, as UIRoomUpgrade does.
        if (List_Award.Count <= 0)
        {
            Close();
            return;
        }
        // The reward is chosen before any ball is tapped, so every ball leads to the same item.
        // Random.Range with int bounds excludes the max, so the index stays in range.
        awardConfig = List_Award[UnityEngine.Random.Range(0, List_Award.Count)];
        AwardImage.sprite = Resources.Load<Sprite>(awardConfig.Icon);
        // The flag is set and saved before the hands are created, so the guide appears only on the
        // first opening that gets past the empty-list check.
        if (PlayerPrefs.GetInt("_Guide_UIRoomRandom", 0) == 0)
        {
            PlayerPrefs.SetInt("_Guide_UIRoomRandom", 1);
            PlayerPrefs.Save();
            RectTransform guideHandPrefab = Resources.Load<RectTransform>("UI/Unit/GuideHand");
            List_Guide = new List<GameObject>();
            for (int i = 0; i < SelectBall.Length; i++)
            {
                // Each hand is parented to its ball and centred by zeroing its anchored position.
                RectTransform guideHand = Instantiate(guideHandPrefab, SelectBall[i].transform);
                guideHand.anchoredPosition = Vector2.zero;
                List_Guide.Add(guideHand.gameObject);
            }
        }
        RenveVanHelper.LogEvent("itemPopup", new object[] { 0, awardConfig.Key, 3 });
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Runs the reveal in order: fade the other balls, a 0.5 s flight, a switch of roots, a 0.5 s
    /// pause, the award clip, then the buttons. ButtonEvent_SelectBall stops any earlier run before
    /// starting this one.
    /// </summary>
    IEnumerator IESetSelectedBall(Animation ball)
    {
        foreach (var item in SelectBall)
        {
            if (item != ball)
            {
                item.Play("RoomRandom_BallAlpha0");
            }
        }
        // Stops the chosen ball's own animation so it cannot override the position, scale and
        // rotation set by hand below.
        ball.Stop();

        Image light = ball.transform.Find("light").GetComponent<Image>();
        // Over the flight the light fades from opaque white to this fully transparent white.
        Color lightStartColor = new Color(1, 1, 1, 0);
        Transform rootRotation = ball.transform.Find("root_rotation");
        Quaternion startRotation = rootRotation.rotation;

        float elapsed = 0;
        Vector3 startPosition = ball.transform.position;
        Vector3 startScale = ball.transform.localScale;

        // The predicate runs once per frame and does the tween work itself; returning false ends
        // the wait. For example, at elapsed 0.25 every lerp factor is 0.5, so the ball sits
        // halfway to AwardBall.
        yield return new WaitWhile(() =>
        {
            // Advances by the unscaled frame time, so the flight lasts 0.5 s at any frame rate. The
            // last step can push the lerp factor past 1; Lerp clamps it.
            elapsed += Time.unscaledDeltaTime;
            ball.transform.position = Vector3.Lerp(startPosition, AwardBall.transform.position, elapsed / 0.5f);
            ball.transform.localScale = Vector3.Lerp(startScale, Vector3.one, elapsed / 0.5f);
            light.color = Color.Lerp(Color.white, lightStartColor, elapsed / 0.5f);
            rootRotation.rotation = Quaternion.Lerp(startRotation, Quaternion.identity, elapsed / 0.5f);
            return elapsed < 0.5f;
        });
        Root_Ball.SetActive(false);
        Root_Award.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        AwardBall.Play();
        // Waits for the clip's length, so the buttons appear only after the award animation has
        // finished.
        yield return new WaitForSeconds(AwardBall.clip.length);
        Btn_Video.gameObject.SetActive(true);
        Btn_Nothanks.gameObject.SetActive(true);
    }

    public void ButtonEvent_SelectBall(Animation ball)
    {
        // A second tap restarts the sequence with the new ball rather than running two sequences
        // at once.
        StopAllCoroutines();
        StartCoroutine(IESetSelectedBall(ball));

        if (List_Guide != null)
        {
            List_Guide.ForEach((guide) => { guide.SetActive(false); });
        }
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }

    public void ButtonEvent_Video()
    {
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);

        RenveVanHelper.LogEvent("itemPopup", new object[] { 1, awardConfig.Key, 3 });
        // The item is granted only when the callback reports success. On failure the window stays
        // open with its buttons shown.
        AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.RoomRandom, null, (success) =>
        {
            if (success)
            {
                // Without a data manager instance, the grant and its analytics are skipped, but
                // the window still closes and the award window still opens.
                if (RoomDataManager.GetInstance() != null)
                {
                    RoomDataManager.GetInstance().AddOwnedItem(awardConfig.Key);

                    RenveVanHelper.LogEvent("itemPopup", new object[] { 2, awardConfig.Key, 3 });
                    RenveVanHelper.LogEvent("getItem", new object[] { awardConfig.Key, 5 });
                }
                // The close callback is moved to the award window so that it runs when that window
                // closes. Clearing it before Close keeps it from firing here as well.
                Action savedCloseOpen = OnCloseOpen;
                OnCloseOpen = null;
                Close();
    
                UIManager.GetInstance().OpenWindow<UINewAward>(UiWindowId.NewAward, (award) => {
                    award.OnCloseOpen = savedCloseOpen;
                    // Reuses the sprite loaded in Start; the true flag marks this as the
                    // random-popup award, where the upgrade popup passes false.
                    award.ShowAward(AwardImage.sprite, true);
                });
            }
        });
    }

    public void ButtonEvent_NoThanks()
    {
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);

        // Declining may show an ad before the window closes.
        UIManager.ShowAdsUnlessGdpr(AdsManager.AdCloseReason.Over);
        Close();
    }
}
