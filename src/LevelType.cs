/*
 * Three kinds of level; Normal, value 0, is the default.
 */
using UnityEngine;

public enum LevelType
{
    Normal,
    Boss,
    Challenge,
}
