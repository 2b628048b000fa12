/*
 * Table of secretary entries and their unlock rules, looked up by array position or by the level
 * that unlocks them.
 */
using UnityEngine;

public class SecretaryConfig : MonoBehaviour
{
    [ContextMenuItem("FillIndex", "FillIndex")]
    public Secretary[] secretaries;
    /// <summary>
    /// Context-menu helper that numbers entries from 0, sets each to WatchAd and sets num to twice
    /// the index: the third entry gets index 2 and num 4.
    /// </summary>
    private void FillIndex()
    {
        int num = 0;
        foreach (Secretary secretary in secretaries)
        {
            secretary.index = num;
            secretary.unlockCond = UnlockCond.WatchAd;
            secretary.num = num * 2;
            num++;
        }
    }

    public Secretary GetConfig(int index)
    {
        return secretaries[index];
    }

    /// <summary>
    /// Returns the first PassLevel entry whose num equals level, or null when none matches.
    /// </summary>
    public Secretary GetPassLevelConfig(int level)
    {
        foreach (Secretary secretary in secretaries)
        {
            if (secretary.unlockCond == UnlockCond.PassLevel && secretary.num == level)
            {
                return secretary;
            }
        }
        return null;
    }
}

[System.Serializable]
public class Secretary
{
    public int index;
    public UnlockCond unlockCond;
    public int num;
}
