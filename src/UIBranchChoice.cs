/*
 * Dialog bubbles for the branch choice on level selection, run by one instance that is created
 * from a Resources prefab on the first Show call. The normal dialog types its text one character
 * at a time and may then run a callback. The choice dialog types its text and spawns one button
 * per icon. Pressing a button destroys all the spawned buttons and then passes that button's index
 * to the stored callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 关卡选择支线选择界面
/// </summary>
public class UIBranchChoice : MonoBehaviour
{
    /// <summary>
    /// Set by Init on the first Show call, so GetInstance returns null until then.
    /// </summary>
    private static UIBranchChoice instance;
    [Header("Normal")]
    public GameObject Root_DialogNormal;
    public GameObject[] DialogNormalArrow;
    public Text Label_DialogNormal;
    [Header("Choice")]
    public Button Obj_BtnChoice;
    public GameObject Root_DialogChoice;
    public Transform Root_Choice;
    public GameObject[] DialogChoiceArrow;
    public Text Label_DialogChoice;

    public float ShowTextSpeed = 0.05f;
    private List<Button> mButtonList = new List<Button>();
    /// <summary>
    /// Holds the callback from the latest ShowDialogChoice. Each button reads it at click time, so
    /// a newer call also replaces the callback for buttons still on screen.
    /// </summary>
    private Action<int> mChoiceAction;

    /// <summary>
    /// Tracks only the typing started by ShowDialogNormal; typing started by ShowDialogChoice is
    /// not stored here.
    /// </summary>
    private Coroutine mShowTextCoroutine;

    public static UIBranchChoice GetInstance()
    {
        return instance;
    }

    // Use this for initialization
    private static void Init()
    {
        UIBranchChoice tPrefab = Resources.Load<UIBranchChoice>("UI/UIBranchChoice");
        instance = Instantiate(tPrefab);
        instance.transform.position = new Vector3(0, 200, 0);

        instance.Root_DialogNormal.SetActive(false);
        instance.Root_DialogChoice.SetActive(false);
    }

    /// <summary>
    /// 正常对话界面
    /// </summary>
	public static void ShowDialogNormal(string vText, bool vIsFlip, float vDelay ,Action vCall)
    {
        if (instance == null)
        {
            Init();
        }
        instance.Root_DialogNormal.gameObject.SetActive(true);
        instance.Label_DialogNormal.text = "";

        // Each arrow array needs at least two entries: index 0 shows when flipped, index 1
        // otherwise.
        instance.DialogNormalArrow[0].SetActive(vIsFlip);
        instance.DialogNormalArrow[1].SetActive(!vIsFlip);

        // With a positive delay, hiding the bubble is added after the caller's callback, so it
        // closes vDelay seconds after typing ends. With no delay it stays open until
        // HideDialogNormal.
        if(vDelay > 0)
        {
            vCall += () => { GetInstance().Root_DialogNormal.gameObject.SetActive(false); };
        }

        // Text still being typed stops, with its callback, so only the new dialog is typed.
        if (instance.mShowTextCoroutine != null)
        {
            instance.StopCoroutine(instance.mShowTextCoroutine);
        }
        instance.mShowTextCoroutine = instance.StartCoroutine(instance.ShowTextStory(vText, instance.Label_DialogNormal, vDelay, vCall));
    }

    public static void HideDialogNormal()
    {
        if (instance == null) return;
        instance.Root_DialogNormal.gameObject.SetActive(false);
    }


    IEnumerator ShowTextStory(string vText, Text vTextCtrl,float vDelay,Action vCall)
    {
        vTextCtrl.text = "";
        if (!string.IsNullOrEmpty(vText))
        {
            // Each character waits ShowTextSpeed seconds; at 0.05 a 20-character text takes about
            // one second. Null or empty text goes straight to the callback.
            for (int i = 0; i < vText.Length; i++)
            {
                vTextCtrl.text += vText[i];
                yield return new WaitForSeconds(ShowTextSpeed);
            }
        }

        // The delay is awaited only when there is a callback; with none, the coroutine ends once
        // typing is done.
        if (vCall != null)
        {
            if (vDelay > 0)
            {
                yield return new WaitForSeconds(vDelay);
            }
            vCall();
        }

    }

    /// <summary>
    /// 选择对话界面
    /// </summary>
	public static void ShowDialogChoice(string vText, bool vIsFlip, Sprite[] vIcons,Action<int> vEvent)
	{
        if (instance == null)
        {
            Init();
        }
        instance.mChoiceAction = vEvent;

        // vIcons must not be null. Button i reports index i, and the new buttons are added to any
        // still held in mButtonList.
        for (int i = 0; i < vIcons.Length; i++)
        {
            instance.CreateChoiceButton(i, vIcons[i]);
        }
        instance.Root_DialogChoice.gameObject.SetActive(true);
        instance.Label_DialogChoice.text = "";

        instance.DialogChoiceArrow[0].SetActive(vIsFlip);
        instance.DialogChoiceArrow[1].SetActive(!vIsFlip);

        // This coroutine is not stored, so ShowDialogNormal cannot stop it.
        instance.StartCoroutine(instance.ShowTextStory(vText, instance.Label_DialogChoice,0, null));
    }

    void CreateChoiceButton(int index,Sprite vIcon)
    {
        Button tButton = Instantiate<Button>(Obj_BtnChoice, Root_Choice);
        mButtonList.Add(tButton);
        // The button prefab needs a child named "Icon" that carries an Image.
        var tImage = tButton.transform.Find("Icon").GetComponent<Image>();
        tImage.sprite = vIcon;
         tImage.SetNativeSize();
        tButton.onClick.AddListener(() =>
        {
            // Hiding runs before the callback, so a callback that opens a new choice keeps its new
            // buttons.
            HideDialogChoice();
            mChoiceAction(index);
            EventTracker.PlayOneShot("Common:button");
            Haptics.Vibrate(1);
        });
    }

    void HideDialogChoice()
    {
        Root_DialogChoice.gameObject.SetActive(false);
        // Destroy takes effect at the end of the frame; clearing the list right away stops the
        // buttons from being destroyed a second time.
        mButtonList.ForEach(a => Destroy(a.gameObject));
        mButtonList.Clear();
    }
}
