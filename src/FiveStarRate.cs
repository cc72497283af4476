/*
 * Shows a popup offering RewardCoins for rating the game in the store. It scales in, sends the
 * player to the store page from the open button, and reveals the close button only after a
 * countdown. OnApplicationPause saves a timestamp when the app is left and, on return, grants the
 * reward if the open button was pressed first and at least CheckForAfter seconds have passed.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TORVILOR.MODULE.FiveStarsRate;

public class FiveStarRate : MonoBehaviour
{
    const int RewardCoins = 300;

    public Image GoldImg;
    public Button close;
    public Button open;
    public Text jiangliNum;

    RewardModel data;

    const string ReviewedStoreKey = "Is_Reviewed_Store";
    const string LastCheckIntervalKey = "FiveStartRewardTime";
    const int CheckForAfter = 5;
    static bool isGotRate;
    bool willRateWhenReturn;
    IEnumerator Start()
    {
        var startSize = transform.localScale;
        // Starts at zero scale so the DOScale tween below can grow the panel back to its saved
        // scale; the close button stays hidden until the countdown ends.
        transform.localScale = Vector3.zero;
        close.transform.localScale = Vector3.zero;

        if (!Available())
        {
            Destroy(gameObject);
            yield break;
        }
        else
        {
            jiangliNum.text = RewardCoins.ToString();
            yield return transform.DOScale(startSize, 0.3f).WaitForCompletion();
        }

        open.onClick.AddListener(OpenPromo);

        if (data != null)
        {
            yield return new WaitForSeconds(data.buttCloseCountdown);
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }
        // The close listener is added only after the wait, so the panel cannot be dismissed before
        // the button appears.
        close.onClick.AddListener(CloseThis);
        close.transform.DOScale(1f, 0.5f);
    }

    bool Available()
    {
        return false;
    }


    void SaveLeaveTime()
    {
        PlayerPrefs.SetString(LastCheckIntervalKey, DateTime.Now.ToString());
    }

    void SubmitCheckInterval()
    {
        if (!Available() || !willRateWhenReturn) return;
        willRateWhenReturn = false;
        DateTime lastTime;
        // A missing key yields an empty string, TryParse fails and nothing is shown, though
        // willRateWhenReturn has already been cleared.
        var succeed = DateTime.TryParse(PlayerPrefs.GetString(LastCheckIntervalKey, ""), out lastTime);
        if (succeed)
        {
            var totalseconds = (DateTime.Now - lastTime).TotalSeconds;
            // For example, returning 3 seconds after leaving is below 5, so the failure toast is
            // shown and no coins are given.
            if (totalseconds >= CheckForAfter)
            {
                PlayerPrefs.SetInt(ReviewedStoreKey, 1);
                RewardUser();
                Destroy(gameObject);

                Debug.Log("===> Reward 5 star rate");
            }
            else
            {
                FileUtils.ShowToast("评论失败，请完成五星好评后领取！");
            }
        }
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveLeaveTime();
        }
        else
        {
            SubmitCheckInterval();
        }
    }

    void RewardUser()
    {
        SaveData.AddCoin(RewardCoins, transform.position, true);
    }

    void OpenPromo()
    {
        if (FileUtils.IsNetworkAvailable())
        {
            if (Available())
            {
                willRateWhenReturn = true;

                FileUtils.OpenUrl("market://details?id=com.example.game", false);
            }
        }
        else
        {
            FileUtils.ShowToast("网络未连接");
        }
    }

    void CloseThis()
    {
        transform.DOScale(0f, 0.3f).OnComplete(() =>
        {
            isGotRate = true;
            Destroy(gameObject);
        });
    }
}
