/*
 * Moves between scenes by build index: 1 opens the office, 2 the lady-and-boss scene, level scenes
 * start at 3, and the last index is the level select. Awake restores LevelNum (the furthest level
 * scene reached, default 3) and currentLevel from ES3 flags that the Switch methods set before
 * leaving a level. Every load runs through the LoadingScene coroutine, which drives an optional
 * panel and bar. A per-level state list, indexed by scene index minus 3, is kept as JSON under
 * LevelStates. The ChangeSceneStates methods raise its entries and unlock the next level once
 * enough levels are cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LoadScenes : MonoBehaviour
{
    /// <summary>
    /// Build index of the furthest level scene reached, persisted under LevelNum.
    /// </summary>
    public int LevelNum;
    /// <summary>
    /// Build index of the level in play; the state list uses it minus 3.
    /// </summary>
    public int currentLevel;

    /// <summary>
    /// Saved flag, set to 1 while visiting the office scene, so that Awake on return resumes at
    /// LevelNum.
    /// </summary>
    public int EnterOfficeScene;

    public int EnterLadyAndBossScene;

    public GameObject loadingPanel;

    public SizeBar loadingBar;
    public int EnterSelectLevelScene;
    
    public ChapterConfig levelsConfig;

    /// <summary>
    /// Build scene count, so maxSceneLevel - 1 is the select scene.
    /// </summary>
    private int maxSceneLevel;

    public LevelStates levelStates;

    /// <summary>
    /// Static, so the count survives scene loads; it drives an ad on every fifth next or retry.
    /// </summary>
    private static int playedCount;

    public SignPanel signPanel;
    
    void Awake()
    {
        // A fresh save starts at scene 3, the first level.
        if (!ES3.KeyExists("LevelNum"))
        {
            ES3.Save("LevelNum", 3);
        }
        InitLevelStates();

        LevelNum = ES3.Load("LevelNum", LevelNum);

        if (!ES3.KeyExists("EnterOfficeScene"))
        {
            ES3.Save("EnterOfficeScene", 0);
        }

        EnterOfficeScene = ES3.Load("EnterOfficeScene", EnterOfficeScene);
        // A set flag means this scene was re-entered from a side scene, so the level comes from
        // LevelNum. The flag is then reset, so the next Awake uses the loaded scene index.
        if (EnterOfficeScene == 0)
        {
            currentLevel = Application.loadedLevel;
        }
        else
        {
            currentLevel = LevelNum;
            ES3.Save("EnterOfficeScene", 0);
            EnterOfficeScene = ES3.Load("EnterOfficeScene", EnterOfficeScene);
        }

        if (!ES3.KeyExists("EnterLadyAndBossScene"))
        {
            ES3.Save("EnterLadyAndBossScene", 0);
        }

        EnterLadyAndBossScene = ES3.Load("EnterLadyAndBossScene", EnterLadyAndBossScene);
        if (EnterLadyAndBossScene == 0)
        {
            currentLevel = Application.loadedLevel;
        }
        else
        {
            currentLevel = LevelNum;
            ES3.Save("EnterLadyAndBossScene", 0);
            EnterLadyAndBossScene = ES3.Load("EnterLadyAndBossScene", EnterLadyAndBossScene);
        }

        maxSceneLevel = SceneManager.sceneCountInBuildSettings;

        // LevelNum only rises. At LevelNum 5, entering scene 6 saves 6 and entering scene 4 keeps
        // 5; the select scene never counts.
        if (LevelNum <= currentLevel && currentLevel != maxSceneLevel - 1)
        {
            ES3.Save("LevelNum", currentLevel);
            LevelNum = ES3.Load("LevelNum", LevelNum);
        }
        else
        {
            ES3.Save("LevelNum", LevelNum);
            LevelNum = ES3.Load("LevelNum", LevelNum);
        }

        Debug.Log("currentLevel" + currentLevel);
        Debug.Log("LevelNum" + LevelNum);

        // Shows the daily sign panel once, the first time scene 4 wakes.
        if (currentLevel == 4 && !ES3.Load("DailySignTurotial", false))
        {
            ES3.Save("DailySignTurotial", true);
            if (signPanel!=null)
            {
                signPanel.gameObject.SetActive(true);
            }
        }

        // Banner ads show on every scene except the first level.
        if (currentLevel != 3)
        {
            AdsManager.inst.PlayAds(AdsPos.Banner);
        }
    }

    /// <summary>
    /// Loads the furthest level. A caller that passes onLoaded must activate the scene itself
    /// through the given operation.
    /// </summary>
    public void InitScene(Action<AsyncOperation> onLoaded = null, Action<float> onLoading = null)
    {
        StartCoroutine(LoadingScene(LevelNum, onLoaded, onLoading));
    }

    public void GameStart()
    {
        StartCoroutine(LoadingScene(3));
    }

    /// <summary>
    /// Level numbers start at 1, so level 1 maps to scene 3.
    /// </summary>
    public void LoadLevel(int level)
    {
        StartCoroutine(LoadingScene(level + 2));
    }

    public void LoadNextLevel()
    {
        // Calls 1 to 4 load at once. The fifth resets the count and loads only from the ad
        // callback.
        playedCount++;
        if (playedCount >= 5)
        {
            playedCount = 0;
            AdsManager.inst.PlayAds(AdsPos.TripleReward, () =>
            {
                currentLevel = Application.loadedLevel;
                StartCoroutine(LoadingScene(currentLevel + 1));
            });
        }
        else
        {
            currentLevel = Application.loadedLevel;
            StartCoroutine(LoadingScene(currentLevel + 1));
        }
    }

    public void RetryLevel()
    {
        playedCount++;
        if (playedCount >= 5)
        {
            playedCount = 0;
            AdsManager.inst.PlayAds(AdsPos.TripleReward, () =>
            {
                currentLevel = Application.loadedLevel;
                StartCoroutine(LoadingScene(currentLevel));
            });
        }
        else
        {
            currentLevel = Application.loadedLevel;
            StartCoroutine(LoadingScene(currentLevel));
        }
    }

    public void SwitchToOfficeScene()
    {
        // Flag read by Awake on return to a level.
        ES3.Save("EnterOfficeScene", 1);
        EnterOfficeScene = ES3.Load("EnterOfficeScene", EnterOfficeScene);

        // Counts office entries so the first-click event fires only once. Analytics exceptions are
        // swallowed so the load still runs.
        ES3.Save("EnterOfficeTime", ES3.Load("EnterOfficeTime", 0) + 1);
        
        if (ES3.Load("EnterOfficeTime", 0) == 1)
        {
            try
            {
                AnalyzeManager.inst.OnBtnFirstClicked("OfficeBtn");
            }
            catch (Exception e)
            {
            }
        }
        try
        {
            AnalyzeManager.inst.OnBtnClicked("OfficeBtn");
        }
        catch (Exception e)
        {
        }
        
        StartCoroutine(LoadingScene(1));

        Debug.Log("EnterOfficeScene" + EnterOfficeScene);
    }

    public void SwitchToLadyAndBossScene()
    {
        ES3.Save("EnterLadyAndBossScene", 1);
        EnterLadyAndBossScene = ES3.Load("EnterLadyAndBossScene", EnterLadyAndBossScene);

        
        // Same entry counting as the office, keyed for the secretary button.
        ES3.Save("EnterSecretaryTime", ES3.Load("EnterSecretaryTime", 0) + 1);

        if (ES3.Load("EnterSecretaryTime", 0) == 1)
        {
            try
            {
                AnalyzeManager.inst.OnBtnFirstClicked("SecretaryBtn");
            }
            catch (Exception e)
            {
            }
        }
        try
        {
            AnalyzeManager.inst.OnBtnClicked("SecretaryBtn");
        }
        catch (Exception e)
        {
        }
        StartCoroutine(LoadingScene(2));

        Debug.Log("EnterLadyAndBossScene" + EnterLadyAndBossScene);
    }

    public void OfficeSceneReturnToBattleScene()
    {
        // Clearing the flag marks the return as done, so the next Awake reads the loaded scene
        // index.
        StartCoroutine(LoadingScene(LevelNum));

        ES3.Save("EnterOfficeScene", 0);
        EnterOfficeScene = ES3.Load("EnterOfficeScene", EnterOfficeScene);

        Debug.Log("currentLevel" + currentLevel);
    }

    public void LadySceneReturnToBattleScene()
    {
        StartCoroutine(LoadingScene(LevelNum));

        ES3.Save("EnterLadyAndBossScene", 0);
        EnterLadyAndBossScene = ES3.Load("EnterLadyAndBossScene", EnterLadyAndBossScene);

        Debug.Log("currentLevel" + currentLevel);
    }

    public void SelectSceneReturnToBattleScene()
    {
        StartCoroutine(LoadingScene(LevelNum));

        ES3.Save("EnterSelectLevelScene", 0);
        EnterSelectLevelScene = ES3.Load("EnterSelectLevelScene", EnterSelectLevelScene);
        Debug.Log("currentLevel" + currentLevel);
    }

    /// <summary>
    /// Holds activation so progress stops at 0.9, feeding the bar and onLoading meanwhile. Then
    /// onLoading gets 1 and, after the bar's 0.2 s fill when there is a bar, the coroutine either
    /// activates the scene or hands the operation to onLoaded.
    /// </summary>
    IEnumerator LoadingScene(int sceneId, Action<AsyncOperation> onLoaded = null, Action<float> onLoading = null)
    {
        if (loadingPanel != null)
        {
            loadingPanel.SetActive(true);
        }

        if (loadingBar != null)
        {
            loadingBar.SetProgress(0);
        }

        var loading = SceneManager.LoadSceneAsync(sceneId);
        loading.allowSceneActivation = false;

        while (loading.progress < 0.9f)
        {
            if (loadingBar != null)
            {
                loadingBar.SetProgress(loading.progress);
            }

            if (onLoading != null)
            {
                onLoading(loading.progress);
            }

            yield return null;
        }

        if (onLoading != null)
        {
            onLoading(1);
        }

        if (loadingBar != null)
        {
            loadingBar.CrossToProgress(1f, 0.2f, () =>
            {
                if (onLoaded == null)
                    loading.allowSceneActivation = true;
                else
                    onLoaded(loading);
            });
        }
        else
        {
            if (onLoaded == null)
                loading.allowSceneActivation = true;
            else
                onLoaded(loading);
        }

        // isDone stays false until activation, so if onLoaded never sets allowSceneActivation,
        // this loop and the panel keep waiting.
        while (!loading.isDone)
        {
            yield return null;
        }

        if (loadingPanel != null)
        {
            loadingPanel.SetActive(false);
        }

        Debug.Log("Loading end");
    }

    public void SwitchToSelectLevelScene()
    {
        ES3.Save("EnterSelectLevelScene", 1);
        EnterSelectLevelScene = ES3.Load("EnterSelectLevelScene", EnterSelectLevelScene);

        // The select scene is the last build index.
        StartCoroutine(LoadingScene(maxSceneLevel - 1));
    }

    /// <summary>
    /// Reloads the states and raises entry currentLevel - 3 to Played, never lowering a higher
    /// state. When the list is shorter, the state is appended, which lands at the right index only
    /// when this is the next level in order. For example, scene 5 with two entries appends at index
    /// 2.
    /// </summary>
    public void ChangeSceneStates_Played()
    {
        InitLevelStates();
        if (levelStates.levels.Count > currentLevel - 3)
        {
            if (levelStates.levels[currentLevel - 3] < LevelState.Played)
            {
                levelStates.levels[currentLevel - 3] = LevelState.Played;
            }
        }
        else
        {
            levelStates.levels.Add(LevelState.Played);
        }
        ES3.Save("LevelStates", JsonUtility.ToJson(levelStates));
    }

    public void InitLevelStates()
    {
        if (ES3.KeyExists("LevelStates"))
        {
            levelStates = JsonUtility.FromJson<LevelStates>(ES3.LoadString("LevelStates"));
        }
        else
        {
            // A new save holds one entry: the first level, unlocked.
            levelStates = new LevelStates();
            levelStates.levels = new List<LevelState>();
            levelStates.levels.Add(LevelState.Unlocked);
            ES3.Save("LevelStates", JsonUtility.ToJson(levelStates));
        }
    }

    public LevelState GetLevelStates(int index)
    {
        return levelStates.GetLevelState(index);
    }

    /// <summary>
    /// Works like ChangeSceneStates_Played but raises to Passed. It then unlocks the next entry
    /// (currentLevel - 2) once GetClearedLevelNum reaches unlockCondBosses from
    /// levelsConfig.GetLevelConfig(currentLevel - 1), and finally asks Attributes to try a
    /// secretary unlock for this level's entry.
    /// </summary>
    public void ChangeSceneStates_Passed()
    {
        Debug.Log("ChangeSceneStates_Passed " + levelStates.levels.Count + " " + currentLevel);
        InitLevelStates();
        if (levelStates.levels.Count > currentLevel - 3)
        {
            if (levelStates.levels[currentLevel - 3] < LevelState.Passed)
            {
                levelStates.levels[currentLevel - 3] = LevelState.Passed;
            }
        }
        else
        {
            levelStates.levels.Add(LevelState.Passed);
        }

        ES3.Save("LevelStates", JsonUtility.ToJson(levelStates));
        
        if (levelStates.levels.Count > currentLevel - 2)
        {
            // Unlocking only raises a lower state, so a next level already passed keeps its state.
            if (GetClearedLevelNum() >= levelsConfig.GetLevelConfig(currentLevel - 1).unlockCondBosses &&
                levelStates.levels[currentLevel - 2] < LevelState.Unlocked)
            {
                levelStates.levels[currentLevel - 2] = LevelState.Unlocked;
            }
        }
        else
        {
            if (GetClearedLevelNum() >= levelsConfig.GetLevelConfig(currentLevel - 1).unlockCondBosses)
                levelStates.levels.Add(LevelState.Unlocked);
        }
        
        ES3.Save("LevelStates", JsonUtility.ToJson(levelStates));
        if (AttributeManager.inst !=null)
        {
            AttributeManager.inst.attributes.TryToUnlockSecretary(currentLevel - 3);
        }
    }

    public void ChangeSceneStates_Cleared()
    {
        Debug.Log("ChangeSceneStates_Cleared " + levelStates.levels.Count + " " + currentLevel);
        // Works on the in-memory list without reloading first, then follows the same unlock step
        // as ChangeSceneStates_Passed.
        if (levelStates.levels.Count > currentLevel - 3)
        {
            if (levelStates.levels[currentLevel - 3] < LevelState.Cleared)
            {
                levelStates.levels[currentLevel - 3] = LevelState.Cleared;
            }
        }
        else
        {
            levelStates.levels.Add(LevelState.Cleared);
        }

        ES3.Save("LevelStates", JsonUtility.ToJson(levelStates));

        if (levelStates.levels.Count > currentLevel - 2)
        {
            if (GetClearedLevelNum() >= levelsConfig.GetLevelConfig(currentLevel - 1).unlockCondBosses &&
                levelStates.levels[currentLevel - 2] < LevelState.Unlocked)
            {
                levelStates.levels[currentLevel - 2] = LevelState.Unlocked;
            }
        }
        else
        {
            if (GetClearedLevelNum() >= levelsConfig.GetLevelConfig(currentLevel - 1).unlockCondBosses)
                levelStates.levels.Add(LevelState.Unlocked);
        }
        
        ES3.Save("LevelStates", JsonUtility.ToJson(levelStates));
        if (AttributeManager.inst !=null)
        {
            AttributeManager.inst.attributes.TryToUnlockSecretary(currentLevel - 3);
        }
    }

    /// <summary>
    /// Reloads the states before counting, so the count reflects the saved list.
    /// </summary>
    public int GetClearedLevelNum()
    {
        InitLevelStates();
        return levelStates.GetClearedNum();
    }
}
