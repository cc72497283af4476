/*
 * A debug window whose controls cycle the A/B test mode, jump to a level, toggle the hint flag and
 * add 10000 coins. While it is open, pressing P toggles the global audio pause and logs the audio
 * state. Closing it reopens the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITest : UIWindowBase
{
    public Text Label_GM_ABTest;
    public Text Label_GM_HintNoVideo;
    public InputField Input_GM_Level;

    void Start()
    {
        Label_GM_ABTest.text = SaveData.GetAbVersion() + "-" + SaveData.GetCurrentAbMode();
        Label_GM_HintNoVideo.text = "HintNoVideo: " + GameSetting.GM_HintNoVideo;
    }

    void LogSound()
    {
        Debug.Log("===Applovin Mediation Hide Volume: " + AudioListener.volume);
        Debug.Log("===Applovin Mediation Hide Pause: " + AudioListener.pause);
        var listeners = GameObject.FindObjectsOfType(typeof(AudioListener));
        Debug.Log("===Applovin Mediation listeners count: " + listeners.Length);
        // Only the first listener found is reported. With none in the scene it is null, and the
        // next lines print "null" instead of reading it.
        AudioListener listener = (listeners.Length > 0) ? listeners[0] as AudioListener : null;
        Debug.Log("===Applovin Mediation Object Active: " + (listener == null ? "null" : listener.gameObject.activeSelf.ToString()));
        Debug.Log("===Applovin Mediation Hide listener: " + listener + "==" + (listener == null ? "null" : listener.enabled.ToString()));
        Debug.Log("===Applovin Mediation Hide Mute: " + WJSound2D.Mute);
        Debug.Log("===Applovin Mediation Hide MuteBackground: " + WJSound2D.MuteBackground);
        Debug.Log("===Applovin Mediation Hide MuteSoundEffect: " + WJSound2D.MuteSoundEffect);
        Debug.Log("===Applovin Mediation Hide BgAudioSource isPlaying: " + WJSound2D.BgInstance().isPlaying);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            AudioListener.pause = !AudioListener.pause;
            LogSound();
        }
    }

    public override void Close()
    {
        base.Close();
        UIManager.GetInstance().OpenWindow<UIMainMenu>(UiWindowId.MainMenu, null);
    }

    /// <summary>
    /// ab测试
    /// </summary>
    public void ButtonEvent_GM_ABTest()
    {
        // The next mode is the current value plus one, wrapping to 0 at the enum's member count.
        // With three members valued 0, 1 and 2, mode 2 goes back to 0. Level settings are reloaded
        // after the mode is applied.
        int count = System.Enum.GetValues(typeof(SaveData.AbTestMode)).Length;
        int next = (int)SaveData.GetCurrentAbMode() + 1;
        if (next >= count) next = 0;
        SaveData.ApplyAbMode((SaveData.AbTestMode)next);
        Label_GM_ABTest.text = SaveData.GetAbVersion() + "-" + SaveData.GetCurrentAbMode();
        LevelSetting.LoadLevelSettingAsset();
    }

    /// <summary>
    /// 设置关卡
    /// </summary>
    /// <param name="index"></param>
    public void OnEndInputLevel(string index)
    {
        // Every window is closed first, and the chosen level reaches the preloading window in its
        // open callback.
        UIManager.GetInstance().CloseAllWindows();
        int iIndex = 0;
        // Input is one-based. A failed parse leaves 0, which clamps to the first level just as
        // input below 1 does, and input past the end picks the last level. Input "5" opens index
        // 4.
        int.TryParse(index, out iIndex);
        iIndex = Mathf.Clamp(iIndex - 1, 0, LevelSetting.GetLevelSettingInstance().GetLevelList().Count - 1);
        UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.MainStart;
        UIManager.GetInstance().OpenWindow<UIPreloading>(UiWindowId.Preloading, (preloading) =>
        {
            preloading.Open(LevelSetting.GetLevelSettingInstance().GetLevelAt(iIndex));
        });
    }

    public void Button_HintNoVideo()
    {
        GameSetting.GM_HintNoVideo = !GameSetting.GM_HintNoVideo;
        Label_GM_HintNoVideo.text = "HintNoVideo: " + GameSetting.GM_HintNoVideo;
    }

    public void ButtonEvent_Money()
    {
        SaveData.AddCoin(10000, null, true);
    }
}
