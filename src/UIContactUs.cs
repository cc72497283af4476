/*
 * A window whose only action closes it, with a button sound and a vibration.
 */
using UnityEngine;

public class UIContactUs : UIWindowBase {

    public override void Close()
    {
        base.Close();
    }

    public void ButtonEvent_Close()
    {
        Close();
        EventTracker.PlaySourceOneShot("Common:button");
        Haptics.Vibrate(VibrateLevel.one);
    }

}
