/*
 * Shows a coin reward badge tied to real-name authentication, keeping its state in PlayerPrefs
 * under three keys. Start scales the badge in, subscribes to the FileUtils authentication events
 * and draws the state with RefreshState, and OnDestroy drops both subscriptions. RefreshState
 * shows either the tips view, where the button opens window 8001, or the claimable view with a
 * breathing animation. The reward becomes claimable only from the day after the saved
 * authentication date, and ClaimReward grants the coins and destroys the badge.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 实名认证奖励
/// </summary>
public class RealNameAuthentication : MonoBehaviour
{
    //奖励金币数量
    private const int RewardCoins = 500;
    public Button Button;
    public Text RewardText;
    public GameObject getReward;
    public GameObject tips;

    private const string IsGetReward = "IsGetReward";
    private const string IsAuthenticationSuccess = "IsAuthenticationSuccess";
    private const string AuthenticationSuccessDate = "AuthenticationSuccessDate";
    private bool isAuthenticated;
    private Vector3 originalScale;
    private void Start()
    {
        originalScale = transform.localScale;
        // Starts at zero scale so the DOScale tween below grows it to its saved size.
        transform.localScale = Vector3.zero;
        if (!this.IsAvailable())
        {
            Destroy(gameObject);
            return;
        }

        transform.DOScale(originalScale, 0.3f);
        
        
        FileUtils.AddAuthenticationSuccessListener(this.OnAuthenticationSuccess);
        FileUtils.AddAuthenticationDateListener(this.SaveAuthenticationDate);
        
        RewardText.text = RewardCoins.ToString();
        // A stored 1 means authentication already succeeded in an earlier session.
        isAuthenticated = PlayerPrefsHelper.LoadInt(IsAuthenticationSuccess, 0) == 1;
        // Passing false keeps the startup refresh from showing a toast or claiming automatically.
        this.RefreshState(false);
        
        Button.onClick.AddListener(this.OnButtonClick);
        
    }

    private bool IsAvailable()
    {
        return false;
    }

    private void SaveAuthenticationDate()
    {
        // Stored in the current culture's default format, which RefreshState parses back with
        // Convert.ToDateTime.
        PlayerPrefsHelper.SaveString(AuthenticationSuccessDate, DateTime.Now.ToString());
    }

    //认证成功
    private void OnAuthenticationSuccess()
    {
        isAuthenticated = true;
        PlayerPrefsHelper.SaveInt(IsAuthenticationSuccess, 1);
        // Passing true lets a success on a later day than the saved date claim the reward at once.
        this.RefreshState(true);
        
        RenveVanHelper.LogEvent("certification",new object[] {1 });
        
    }
    
    private void RefreshState(bool showMessage)
    {
        // Both views are hidden first, so exactly one is left visible after each branch.
        tips.SetActive(false);
        getReward.SetActive(false);
        if (isAuthenticated)
        {
            string savedDate = PlayerPrefsHelper.LoadString(AuthenticationSuccessDate, "");
            // No saved date means authentication happened just now, so the date is saved and the
            // badge waits for a later day.
            if (savedDate == "")
            {
                tips.SetActive(true);
                this.SaveAuthenticationDate();
                //"认证成功统计-是否首次登陆";
                RenveVanHelper.LogEvent("certification",new object[] {3 });
                return;
            }
            DateTime savedTime = Convert.ToDateTime(savedDate);
            DateTime now = DateTime.Now.Date;
            // Saved time minus today's midnight: saved today at 14:00 gives +50400 s, still
            // waiting; saved yesterday at 14:00 gives -36000 s, claimable.
            double totalSeconds = (savedTime - now).TotalSeconds;
            //认证当天不发奖励，至少过了一整夜
            if (totalSeconds > 0)
            {
                tips.SetActive(true);
                if (showMessage)
                {
                    FileUtils.ShowToast("明天登陆游戏即可领取奖励！");
                }
                return;
            }
            if (showMessage)
            {
                this.ClaimReward();
                return;
            }
            getReward.SetActive(true);
            this.PlayBreathAnimation();
            return;
        }
        // Not authenticated yet, so tips stays visible and the button opens the authentication
        // window.
        tips.SetActive(true);
    }

    private void PlayBreathAnimation(float offset = 0.2f)
    {
        Vector3 targetScale = this.originalScale + Vector3.one * offset;
        // The sign flips on each call, so with scale 1 the badge swings to 1.2, then 0.8, then
        // 1.2, each finished tween starting the next.
        offset*=-1;
        this.transform.DOScale(targetScale, 0.5f).SetEase(Ease.Linear).OnComplete(delegate
        {
            this.PlayBreathAnimation(offset);
        });
    }

    private void OnButtonClick()
    {
        // The tips view means the reward is not claimable, so the click opens window 8001 instead
        // of paying out.
        if (this.tips.activeSelf)
        {
            RenveVanHelper.LogEvent("certification",new object[] {0 });
            FileUtils.OpenWindow(8001, "");
            
            return;
        }
        this.ClaimReward();
    }
    
    private void ClaimReward()
    {
        RenveVanHelper.LogEvent("certification",new object[] {2 });
        // Marks the reward taken before the coins are added, and the badge is destroyed right
        // after.
        PlayerPrefsHelper.SaveInt(IsGetReward, 1);
        SaveData.AddCoin(RewardCoins, transform.position, true);
        Destroy(this.gameObject);
    }
    private void OnDestroy()
    {
        FileUtils.RemoveAuthenticationSuccessListener(this.OnAuthenticationSuccess);
        FileUtils.RemoveAuthenticationDateListener(this.SaveAuthenticationDate);
    }
}
