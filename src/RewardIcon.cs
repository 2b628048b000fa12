/*
 * Shows one day's sign-in reward: a girl portrait for Girl rewards, otherwise a coin or star icon
 * with its amount, plus a done mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardIcon : MonoBehaviour
{
  public Image frame;
  public Sprite selected;
  public Sprite unselected;
  public GameObject valPanel;
  public Image icon;
  public Sprite coin;
  public Sprite star;
  public Text num;
  public Image head;
  public Image completeMark;

  public void Init(DailyReward config, bool isSigned, Sprite girl)
  {
    // Init resets the frame, so the caller reapplies the selection afterward.
    frame.sprite = unselected;
    if (config.type == DailyRewardType.Girl)
    {
      valPanel.gameObject.SetActive(false);
      head.gameObject.SetActive(true);
      head.sprite = girl;
    }
    else
    {
      valPanel.gameObject.SetActive(true);
      head.gameObject.SetActive(false);
      // Any type that is neither Coin nor Girl gets the star sprite.
      icon.sprite = config.type == DailyRewardType.Coin ? coin : star;
      num.text = config.num + "";
    }
    completeMark.gameObject.SetActive(isSigned);
  }

  public void OnSelected()
  {
    frame.sprite = selected;
  }

  public void OnUnselected()
  {
    frame.sprite = unselected;
  }
}
