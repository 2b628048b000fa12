/*
 * Lists every chapter level as a button in a ScrollRect and answers clicks with a lock tip, a
 * replay tip or a direct load. Start reads progress and the cleared-boss count before creating
 * buttons, since CreateBtn uses both. selectedLevel is set by each click and read by the tip
 * panels and OnReplayBtn, so those only work after a click.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelPanelV2 : MonoBehaviour
{
  public ScrollRect scroller;
  public ChapterConfig config;
  public LoadScenes loader;
  LevelStates levelStates;
  int currentLevel;
  int coin;
  List<LevelSelectBtn> btns = new List<LevelSelectBtn>();
  float startAnimTime = 1;
  public LevelSelectBtn levelbtn;

  public GameObject unlockPanel;
  public Text unlockTip;
  public GameObject unlockCond;
  public Text unlockCondNum;
  public Text clearedNum;
  public GameObject replayPanel;
  public Text replayPrice;
  public Button replayBtn;

  LevelConfig selectedLevel;
  int clearedBossesNum;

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
    // The cleared count is taken once here; the buttons and tips use this snapshot.
    if (levelStates != null)
    {
      clearedBossesNum = levelStates.GetClearedNum();
    }
    for (var i = 0; i < config.levels.Count; i++)
    {
      CreateBtn();
    }

    // The view scrolls from the top, so the value is flipped with 1 - x; for example, level 23
    // with 100 buttons gives 1 - 0.2 = 0.8.
    scroller.DOVerticalNormalizedPos(1 - Mathf.Clamp((currentLevel - 3f) / config.levels.Count, 0f, 1), startAnimTime);
  }

  public void CreateBtn()
  {
    // Clones the template button under the template's parent; the clone's position in btns decides
    // its level, one-based.
    var levelFloor = Instantiate(levelbtn, levelbtn.transform.parent);
    levelFloor.gameObject.SetActive(true);
    btns.Add(levelFloor);
    var i = btns.IndexOf(levelFloor);
    if (levelStates != null && levelStates.levels.Count > i)
    {
      levelFloor.Init(config.GetLevelConfig(i + 1), levelStates.levels[i]);
    }
    else
    {
      levelFloor.Init(config.GetLevelConfig(i + 1), LevelState.Locked);
    }
    // Overrides Init's requirement marker regardless of state: met requirements hide it, and unmet
    // nonzero ones show it even on unlocked levels.
    if (clearedBossesNum >= levelFloor.levelConfig.unlockCondBosses)
    {
      levelFloor.ToggleCond(false);
    }
    else
    {
      if (levelFloor.levelConfig.unlockCondBosses > 0)
      {
        levelFloor.ToggleCond(true);
      }
    }
    // The button for level currentLevel - 2 is highlighted; for example, a saved LevelNum of 5
    // marks index 2, which is level 3.
    if (i == currentLevel - 3)
    {
      levelFloor.SetCurrent(true);
    }
    else
    {
      levelFloor.SetCurrent(false);
    }
  }

  public void OnLevelBtn(LevelSelectBtn btn)
  {
    if (scroller.velocity.y == 0)
    {
      // Stored before branching because the tip panels and OnReplayBtn read it.
      selectedLevel = btn.levelConfig;
      if (btn.levelState == LevelState.Locked)
      {
        var needClearedBossesNum = btn.levelConfig.unlockCondBosses;
        // Locked levels never load from here; they only show a tip, with the boss numbers when the
        // requirement is unmet.
        if (clearedBossesNum >= needClearedBossesNum)
        {
          OpenLockTip(false);
        }
        else
        {
          OpenLockTip(true);
        }
      }
      else if (btn.levelState >= LevelState.Cleared)
      {
        OpenReplayTip(btn.levelConfig.replayPrice);
      }
      else
      {
        LoadLevel(btn.levelConfig.index);
      }
    }
    else
    {
      Debug.LogWarning(scroller.velocity);
    }
  }

  void LoadLevel(int level)
  {
    loader.LoadLevel(level);
  }

  void OpenLockTip(bool isNeedClearedBosses)
  {
    unlockPanel.SetActive(true);
    if (isNeedClearedBosses)
    {
      unlockTip.gameObject.SetActive(false);
      unlockCond.gameObject.SetActive(true);
      unlockCondNum.text = selectedLevel.unlockCondBosses + "";
      clearedNum.text = clearedBossesNum + "";
    }
    else
    {
      unlockTip.gameObject.SetActive(true);
      unlockCond.gameObject.SetActive(false);
    }
  }

  void OpenReplayTip(int price)
  {
    replayPanel.SetActive(true);
    replayPrice.text = price + "";
    // The coin value is the Start snapshot; too few coins turn the price red and disable the
    // replay button.
    if (coin >= selectedLevel.replayPrice)
    {
      replayPrice.color = Color.white;
      replayBtn.interactable = true;
    }
    else
    {
      replayPrice.color = Color.red;
      replayBtn.interactable = false;
    }
  }

  public void OnCloseLockTipBtn()
  {
    unlockPanel.SetActive(false);
  }

  public void OnCloseReplayTipBtn()
  {
    replayPanel.SetActive(false);
  }

  public void OnReplayBtn()
  {
    // Affordability is enforced only by the interactable state of replayBtn set in OpenReplayTip.
    AttributeManager.inst.attributes.SpendCoin(selectedLevel.replayPrice, SpendReason.ReplayLevel);
    LoadLevel(selectedLevel.index);
  }
}
