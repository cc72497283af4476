/*
 * A window with three panels, real-name verification, account cancellation and an anti-addiction
 * timeout. ShowCertificationType activates one of them and sets a matching title. Any close opens
 * the main menu. Verifying checks both fields, closes the window and passes the name and ID to
 * AntiAddictSystem, which reports the result as a floating tip. The timeout button quits the
 * application, and the cancellation button clears the anti-addiction data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICertification : UIWindowBase
{
    public GameObject Root_RealName;
    public GameObject Root_Logout;
    public GameObject Root_Timeout;

    public Button Btn_Close;
    public Text Label_Title;
    public InputField Input_Name;
    public InputField Input_Identity;

    public enum CertificationType
    {
        RealName, //实名认证
        Logout,//账户注销
        Timeout//防沉迷
    }

    public void ShowCertificationType(CertificationType type)
    {        
        Root_RealName.SetActive(type == CertificationType.RealName);
        Root_Logout.SetActive(type == CertificationType.Logout);
        Root_Timeout.SetActive(type == CertificationType.Timeout);
        switch (type)
        {
            case CertificationType.RealName:
                Label_Title.text = "实名认证";
                break;
            case CertificationType.Logout:
                Label_Title.text = "注销账号";
                break;
            case CertificationType.Timeout:
                Label_Title.text = "防沉迷";
                // No other type turns the close button back on, so it stays hidden if this window
                // later shows another type.
                Btn_Close.gameObject.SetActive(false);
                break;
        }

    }

    public override void Close()
    {
        base.Close();
        // Every close opens the main menu, including the one after verification is submitted.
        UIManager.GetInstance().OpenWindow<UIMainMenu>(UiWindowId.MainMenu, null);
    }

    public void ButtonEvent_Close()
    {
        Close();
        EventTracker.PlaySourceOneShot("Common:button");
        Haptics.Vibrate(VibrateLevel.one);
    }

    public void ButtonEvent_SureIdentity()
    {
        EventTracker.PlaySourceOneShot("Common:button");
        Haptics.Vibrate(VibrateLevel.one);
        // An empty field keeps the window open with a prompt. No other validation happens here.
        if (string.IsNullOrEmpty(Input_Name.text) || string.IsNullOrEmpty(Input_Identity.text))
        {
            UIManager.GetInstance().ShowFloatingTips("请输入真实姓名和身份证号");
            return;
        }
        // The window closes before the result arrives, so success or failure is shown only as a
        // floating tip.
        Close();

        AntiAddictSystem.DoAuthentication(Input_Name.text, Input_Identity.text, () => {
            UIManager.GetInstance().ShowFloatingTips("实名认证成功");
        }, () =>
        {
            UIManager.GetInstance().ShowFloatingTips("实名认证失败");
        });
    }

    public void ButtonEvent_Timeout()
    {
        EventTracker.PlaySourceOneShot("Common:button");
        Haptics.Vibrate(VibrateLevel.one);

        Application.Quit();
    }

    public void ButtonEvent_SureLogout()
    {
        EventTracker.PlaySourceOneShot("Common:button");
        Haptics.Vibrate(VibrateLevel.one);

        // Only the data is cleared; the window stays open.
        AntiAddictSystem.ClearData();
    }

}
