/*
 * Message window with two uses. SetMessageAndButton fills a box with text and a button label.
 * ShowFloatingMessage turns the window into a toast: it hides the mask and button, shows it fully
 * opaque, then after one second fades it over half a second and closes it. The static Show reuses
 * an open message window or opens one.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class UIMessageBox : UIWindowBase
{
    public Image Im_mask;
    public Button Btn_Sure;
    public Text Text_Info;
    public Text Text_Btn;

    /// <summary>
    /// Handle of the running fade, kept so a new toast can cancel the old timer.
    /// </summary>
    Coroutine Co_FloatClose;

    public void SetMessageAndButton(string _info, string _btn = "")
    {
        // An empty button label falls back to localized text "1016".
        if (_btn == "")
        {
            _btn = LocalizationSetting.GetInstance().GetText("1016");
        }

        Text_Info.text = _info;
        Text_Btn.text = _btn;
    }

    public void ShowFloatingMessage(string _info)
    {
        Text_Info.text = _info;
        Text_Info.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Im_mask.gameObject.SetActive(false);
        Btn_Sure.gameObject.SetActive(false);
        // Stops any earlier fade and restores full opacity, so a new toast gets its full time and
        // is not closed by the old timer.
        if (Co_FloatClose != null)
        {
            StopCoroutine(Co_FloatClose);
        }
        m_CanvasGroup.alpha = 1;
        Co_FloatClose = StartCoroutine(FloatClose());
    }

    public static void Show(string _info)
    {
        UIMessageBox _ui = UIManager.GetInstance().FindWindow<UIMessageBox>(UiWindowId.MessageBox);
        if (_ui == null)
        {
            UIManager.GetInstance().OpenWindow<UIMessageBox>(UiWindowId.MessageBox, (UIMessageBox _msg) => { _msg.ShowFloatingMessage(_info); });
            return;
        }
        _ui.ShowFloatingMessage(_info);
    }

    public override void Close()
    {
        base.Close();
    }

    public void CloseMessage()
    {
        Close();
    }

    IEnumerator FloatClose()
    {
        yield return new WaitForSeconds(1f);

        float timeLeft = 0.5f;
        // The predicate runs once per frame. Alpha falls from 1 toward 0; with 0.25 s left it is
        // 0.5.
        yield return new WaitWhile(() => 
        {
            m_CanvasGroup.alpha = timeLeft / 0.5f;
            timeLeft -= Time.deltaTime;
            return timeLeft > 0f;
        });

        Close();
    }
}
