/*
 * Draws one level button for the V2 selector, picking sprites by level type and state, and lets
 * the panel highlight it or toggle its unlock requirement.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectBtn : MonoBehaviour
{
  //0:挑战层  1:装备掉落挑战层  2:VIP挑战层
  public Image bg;
  public Sprite[] locked;
  public Sprite[] unlocked;
  public Sprite[] selecteded;
  public Text title;
  public Image clearMark;
  public GameObject unlockCond;

  [HideInInspector] public LevelConfig levelConfig;
  [HideInInspector] public LevelState levelState;

  public void Init(LevelConfig level, LevelState state)
  {
    levelConfig = level;
    levelState = state;
    title.text = level.index + "";
    title.gameObject.SetActive(state != LevelState.Locked);
    Debug.Log(state);
    // The type's numeric value indexes every sprite array, so each array needs an entry for every
    // level type.
    var rank = (int)level.type;
    bg.sprite = state == LevelState.Locked ? locked[rank] : unlocked[rank];
    if (level.unlockCondBosses > 0)
    {
      unlockCond.SetActive(state == LevelState.Locked);
    }
    else
    {
      unlockCond.SetActive(false);
    }
    clearMark.gameObject.SetActive(state == LevelState.Cleared);
  }


  /// <summary>
  /// Uses the levelConfig and levelState stored by Init, so Init must run first; unselecting
  /// restores the state sprite.
  /// </summary>
  public void SetCurrent(bool isCurrent)
  {
    if (isCurrent)
    {
      bg.sprite = selecteded[(int)levelConfig.type];
    }
    else
    {
      bg.sprite = levelState == LevelState.Locked ? locked[(int)levelConfig.type] : unlocked[(int)levelConfig.type];
    }
  }

  public void ToggleCond(bool isOpen)
  {
    unlockCond.SetActive(isOpen);
  }
}
