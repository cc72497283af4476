/*
 * A reward popup anchored to the money spot in the room scene. Start maps that spot's dialog
 * position into this panel, spawns a random visitor, and after two seconds shows the dialog only
 * if a visitor was spawned. A successful rewarded video grants 400 coins and closes the panel
 * after one second. Closing moves the camera to the current area and then opens UIRoom.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UIRoomMoney : UIWindowBase
{
    public RectTransform Dialog;
    public Button Btn_Video;
    public Button Btn_NoThanks;
    public Text Label_VideoMoney;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        RenveVanHelper.LogAppsFlyer("itemPopup", 0, "", 6);

        UIManager.CreatePlayerInfoItem(this.transform);
        Dialog.gameObject.SetActive(false);

        // The world position is projected to screen space with the main camera, then mapped into
        // this panel's local space with the UI camera.
        var pos = RectTransformUtility.WorldToScreenPoint(Camera.main, RoomSceneManager.GetInstance().RootMoney.transform.Find("Dialog").position);

        Vector2 localPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.GetComponent<RectTransform>(), pos, UIManager.GetInstance().m_Camera, out localPos);

        Dialog.localPosition = localPos;

        var visitorKey = RoomDataManager.GetInstance().GetRandomVisitorKey();

        if(!string.IsNullOrEmpty(visitorKey)){
            var visitorRoot = RoomSceneManager.GetInstance().RootMoney.transform.Find("Visitor");
            // The prefab path is built from the visitor key and spawned under the scene's Visitor
            // node.
            var visitor = GameObject.Instantiate(Resources.Load<SkeletonRenderer>("Room/Visitor/" + visitorKey), visitorRoot);
            visitor.transform.localPosition = Vector3.zero;
        }
        
        yield return new WaitForSeconds(2f);
        // Without a visitor key the dialog stays hidden, leaving only the buttons.
        Dialog.gameObject.SetActive(!string.IsNullOrEmpty(visitorKey));
    }

    public override void Close()
    {
        base.Close();
        RoomSceneManager.GetInstance().MoveToCurrentArea(delegate
        {
            UIManager.GetInstance().OpenWindow<UIRoom>(UiWindowId.Room, null);
        });
    }

    public void ButtonEvent_VideoGet()
    {
        EventTracker.PlayStaticEffect("Common:button");
        Haptics.Vibrate(1);

        RenveVanHelper.LogAppsFlyer("itemPopup", 1, "", 6);

        AdsManager.ShowRewardedVideo(AdsManager.AdPlacement.RoomMoney, null, isSuccess =>
        {
            if (isSuccess)
            {
                RenveVanHelper.LogAppsFlyer("itemPopup", 2, "", 6);

                // The buttons are disabled before the coins are added, so no second video can
                // start during the one-second delay before closing.
                Btn_Video.interactable = false;
                Btn_NoThanks.gameObject.SetActive(false);
                SaveData.AddCoin(400, Btn_Video.transform.position, true);

                // Invoke calls Close by name after one second, which also runs the camera move and
                // opens UIRoom.
                Invoke("Close", 1f);
            }
        });
    }

    public void ButtonEvent_NoThanks()
    {
        EventTracker.PlayStaticEffect("Common:button");
        Haptics.Vibrate(1);
        Close();
    }
}
