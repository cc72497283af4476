/*
 * Shows a message, then closes itself after the animation clip's length.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIFloatingTips : UIWindowBase
{
    public Animation m_Animation;
    public Text Label_Info;

    public override void Close()
    {
        base.Close();
    }

    public void ShowTip(string info)
    {
        Label_Info.text = info;
        // Invoke finds Close by its name, so renaming that method stops the timer.
        Invoke("Close", m_Animation.clip.length);
    }
}
