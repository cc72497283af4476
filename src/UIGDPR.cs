/*
 * Runs a consent dialog whose pages are shown one at a time by index, pausing the game and hiding
 * the banner while it is open. OpenAt loads the saved analytics and ads choices into two private
 * flags. The switches and buttons edit those flags and move between pages. Only ApplyAndClose
 * saves the flags, logs the choice, restores time scale and the banner, and closes the window.
 * Page 2 holds the switches, and page 3 is reached from page 2 when either switch is off.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UIGDPR : UIWindowBase
{
    public GameObject Background;
    public GameObject[] Root_Page;
    public GameObject[] Btn_Switch_Analytics;
    public GameObject[] Btn_Switch_Ads;
    public Toggle Toggle_Analytics;
    public Toggle Toggle_Ads;
    public GameObject[] URL_ios;
    public GameObject[] URL_google;

    /// <summary>
    /// Working copies of the consent choices; nothing is saved until ApplyAndClose runs.
    /// </summary>
    private bool _bAllowAnalytics;
    private bool _bAllowAds;

    private int m_StartPage;

    public void OpenAt(int startPage)
    {
        // Freezes scaled time while the dialog is up; ApplyAndClose sets it back to 1.
        Time.timeScale = 0;
        m_StartPage = startPage;
        _bAllowAnalytics = SaveData.IsGdprAnalyticsAllowed();
        _bAllowAds = SaveData.IsGdprAdsAllowed();
        AdsManager.HideBanner();
        // The URL_ios entries are hidden and the URL_google entries are shown each time the dialog
        // opens.
        foreach (var url in URL_ios)
        {
            url.SetActive(false);
        }
        foreach (var url in URL_google)
        {
            url.SetActive(true);
        }

        Background.SetActive(true);
        ShowPage(m_StartPage);
    }

    /// <summary>
    /// Logs 1 for analytics only and 2 for both; ads-only and neither log nothing.
    /// </summary>
    private void TrackConsentChoice()
    {
        if (_bAllowAds || _bAllowAnalytics)
        {
            if (!_bAllowAds && _bAllowAnalytics)
            {
                RenveVanHelper.LogEvent("gdpr", 1);
            }
            else if (_bAllowAds && _bAllowAnalytics)
            {
                RenveVanHelper.LogEvent("gdpr", 2);
            }
        }
    }

    /// <summary>
    /// Left empty so generic close calls do not dismiss the dialog; ApplyAndClose closes it through
    /// base.Close.
    /// </summary>
    public override void Close()
    {
    }

    private void ApplyAndClose()
    {
        if (!SaveData.IsGdprVerified())
        {
            SaveData.SetGdprVerify(true);
        }

        // Read before saving. If analytics was already allowed, the choice is logged first using
        // the new flags. If analytics is newly allowed, it is logged only after the new values are
        // saved. When analytics goes from allowed to refused, TrackConsentChoice runs but logs
        // nothing.
        bool analyticsWasAllowed = SaveData.IsGdprAnalyticsAllowed();
        if (analyticsWasAllowed)
        {
            TrackConsentChoice();
        }

        SaveData.SetGdprAds(_bAllowAds);
        SaveData.SetGdprAnalytics(_bAllowAnalytics);
        if (!analyticsWasAllowed && _bAllowAnalytics)
        {
            TrackConsentChoice();
        }

        SaveData.ApplyPrivacySettings();
        AdsManager.ShowBanner();
        Time.timeScale = 1;
        base.Close();
    }

    private void ShowPage(int page)
    {
        for (int i = 0; i < Root_Page.Length; i++)
        {
            Root_Page[i].SetActive(i == page);
        }

        // Each time page 2 is shown, its toggles and switch graphics are synced with the working
        // flags.
        if (page == 2)
        {
            Toggle_Analytics.isOn = _bAllowAnalytics;
            Toggle_Ads.isOn = _bAllowAds;
            OnToggle_Analytics(Toggle_Analytics.isOn);
            OnToggle_Ads(Toggle_Ads.isOn);
        }
    }

    public void ButtonEvent_Accept(int page)
    {
        switch (page)
        {
            case 0:
                OnToggle_Analytics(true);
                OnToggle_Ads(true);
                ApplyAndClose();
                break;
            case 1:
                OnToggle_Analytics(true);
                OnToggle_Ads(true);
                ApplyAndClose();
                break;
            case 2:
                // Declining either switch routes to page 3 instead of closing; from page 3, Accept
                // returns to page 2 and Next saves the partial choice.
                if (!Toggle_Analytics.isOn || !Toggle_Ads.isOn)
                {
                    ShowPage(3);
                    break;
                }

                ApplyAndClose();
                break;
            case 3:
                ShowPage(2);
                break;
        }
    }

    public void ButtonEvent_Next(int page)
    {
        switch (page)
        {
            case 0:
                ShowPage(1);
                break;
            case 1:
                ShowPage(2);
                break;
            case 2:
                ShowPage(1);
                break;
            case 3:
                ApplyAndClose();
                break;
        }
    }

    /// <summary>
    /// Index 0 is shown when off and index 1 when on, so both switch arrays need at least two
    /// entries.
    /// </summary>
    public void OnToggle_Analytics(bool isOn)
    {
        Btn_Switch_Analytics[0].SetActive(!isOn);
        Btn_Switch_Analytics[1].SetActive(isOn);
        _bAllowAnalytics = isOn;
    }

    public void OnToggle_Ads(bool isOn)
    {
        Btn_Switch_Ads[0].SetActive(!isOn);
        Btn_Switch_Ads[1].SetActive(isOn);
        _bAllowAds = isOn;
    }

    public void ButtonEvent_URL(Text urlLabel)
    {
        Application.OpenURL(urlLabel.text);
    }

    /// <summary>
    /// Logs event 3 each time the app loses focus while this window exists.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus == false)
        {
            RenveVanHelper.LogEvent("gdpr", 3);
        }
        
    }
}
