/*
 * Asset holding the daily sign-in rewards; after the first week, GetWeekRewards rewrites the
 * seventh slot to a Girl reward using the saved GirlNum.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/DailySignerConfig")]
public partial class DailySignConfig : ScriptableObject
{
  public DailyReward[] weekRewards;

  public DailyReward[] GetWeekRewards(bool isFirst)
  {
    if (!isFirst)
    {
      weekRewards[6].type = DailyRewardType.Girl;
      weekRewards[6].num = ES3.Load<int>("GirlNum", 1);
    }
    return weekRewards;
  }
}

[System.Serializable]
public class DailyReward
{
  [Header("奖励物")]
  public DailyRewardType type;
  [Header("奖励物数目或秘书类型")]
  public int num;

}
