/*
 * Drives an on/off toggle through two animation clips and a private state flag. A click flips the
 * flag, plays the matching clip and passes the new value to OnChangeState. SetStateImmediate sets
 * the flag without raising OnChangeState and applies a clip's pose at once instead of animating.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonOnOff : MonoBehaviour
{
    public Animation m_Animation;
    public Text Label_On;
    public Text Label_Off;
    public Image Im_On;
    
    private bool State;
    public Action<bool> OnChangeState;
    
    private const string On = "UIButton_OnOff_On";
    private const string Off = "UIButton_OnOff_Off";
    
    public bool IsOn()
    {
        return State;
    }

    private void SetState(bool _state)
    {
        State = _state;
    }

    public void SetStateImmediate(bool _state)
    {
        SetState(_state);
        m_Animation.Play(IsOn() ? Off : On);
        // Sample applies the clip's pose in this frame and Stop then halts playback, so the button
        // snaps without a visible transition.
        m_Animation.Sample();
        m_Animation.Stop();
    }

    public void ButtonEvent_Click()
    {
        SetState(!IsOn());
        m_Animation.Play(IsOn() ? On : Off);
        if (OnChangeState != null)
        {
            OnChangeState(IsOn());
        }
    }

    /// <summary>
    /// When the component is reset in the editor, the fields are filled from this object's
    /// Animation and from children named "on" and "off"; if a child is missing, its fields keep
    /// their values.
    /// </summary>
    private void Reset()
    {
        m_Animation = gameObject.GetComponent<Animation>();
        Transform on = transform.Find("on");
        if (on != null)
        {
            Im_On = on.GetComponent<Image>();
            Label_On = on.GetComponentInChildren<Text>();
        }
        Transform off = transform.Find("off");
        if (off != null)
        {
            Label_Off = off.GetComponentInChildren<Text>();
        }
    }
}
