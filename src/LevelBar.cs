/*
 * Fills one level row in a scrolling list from a level's config, its saved state and the player's
 * cleared-boss count, switching sprites and panels for the locked, playable and cleared cases.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour
{
  public Image bg;
  public Sprite[] locked;
  public Sprite[] unlocked;
  public Text title;
  public Text price;
  public Text enter;
  public Image clearMark;
  public Sprite cleared;
  public Sprite uncleared;

  public GameObject unlockedPanel;
  public GameObject lockedPanel;
  public Text unlockTip;
  public GameObject unlockCond;
  public Text unlockCondNum;
  public Text clearedNum;

  [HideInInspector] public LevelConfig levelConfig;
  [HideInInspector] public LevelState levelState;

  public void Init(LevelConfig level, LevelState state, int clearedCount)
  {
    levelConfig = level;
    levelState = state;
    title.text = "Level-" + level.index;
    price.text = level.replayPrice + "";
    // State order matters: the price shows for Cleared and higher, and the enter label only for
    // states strictly between Locked and Cleared.
    price.gameObject.SetActive(state >= LevelState.Cleared);
    enter.gameObject.SetActive(state < LevelState.Cleared && state > LevelState.Locked);
    // Every 20 levels picks the next sprite, capped at slot 5: level 45 gives 2, and level 130
    // gives 6, clamped to 5; non-challenge levels always use slot 5.
    var rank = Mathf.Clamp(level.index / 20, 0, 5);
    if (level.type == LevelType.Challenge)
    {
      bg.sprite = state == LevelState.Locked ? locked[rank] : unlocked[rank];
    }
    else
    {
      bg.sprite = state == LevelState.Locked ? locked[5] : unlocked[5];
    }
    unlockedPanel.SetActive(state > LevelState.Locked);
    lockedPanel.SetActive(state == LevelState.Locked);
    if (level.unlockCondBosses > 0)
    {
      unlockTip.gameObject.SetActive(false);
      unlockCond.SetActive(true);
      unlockCondNum.text = level.unlockCondBosses + "";
      clearedNum.text = clearedCount + "";
    }
    else
    {
      unlockTip.gameObject.SetActive(true);
      unlockCond.SetActive(false);
    }
    clearMark.sprite = state == LevelState.Cleared ? cleared : uncleared;
  }
}
