/*
 * A loading panel that waits half a second after it starts and then runs whichever handler was set
 * last. Open stores a level config and a handler that resolves a null config from save data before
 * loading the level. SetHouseSceneHandler replaces that handler with one that loads the house
 * scene. One of these must be called before Start's delay ends, or nothing is loaded. JumpPoint
 * animates cycling dots in the label, and TweenClose fades m_Group out before closing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using System;
using UnityEngine.SceneManagement;

public class UIPreloading : UIWindowBase
{
    public float m_Duration = 0.1f;
    public int m_PointMaxNum = 3;
    public float m_CloseDutation = 2;
    public CanvasGroup m_Group;

    public Text Label_Txt;
    private LevelConfig loadConfig;
    private Action<LevelConfig> OnOpenEvent;
    private AsyncOperation m_Operation;

    IEnumerator Start()
    {
        // OnOpenEvent is read only after this wait, so Open or SetHouseSceneHandler can be called
        // just after the window is created.
        yield return new WaitForSeconds(0.5f);
        if (OnOpenEvent != null)
        {
            OnOpenEvent(loadConfig);
        }
    }

    public void HideCanvasGroup()
    {
        // This fades the base window's m_CanvasGroup, not m_Group, which only TweenClose fades.
        m_CanvasGroup.alpha = 0;
    }

   
    public void Open(LevelConfig config = null)
    {
        loadConfig = config;

        OnOpenEvent = (level) =>
        {
            // A null config means "continue from save". Both saved indices are clamped to the
            // vault size first so GetLevelAt gets an index in range.
            if(level == null)
            {
                // With 10 levels, a saved index of 12 becomes 10, so the check below fails and the
                // last-played level is loaded instead; a last-played value of 10 resets to 0.
                if(SaveData.GetLevelIndex() > LevelSetting.GetLevelSettingInstance().GetLevelList().Count)
                    SaveData.SetLevelIndex(LevelSetting.GetLevelSettingInstance().GetLevelList().Count);
                if(SaveData.GetLevelLastPlay() >= LevelSetting.GetLevelSettingInstance().GetLevelList().Count)
                    SaveData.SetLevelLastPlay(0);

                if(SaveData.GetLevelIndex() < LevelSetting.GetLevelSettingInstance().GetLevelList().Count)
                {
                    level = LevelSetting.GetLevelSettingInstance().GetLevelAt(SaveData.GetLevelIndex());
                    // Records the level chosen from the save as the last one played, so a later
                    // fallback replays it.
                    SaveData.SetLevelLastPlay(level.Index);
                }
                else
                {
                    level = LevelSetting.GetLevelSettingInstance().GetLevelAt(SaveData.GetLevelLastPlay());
                }
            }
            GameManager.LoadLevel(level, false);
        };
    }

    public void SetHouseSceneHandler()
    {
        OnOpenEvent = (obj) =>
        {
            SceneManager.LoadScene("HouseScene");
        };
    }

    IEnumerator JumpPoint()
    {
        float timeLeft = m_Duration;
        int count = 1;
        yield return new WaitWhile(() =>
        {
            // The predicate is evaluated once per frame and always returns true, so the dots keep
            // cycling until the coroutine is stopped.
            timeLeft -= Time.fixedUnscaledDeltaTime;
            if (timeLeft <= 0)
            {
                // PadRight gives count dots: count 1 gives ".", 3 gives "...", then count wraps
                // back to 1.
                Label_Txt.text = ".".PadRight(count, '.');
                count++;
                if (count > m_PointMaxNum) count = 1;
                timeLeft = m_Duration;
            }
            return true;
        });
    }

    public override void Close()
    {
        base.Close();
    }
    
    IEnumerator TweenClose()
    {
        yield return new WaitForEndOfFrame();
        float timeLeft = m_CloseDutation;
        yield return new WaitWhile(() => 
        { 
            timeLeft -= Time.fixedDeltaTime;
            // Lerp clamps t = 1 - timeLeft, so alpha falls from 1 to 0 over the first second of
            // countdown; with m_CloseDutation 2 the panel then stays at 0 for another second
            // before closing.
            m_Group.alpha = Mathf.Lerp(1, 0, 1 - timeLeft);
            return timeLeft > 0; 
        });

        base.Close();
    }
}
