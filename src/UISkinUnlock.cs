/*
 * A reward popup that offers one skin for a rewarded video. For a level skin, Show types a dialog
 * and hides the character. Otherwise it plays the window animation and forces the spine to wear
 * the offered skin. A successful video grants and equips the skin, types a second dialog and
 * closes after three seconds. Declining calls ShowAdsUnlessGdpr and closes at once.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISkinUnlock : UIWindowBase
{
    public Image Im_Mask;
    public Text Label_Dialog;
    public Button Btn_Close;
    public GameObject Root_Bottom;
    public GameObject Root_Effect;
    public MeshRenderer m_Spine;
    SkinConfig m_Config;
    bool b_IsLevelSkin;

    void Start()
    {
        // Draws the spine one order above the window.
        m_Spine.sortingOrder = GetSortingOrder() + 1;
    }

    public override void Close()
    {
        base.Close();
    }

    public void Show(SkinConfig config, bool isLevelSkin)
    {
        UIManager.InitAds();
        m_Config = config;
        b_IsLevelSkin = isLevelSkin;
        if(isLevelSkin == false)
        {
            Im_Mask.color = new Color(1, 1, 1, 1);
            GetComponent<Animation>().enabled = true;
            m_Spine.GetComponent<SpineAutoAttach>().forceSetSkin = config;
            m_Spine.GetComponent<SpineAutoAttach>().enabled = true;
        }
        else
        {
            // UnlockSkin stops this coroutine before starting its own, so the two dialogs never
            // type at once.
            StartCoroutine(ShowDialog(LocalizationSetting.GetInstance().GetText("2008")));
            m_Spine.transform.parent.gameObject.SetActive(false);
        }
        RenveVanHelper.Log("itemPopup", 0, m_Config.Key, b_IsLevelSkin ? 1 : 2);
    }

    void UnlockSkin()
    {
        Root_Bottom.SetActive(false);
        SkinManager.GetInstance().AddOwnedSkin(m_Config.Key);
        SkinManager.GetInstance().SetUseSkin(m_Config.Key);
        m_Spine.GetComponent<Animator>().SetTrigger("action");

        StopAllCoroutines();
        StartCoroutine(ShowDialog(LocalizationSetting.GetInstance().GetText("2009")));
        Btn_Close.interactable = true;
        // Close is scheduled for three seconds later, and the close button is enabled so the
        // player can leave sooner.
        Invoke("Close", 3f);
        Root_Effect.SetActive(true);
    }

    IEnumerator ShowDialog(string text)
    {
        // Adds one character every 0.05 s, so a 20-character text takes about one second.
        Label_Dialog.text = "";
        for (int i = 0; i < text.Length; i++)
        {
            Label_Dialog.text += text[i];
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void ButtonEvent_VideoGet()
    {
        EventTracker.Play("Common:button");
        Haptics.Vibrate(1);
        RenveVanHelper.Log("itemPopup", 1, m_Config.Key, b_IsLevelSkin ? 1 : 2);
        // b_IsLevelSkin chooses the ad placement and the last log field: 1 or 2 here, 3 or 4 for
        // getItem.
        AdsManager.ShowRewardedVideo(b_IsLevelSkin ? AdsManager.AdPlacement.LevelGetSkin : AdsManager.AdPlacement.ProgressGetSkin,
             null,
           delegate (bool value)
           {
               if (value)
               {
                   UnlockSkin(); 
                   RenveVanHelper.Log("itemPopup", 2, m_Config.Key, b_IsLevelSkin ? 1 : 2);
                   RenveVanHelper.Log("getItem", m_Config.Key, b_IsLevelSkin ? 3 : 4);
               }
           });
    }

    public void ButtonEvent_NoThanks()
    {
        EventTracker.Play("Common:button");
        Haptics.Vibrate(1);
        UIManager.ShowAdsUnlessGdpr(AdsManager.AdCloseReason.Over);
        Close();
    }
}
