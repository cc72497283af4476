/*
 * Runs one level as an ordered series of dialogue trees, tracks the active tree by index and
 * raises start and game-over events for other code. OnInit registers the singleton, OnBegin
 * rewinds to the first tree and stops all trees, and StartLevel plays the current one.
 * AdvanceLevel moves on after each success until the last tree. The static LoadLevel records the
 * chosen level config and the clear count before it switches scenes.
 */
using System;
using NodeCanvas.DialogueTrees;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : PBase
{
    private static GameManager _Instance;
    public static LevelConfig CurrentLevel;
    public static int CurrentLevelClearTimes;

    [SerializeField] private DialogueTreeController[] Trees;

    public GameObject HintRoot;

    public static GameManager GetInstance()
    {
        return _Instance;
    }

    #region 关卡流程

    //剧情游戏阶段
    private int _StageIndex;

    public int GetCurrentTreeIndex()
    {
        return _StageIndex;
    }

    private void SetStageIndex(int value)
    {
        _StageIndex = value;
    }

    #endregion

    #region 属性

    public int GetTreeCount()
    {
        return Trees.Length;
    }

    public bool IsLastTree()
    {
        // With three trees the last index is 2; with an empty array the bound is -1, so this is
        // already true at index 0.
        return GetCurrentTreeIndex() >= Trees.Length -1;
    }

    #endregion

    #region 其他事件

    public Action OnLevelStart = null;
    public Action OnLevelModeOver = null;
    public Action<bool> OnGameOver = null;

    #endregion

    protected override void OnInit()
    {
        base.OnInit();
        _Instance = this;
        AdsManager.Init();
    }

    private bool b_ShowBanner = true;

    protected override void OnBegin()
    {
        base.OnBegin();
        SetStageIndex(0);
        for (int i = 0; i < Trees.Length; i++)
        {
            Trees[i].StopDialogue();
        }
    }

    //加载指定关卡
    public static AsyncOperation LoadLevel(LevelConfig config, bool async = false)
    {
        AsyncOperation asyncOperation=null;
        CurrentLevel = config;
        // Taken before the scene loads, so later changes to the clear count in SaveData don't
        // alter this value for the current level.
        CurrentLevelClearTimes = SaveData.GetClearCount();
        
        if (async)
            asyncOperation= SceneManager.LoadSceneAsync(CurrentLevel.SceneName());
        else
            SceneManager.LoadScene(CurrentLevel.SceneName());

        // Null for a synchronous load; only the async path returns an operation to wait on.
        return asyncOperation;
    }

    /// <summary>
    /// Called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
    }

    #region 游戏流程接口

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartLevel()
    {
        PlayGameStage();
    }

    //游戏剧情代码
    private void PlayGameStage()
    {
        OnLevelStart?.Invoke();
        Trees[GetCurrentTreeIndex()].StartDialogue();
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void AdvanceLevel(bool success)
    {
        // Listeners run before the index moves, so they still see the tree that just ended.
        OnGameOver?.Invoke(success);
        if (success)
        {
            
                // With three trees at index 2, the test 3 < 3 fails, so the index stays put and no
                // tree starts.
                if (GetCurrentTreeIndex() +1 < Trees.Length)
                {
                    SetStageIndex(GetCurrentTreeIndex()+1);
                    PlayGameStage();
                }
        }
        
    }

    public void ShowHint()
    {
        if (HintRoot == null)
            return;
        HintRoot.SetActive(true);
    }

    public void EndGame(bool success)
    {
        // Pins the index to the last tree, so IsLastTree reports true afterwards.
        SetStageIndex(Trees.Length - 1);
        OnGameOver?.Invoke(success);
    }
    

    #endregion
}
