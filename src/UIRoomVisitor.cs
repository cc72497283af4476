/*
 * Shows up to two visitors the player can take into the room, unless the visitor slots are full.
 * The very first opening offers the fixed first-time list, and later openings offer visitors that
 * are neither owned nor IAP-only. A PlayerPrefs open counter decides the first-time case and
 * whether the close button appears. A static instance lets visitor items call OnVisitorTaken,
 * which lowers the shown count and switches to the empty panel at zero. Closing moves the room
 * camera to Normal if a visitor was taken, and to None otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRoomVisitor : UIWindowBase
{
    public GameObject Root_Visitor;
    public GameObject Root_None;
    public GameObject Root_Role;
    public Button Btn_Close;
    public PartRoomVisitorItem[] m_VisitorVideo;
    public PartRoomVisitorItem m_VisitorFree;

    /// <summary>
    /// Set in Awake to the most recently created window.
    /// </summary>
    static UIRoomVisitor instance;
    public static UIRoomVisitor GetInstance()
    {
        return instance;
    }

    static float LastShowTime = 0f;
    /// <summary>
    /// Visitors still on show: raised by the draw loop in Start and lowered by OnVisitorTaken.
    /// </summary>
    int showVisitorNum = 0;
    bool b_IsGetVisitor = false;


    bool b_IsFromOtherScene = false;
    public bool GetFromOtherScene()
    {
        return b_IsFromOtherScene;
    }
    void SetFromOtherScene(bool value)
    {
        b_IsFromOtherScene = value;
    }

    bool b_IsFirstOpen = false;
    public bool GetFirstTime()
    {
        return b_IsFirstOpen;
    }
    void SetFirstTime(bool value)
    {
        b_IsFirstOpen = value;
    }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    void Start()
    {
        // True when the camera was not already in the Visitor state. The show event below is
        // logged only when this is false.
        SetFromOtherScene(RoomSceneManager.GetState() != RoomSceneManager.CameraState.Visitor);

        UIManager.CreatePlayerInfoItem(base.transform);

        Root_Role.SetActive(false);
        m_VisitorVideo[0].gameObject.SetActive(false);
        m_VisitorVideo[1].gameObject.SetActive(false);
        m_VisitorFree.gameObject.SetActive(false);
        Btn_Close.gameObject.SetActive(false);
        SetFirstTime(false);

        List<VisitorConfig> List_Visitor = new List<VisitorConfig>();

        if (!RoomDataManager.GetInstance().IsVisitorSlotsFull())
        {
            // The counter is read before IncreaseUIRoomVisitorOpenTimes runs further down, so 0
            // here means this is the first opening.
            if (GetUIRoomVisitorOpenTimes() <= 0)
            {//第一次打开
                Btn_Close.gameObject.SetActive(false);
                List_Visitor.AddRange(RoomSetting.GetRoomSettingInstance().VisitorFirstConfigs);
                SetFirstTime(true);
            }
            else
            {
                for (int i = 0; i < RoomSetting.GetRoomSettingInstance().VisitorConfigs.Length; i++)
                {
                    if (!RoomDataManager.GetInstance().HasVisitor(RoomSetting.GetRoomSettingInstance().VisitorConfigs[i].Key) && !RoomSetting.GetRoomSettingInstance().VisitorConfigs[i].IsIAP)
                    {
                        List_Visitor.Add(RoomSetting.GetRoomSettingInstance().VisitorConfigs[i]);
                    }
                }
            }
            int videoNum = 0;
            // Draws without replacement: each pick is removed, so the two visitors shown differ.
            // Video visitors fill m_VisitorVideo in order, and with a single candidate the loop
            // stops after one pick.
            while (showVisitorNum < 2 && List_Visitor.Count > 0)
            {
                var config = List_Visitor[UnityEngine.Random.Range(0, List_Visitor.Count)];
                List_Visitor.Remove(config);
                if (config.IsVideo)
                {
                    m_VisitorVideo[videoNum].Display(config);
                    videoNum += 1;
                }
                else
                {
                    m_VisitorFree.Display(config);
                }
                showVisitorNum++;
            }
        }
        // Exactly one of the two roots is active, depending on whether any visitor was placed.
        Root_Visitor.SetActive(showVisitorNum > 0);
        Root_None.SetActive(showVisitorNum <= 0);

        IncreaseUIRoomVisitorOpenTimes();
        StartCoroutine(IEShowRole());
        if (!GetFromOtherScene())
        {
            RenveVanHelper.LogEvent("itemPopup", new object[] { 0, "", 5 });
        }
    }

    IEnumerator IEShowRole()
    {
        yield return new WaitForSeconds(0.7f);
        Root_Role.SetActive(true);
        // This runs after Start has raised the counter, so on the first opening it reads 1 and the
        // close button stays hidden. From the second opening on, the button appears 1.2 s after
        // the coroutine starts.
        if (GetUIRoomVisitorOpenTimes() > 1)
        {
            yield return new WaitForSeconds(0.5f);
            Btn_Close.gameObject.SetActive(true);
        }
        yield break;
    }

    public void OnVisitorTaken()
    {
        // Sets the flag that Close reads to choose the camera target, and refreshes the two roots
        // for the new count.
        b_IsGetVisitor = true;
        showVisitorNum -= 1;
        Root_Visitor.SetActive(showVisitorNum > 0);
        Root_None.SetActive(showVisitorNum <= 0);
    }

    public override void Close()
    {
        // The base close runs first, and the camera move follows it.
        base.Close();
        if (b_IsGetVisitor)
        {
            RoomSceneManager.GetInstance().MoveCamera(RoomSceneManager.CameraState.Normal, true);
        }
        else
        {
            RoomSceneManager.GetInstance().MoveCamera(RoomSceneManager.CameraState.None, true);
        }
    }

    public void ButtonEvent_Close()
    {
        Close();
        EventTracker.Post("Common:button");
        Haptics.Vibrate(1);
    }

    #region PlayerPrefs
    /// <summary>
    /// The count persists across sessions under this key, and each increment is saved at once.
    /// </summary>
    static int GetUIRoomVisitorOpenTimes()
    {
        return PlayerPrefs.GetInt("_PopRoomVisitor_", 0);
    }

    static void IncreaseUIRoomVisitorOpenTimes()
    {
        PlayerPrefs.SetInt("_PopRoomVisitor_", GetUIRoomVisitorOpenTimes() + 1);
        PlayerPrefs.Save();
    }
    #endregion
}
