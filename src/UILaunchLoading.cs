/*
 * Launch splash. Over 3.2 seconds it fills a slider, and it moves on only once that time has
 * passed and RenveVanHelper.GameOverShowed() reports true. After UIManager.WaitThenProceed it
 * sends a first launch straight into the first level and later launches to HouseScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UILaunchLoading : UIWindowBase
{
    public Image Im_Logo;
    public Slider m_Slider;

    /// <summary>
    /// Seconds the slider takes to fill.
    /// </summary>
    private const float TOTAL_TIME = 3.2f;
    
    protected override void Awake()
    {
        base.Awake();
    }

    // Start is called before the first frame update
    IEnumerator Start()
    {
        m_Slider.value = 0f;
        float elapsed = 0f;

        // The predicate runs once per frame, so it also advances the slider. Lerp clamps at 1, so
        // the bar stays full while waiting on the second condition; for example, 1.6 s gives 0.5.
        yield return new WaitUntil(()=>
        {
            elapsed += Time.deltaTime;
            m_Slider.value = Mathf.Lerp(0f, 1f, elapsed / TOTAL_TIME);
            return elapsed >= TOTAL_TIME && RenveVanHelper.GameOverShowed();
        });

        yield return UIManager.GetInstance().WaitThenProceed(() =>
        {
            LoadIndex();
        });
    }

    public override void Close()
    { 
        base.Close();
    }

    void LoadIndex()
    {
        // A missing or zero "_FirstPlay_" means first launch. The flag is saved before loading, so
        // any later launch goes to HouseScene.
        if (PlayerPrefs.GetInt("_FirstPlay_", 0) == 0)
        {
            PlayerPrefs.SetInt("_FirstPlay_", 1);
            PlayerPrefs.Save();
            // Set before LoadLevel so UIGamePlay.Start logs this run as a MainStart.
            UIGamePlay.GameLevelStartType = RenveVanHelper.StartType.MainStart;
            GameManager.LoadLevel(LevelSetting.GetLevelSettingInstance().GetLevelAt(0), false); //跳入第一关
            return;
        }
        SceneManager.LoadScene("HouseScene");
    }
}
