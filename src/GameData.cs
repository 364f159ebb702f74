/*
 * Serializable snapshot of a LevelSystem's level, exercise and innerDict, taken when the
 * constructor runs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    public int level;
    public int exercise;
    public Dictionary<int, int> innerDict;

    public GameData(LevelSystem levelSystem)
    {
        level = levelSystem.level;
        exercise = levelSystem.exercise;
        innerDict = levelSystem.innerDict;
    }
}
