/*
 * Drives one room area in the room scene: it shows a lock overlay and a floating unlock-level
 * label for locked areas, plays the unlock on request, and places visitor prefabs in the area's
 * slots. Start reads lock state from Config and the visitor list from RoomDataManager. Update
 * keeps the label over the lock each frame, and ShowLock hands control back through a callback
 * once HideLock runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomAreaUnit : MonoBehaviour
{
    public RoomAreaConfig Config;
    
    public GameObject LockRoot;

    public RoomItemUnit[] ItemUnit;

    public Transform[] VisitorRoot;

    private Action onUnlocked;
    
    private Vector2 screenPoint;

    private Vector2 localPoint;

    private List<GameObject> visitors = new List<GameObject>();

    private Text unlockText;

    private void Start()
    {
        if (LockRoot != null)
        {
            // The lock is also shown for the area whose key RoomSceneManager currently reports,
            // even if that area is no longer locked.
            LockRoot.SetActive(Config.IsAreaLocked() || RoomSceneManager.GetAreaKey() == Config.Key);
            if (Config.IsAreaLocked())
            {
                Transform template = RoomSceneManager.GetInstance().SceneCanvas.transform.Find("Text_AreaUnlock");
                this.unlockText = Instantiate(template.gameObject, RoomSceneManager.GetInstance().SceneCanvas.transform).GetComponent<Text>();
                // The unlock level's Index is zero-based, so Index 4 is shown as level 5 in the
                // localized format.
                this.unlockText.text = string.Format(LocalizationSetting.GetInstance().GetText("2027"), Config.GetAreaUnlockLevel().Index + 1);
                this.unlockText.gameObject.SetActive(true);
            }
        }
        if (Config.IsVisitorRoom && RoomDataManager.GetInstance() != null)
        {
            foreach (string visitorKey in RoomDataManager.GetInstance().GetVisitorKeysForRoom(Config.Key))
            {
                this.SpawnVisitor(visitorKey);
            }
        }
    }

    private void Update()
    {
        if (this.unlockText == null || !this.unlockText.gameObject.activeSelf)
        {
            return;
        }
        this.screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, this.LockRoot.transform.position);
        this.localPoint = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(RoomSceneManager.GetInstance().SceneCanvas.GetComponent<RectTransform>(), this.screenPoint, RoomSceneManager.GetInstance().SceneCanvas.worldCamera, out this.localPoint);
        // Projects the lock's world position to screen with the main camera, converts that to the
        // canvas's local space through the canvas camera, and sets the label 140 units below it.
        this.unlockText.transform.localPosition = this.localPoint - Vector2.up * 140f;
    }

    public void ShowLock(Action callback)
    {
        this.onUnlocked = callback;
        this.LockRoot.SetActive(true);
        if (this.unlockText != null)
        {
            this.unlockText.gameObject.SetActive(false);
        }
        Animator animator = base.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.enabled = true;
            // HideLock runs by name 1.2 seconds later, so the callback waits for that delay.
            base.Invoke("HideLock", 1.2f);
            return;
        }
        // Without an Animator the lock is hidden, and the callback runs, at once.
        this.HideLock();
    }

    private void HideLock()
    {
        this.LockRoot.SetActive(false);
        if (this.onUnlocked != null)
        {
            this.onUnlocked();
        }
        this.onUnlocked = null;
    }
    
    public void SpawnVisitor(string visitorKey)
    {
        if (this.visitors.Count >= 4)
        {
            return;
        }
        // The nth visitor goes under VisitorRoot[n] and replaces ItemUnit[n] without a particle
        // effect, so the third visitor uses slot 2; at most 4 are placed.
        GameObject visitor = Instantiate(Resources.Load<GameObject>("Room/Visitor/" + visitorKey), this.VisitorRoot[this.visitors.Count]);
        visitor.transform.localPosition = Vector3.zero;
        this.visitors.Add(visitor);
        int index = this.visitors.Count - 1;
        if (index >= 0 && index < this.ItemUnit.Length)
        {
            this.ItemUnit[index].ShowItem(false);
        }
    }
}
