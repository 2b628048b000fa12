/*
 * Builds a tower of 3D floor buttons, one per chapter level, from saved progress, and turns floor
 * clicks into level loads or paid replays. Start reads the current level, the coins and the saved
 * level states, and LevelStates supplies the per-level state and the cleared count used by the
 * click rule.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevel : MonoBehaviour
{
  public LevelBtn level;
  public Transform basePos;
  public ScrollRect scrollRect;
  public ChapterConfig config;
  public LoadScenes loader;
  LevelStates levelStates;
  int currentLevel;
  int coin;

  bool isLoading;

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
      // On first run only level 1 is unlocked, and this seed is saved so later loads find it.
      levelStates = new LevelStates();
      levelStates.levels = new List<LevelState>();
      levelStates.levels.Add(LevelState.Unlocked);
      ES3.Save<string>("LevelStates", JsonUtility.ToJson(levelStates));
    }
    for (var i = 0; i < config.levels.Count; i++)
    {
      var levelFloor = Instantiate(level, basePos);
      levelFloor.gameObject.SetActive(true);
      levelFloor.transform.position = basePos.position + Vector3.up * i * 0.2f;
      // Saved states cover only reached levels, so floors beyond the list show as Locked. Level
      // numbers are one-based, hence i + 1.
      if (levelStates != null && levelStates.levels.Count > i)
      {
        levelFloor.Init(config.GetLevelConfig(i + 1), levelStates.levels[i]);
      }
      else
      {
        levelFloor.Init(config.GetLevelConfig(i + 1), LevelState.Locked);
      }
    }
  }

  public void OnLevelBtn(LevelBtn btn)
  {
    // Clicks are ignored while the list is still scrolling.
    if (scrollRect.velocity.y == 0)
    {
      if (btn.levelState == LevelState.Locked)
      {
        // A locked floor opens only as the furthest level, once enough bosses are cleared.
        if (btn.levelConfig.index == currentLevel - 2 && levelStates.GetClearedNum() >= btn.levelConfig.unlockCondBosses)
        {
          LoadLevel(btn.levelConfig.index);
        }
      }
      else if (btn.levelState >= LevelState.Cleared)
      {
        // Compared against the coin total read in Start.
        if (coin >= btn.levelConfig.replayPrice)
        {
          AttributeManager.inst.attributes.SpendCoin(btn.levelConfig.replayPrice, SpendReason.ReplayLevel);
          LoadLevel(btn.levelConfig.index);
        }
        else
        {
          Debug.LogWarning(coin + " price:" + btn.levelConfig.replayPrice);
        }
      }
      else
      {
        LoadLevel(btn.levelConfig.index);
      }
    }
    else
    {
      Debug.LogWarning(scrollRect.velocity);
    }
  }

  void LoadLevel(int level)
  {
    // Blocks a second load from repeated clicks.
    if (!isLoading)
    {
      isLoading = true;
      loader.LoadLevel(level);
    }
  }
}

[System.Serializable]
public class LevelStates
{
  public List<LevelState> levels = new List<LevelState>();

  public int GetClearedNum()
  {
    int num = 0;
    levels.ForEach((state) =>
    {
      // Counts only states that are exactly Cleared, not higher states.
      if (state == LevelState.Cleared)
      {
        num++;
      }
    });
    return num;
  }

  public LevelState GetLevelState(int index)
  {
    // One-based: with 3 saved states, index 3 reads levels[2] and index 4 returns Locked.
    if (levels.Count > index - 1)
    {
      return levels[index - 1];
    }
    return LevelState.Locked;
  }
}
