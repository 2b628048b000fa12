/*
 * Runs a seven-day sign-in cycle: Init, rerun on each enable and after each sign-in, reads the
 * saved day count and last sign-in date, marks past days done and selects today's reward. Signing
 * in grants that reward and saves the new date and count, then Init refreshes the icons and
 * buttons; the ad button takes the same path after an ad.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SignPanel : MonoBehaviour
{
  public RewardIcon[] icons;
  public DailySignConfig config;
  public IconManager heads;
  public Button signBtn;
  public Button adBtn;

  public DateTime lastSignedDate;
  DailyReward[] weekRewards;
  int signedDaysCount;
  RewardIcon currentIcon;
  DailyReward currentReward;

  public GirlHeadVfx girlVfx;
  public Transform girlTargetPos;
  public List<int> UnlockedGirlList;

  public void OnEnable()
  {
    Init();
  }

  void Init()
  {
    signedDaysCount = ES3.Load<int>("signedDaysCount", 0);
    if (ES3.KeyExists("LastSignedDate"))
    {

      lastSignedDate = ES3.Load<DateTime>("LastSignedDate");
    }
    else
    {
      lastSignedDate = new DateTime();
      // A missing date is saved as the default DateTime so that CanSign's later load finds a key.
      ES3.Save<DateTime>("LastSignedDate", lastSignedDate);
    }
    // True during the first seven sign-ins; afterwards the seventh slot becomes a Girl reward.
    weekRewards = config.GetWeekRewards(signedDaysCount < 7);
    for (int i = 0; i < icons.Length; i++)
    {
      // The day slot is the count mod 7: with 9 sign-ins, icons 0 and 1 are done and icon 2 is
      // today's.
      var complete = signedDaysCount % 7 > i;
      icons[i].Init(weekRewards[i], complete, heads.GetHead(weekRewards[i].num));
      if (signedDaysCount % 7 == i)
      {
        icons[i].OnSelected();
        currentIcon = icons[i];
        currentReward = weekRewards[i];
      }
      else
      {
        icons[i].OnUnselected();
      }
    }
    if (CanSign())
    {
      signBtn.gameObject.SetActive(true);
      adBtn.gameObject.SetActive(false);
    }
    else
    {
      signBtn.gameObject.SetActive(false);
      adBtn.gameObject.SetActive(true);
    }
  }

  public void OnSignBtn()
  {
    if (currentReward.type == DailyRewardType.Coin)
    {
      AttributeManager.inst.AddCoin(currentReward.num, RewardReason.DailySign, currentIcon.icon.transform as RectTransform);
    }
    else if (currentReward.type == DailyRewardType.Star)
    {
      AttributeManager.inst.AddStar(currentReward.num, RewardReason.DailySign, currentIcon.icon.transform as RectTransform);
    }
    else
    {
      // Loads the saved list, falling back to the current field, then appends this girl number and
      // saves the list back.
      UnlockedGirlList = ES3.Load("UnlockedGirlList", UnlockedGirlList);
      UnlockedGirlList.Add(currentReward.num);
      ES3.Save("UnlockedGirlList", UnlockedGirlList);
      girlVfx.transform.position = currentIcon.icon.transform.position;
      girlVfx.gameObject.SetActive(true);
      girlVfx.head.sprite = currentIcon.head.sprite;
      girlVfx.transform.localScale = Vector3.zero;
      girlVfx.Play();
      Vector3 targetPos = transform.position;
      if (girlTargetPos != null)
      {
        targetPos = girlTargetPos.position;
      }
      // Pops in over 0.2 s, flies to the target in 1 s and shrinks out, then stops and hides the
      // effect.
      girlVfx.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
      {
        girlVfx.transform.DOMove(targetPos, 1).OnComplete(() =>
        {
          girlVfx.transform.DOScale(0, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
          {
            girlVfx.Stop();
            girlVfx.gameObject.SetActive(false);
          });
        });
      });
    }
    // Saves first so that Init sees the new count and date.
    OnSign();
    Init();
  }

  public void OnAdBtn()
  {
    AdsManager.inst.PlayAds(AdsPos.DailySign,
    () =>
    {
      OnSignBtn();
    });
  }

  public void OnCloseBtn()
  {
    gameObject.SetActive(false);
  }

  public bool CanSign()
  {
    if (signedDaysCount == 0)
    {
      return true;
    }
    // Compares local calendar days, not 24-hour spans, so a sign-in at 23:59 allows another at
    // 00:01.
    var date = DateTime.Now;
    lastSignedDate = ES3.Load<DateTime>("LastSignedDate");
    if (lastSignedDate.Day == date.Day && lastSignedDate.Month == date.Month && lastSignedDate.Year == date.Year)
    {
      return false;
    }
    return true;
  }

  void OnSign()
  {
    lastSignedDate = DateTime.Now;
    ES3.Save<DateTime>("LastSignedDate", lastSignedDate);

    signedDaysCount += 1;
    ES3.Save<int>("signedDaysCount", signedDaysCount);
  }

}
