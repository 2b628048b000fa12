/*
 * Five level states; Locked, value 0, is the default.
 */
using UnityEngine;

public enum LevelState
{
    Locked,
    Unlocked,
    Played,
    Passed,
    Cleared,
}
