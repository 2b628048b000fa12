/*
 * Drives a recycling level list: the scroller reports each created item and each item moved to the
 * top or bottom, and the panel maps it to a level and refreshes it with that level's saved state.
 * isInversed lists the highest level first. Start loads progress and tweens the list toward the
 * current level, and clicks follow the same lock, replay and play rules as the 3D tower.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SelectLevelPanel : MonoBehaviour
{
  public bool isInversed = true;
  public LoopScroller scroller;
  public ChapterConfig config;
  public LoadScenes loader;
  List<LevelBar> bars = new List<LevelBar>();
  LevelStates levelStates;
  int currentLevel;
  int coin;
  float startAnimTime = 1;

  void Awake()
  {
    // The item count comes from the chapter size and is set in Awake, before Start runs.
    scroller.listCount = config.levels.Count;
  }

  // Start is called before the first frame update
  void Start()
  {
    currentLevel = ES3.Load<int>("LevelNum", 1);
    coin = ES3.Load<int>("Coin", 0);
    if (ES3.KeyExists("LevelStates"))
    {
      levelStates = JsonUtility.FromJson<LevelStates>(ES3.LoadString("LevelStates"));
    }
    else
    {
      levelStates = new LevelStates();
      levelStates.levels = new List<LevelState>();
      levelStates.levels.Add(LevelState.Unlocked);
      ES3.Save<string>("LevelStates", JsonUtility.ToJson(levelStates));
    }
    // bars holds the items created so far; for example, level 23 with 10 bars and 100 levels gives
    // (23 - 3 - 5) / 100 = 0.15, tweened over startAnimTime seconds.
    scroller.scroller.DOVerticalNormalizedPos(Mathf.Clamp((currentLevel - 3 - bars.Count * 0.5f) / config.levels.Count, 0f, 1), startAnimTime);
  }

  public void OnInitialized(RectTransform item)
  {
    var bar = item.GetComponent<LevelBar>();
    bars.Add(bar);
    // Items are numbered in arrival order, so this is the item's slot in the list.
    var i = bars.IndexOf(bar);
    var clearedNum = 0;
    // levelStates stays null until Start runs, so items made before then show as Locked with zero
    // cleared.
    if (levelStates != null)
    {
      clearedNum = levelStates.GetClearedNum();
    }
    if (!isInversed)
    {
      if (levelStates != null && levelStates.levels.Count > i)
      {
        bar.Init(config.GetLevelConfig(i + 1), levelStates.levels[i], clearedNum);
      }
      else
      {
        bar.Init(config.GetLevelConfig(i + 1), LevelState.Locked, clearedNum);
      }
    }
    else
    {
      // Inversed slot i shows level Count - i: with 100 levels, slot 0 is level 100 and reads
      // levels[99].
      if (levelStates != null && levelStates.levels.Count > config.levels.Count - i - 1)
      {
        bar.Init(config.GetLevelConfig(config.levels.Count - i), levelStates.levels[config.levels.Count - i - 1], clearedNum);
      }
      else
      {
        bar.Init(config.GetLevelConfig(config.levels.Count - i), LevelState.Locked, clearedNum);
      }
    }
  }

  public void OnInsertTop(RectTransform top)
  {
    var bar = bars[scroller.GetIndex(top)];
    InitBar(bar, true);
  }

  /// <summary>
  /// A recycled bar wraps around the whole pool, so its level moves by bars.Count, and the
  /// direction flips with isInversed. For example, when inversed with 10 bars, a bar on level 50
  /// moved to the top shows level 60.
  /// </summary>
  void InitBar(LevelBar bar, bool isToTop)
  {
    var barIndex = bar.levelConfig.index - bars.Count;
    if (!isToTop)
    {
      if (!isInversed)
      {
        barIndex = bar.levelConfig.index + bars.Count;
      }
      else
      {
        barIndex = bar.levelConfig.index - bars.Count;
      }
    }
    else
    {
      if (!isInversed)
      {
        barIndex = bar.levelConfig.index - bars.Count;
      }
      else
      {
        barIndex = bar.levelConfig.index + bars.Count;
      }
    }
    var clearedNum = 0;
    if (levelStates != null)
    {
      clearedNum = levelStates.GetClearedNum();
    }
    // barIndex is one-based, and levels past the saved list show as Locked.
    if (levelStates != null && levelStates.levels.Count > barIndex - 1)
    {
      bar.Init(config.GetLevelConfig(barIndex), levelStates.levels[barIndex - 1], clearedNum);
    }
    else
    {
      bar.Init(config.GetLevelConfig(barIndex), LevelState.Locked, clearedNum);
    }
  }

  public void OnInsertBottom(RectTransform bottom)
  {
    var bar = bars[scroller.GetIndex(bottom)];
    InitBar(bar, false);
  }

  public void OnLevelBtn(LevelBar bar)
  {
    if (scroller.scroller.velocity.y == 0)
    {
      if (bar.levelState == LevelState.Locked)
      {
        var needClearedBossesNum = bar.levelConfig.unlockCondBosses;
        if (bar.levelConfig.index == currentLevel - 2)
        {
          if (levelStates.GetClearedNum() >= needClearedBossesNum)
          {
            Debug.Log("Enter " + bar.levelConfig.index + " " + currentLevel + " " + levelStates.GetClearedNum() + " " + needClearedBossesNum);
            LoadLevel(bar.levelConfig.index);
          }
          else
          {
            Debug.LogWarning(levelStates.GetClearedNum() + " " + needClearedBossesNum);
          }
        }
        else
        {
          Debug.LogWarning(bar.levelConfig.index + " currentLevel:" + currentLevel);
        }
      }
      else if (bar.levelState >= LevelState.Cleared)
      {
        if (coin >= bar.levelConfig.replayPrice)
        {
          AttributeManager.inst.attributes.SpendCoin(bar.levelConfig.replayPrice, SpendReason.ReplayLevel);
          LoadLevel(bar.levelConfig.index);
        }
        else
        {
          Debug.LogWarning(coin + " price:" + bar.levelConfig.replayPrice);
        }
      }
      else
      {
        LoadLevel(bar.levelConfig.index);
      }
    }
    else
    {
      Debug.LogWarning(scroller.scroller.velocity);
    }
  }

  void LoadLevel(int level)
  {
    loader.LoadLevel(level);
  }
}
