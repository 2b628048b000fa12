/*
 * Picks the daily sign-in reward: days 0 to 6 come from firstWeek and later days cycle through
 * otherWeek, so day 9 gives otherWeek[2].
 */
using UnityEngine;

public partial class DailySignConfig
{
    public DailyReward[] firstWeek;
    public DailyReward[] otherWeek;

    public DailyReward GetReward(int day)
    {
        if (day >= 7)
        {
            return otherWeek[day % 7];
        }
        else
        {
            return firstWeek[day];
        }
    }
}
