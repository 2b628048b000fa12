/*
 * Holds a chapter's LevelConfig list, filled from a template by the Generate context-menu action,
 * and finds levels by 1-based number.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterConfig : MonoBehaviour
{
    public int maxLevel = 100;
    [ContextMenuItem("Generate", "Generate")]
    public LevelConfig level;
    public List<LevelConfig> levels;

    public LevelConfig GetLevelConfig(int level)
    {
        // Level 1 is levels[0].
        return levels[level-1];
    }

    public void Generate()
    {
        for (int i = 0; i < maxLevel; i++)
        {
            var tlevel = Instantiate(level, transform);
            tlevel.name = "Level" + (i + 1);
            tlevel.index = i + 1;
            // Every fifth level is a boss: 5, 10, 15 and so on.
            tlevel.type = (i+1) % 5 == 0 ? LevelType.Boss : LevelType.Normal;
            tlevel.gameObject.SetActive(true);

            // Appends, so running Generate again adds another maxLevel copies after the existing
            // ones.
            levels.Add(tlevel);
        }
    }
}
