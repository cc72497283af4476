/*
 * Award popup. It shows the icon with the normal or pet mask, then closes itself two seconds
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewAward : UIWindowBase
{
    public GameObject MaskNormal;
    public GameObject MaskPet;
    public GameObject Root_Award;
    public Image Im_Mask;
    public Image Im_Icon;

    public void ShowAward(Sprite _spIcon, bool _bPet)
    {
        Im_Icon.sprite = _spIcon;
        MaskNormal.SetActive(!_bPet);
        MaskPet.SetActive(_bPet);
        // Invoke finds the method by name, so renaming Close breaks the auto-close.
        Invoke("Close", 2f);
    }

    public override void Close()
    {
        base.Close();
    }
}
