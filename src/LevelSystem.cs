/*
 * Holds the player's progress as one shared instance: the current level and exercise, per-level
 * replay counters in innerDict, and the stock table that setupDict builds for the sixth level.
 * Scenes change it through exerciseUp and direct writes to innerDict, then persist it with
 * SaveGame. LoadGame replaces the fields with what SaveLoadSystem returns.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class LevelSystem {

    private const int MAX_L = 6;

    public int level;
    public int exercise;

    /// <summary>
    /// Replay counter per level number, 1 to 6.
    /// </summary>
    public Dictionary<int, int> innerDict;
    private Dictionary<int, int> controlDict;

    private static readonly LevelSystem instance = new LevelSystem();

    private LevelSystem() {
        // While the static field is being initialised it is still null, so this branch runs for
        // the single instance and sets the start state: level 1, exercise 1 and every replay
        // counter at 1.
        if (instance == null) {
            level = 1;
            exercise = 1;

            innerDict = new Dictionary<int, int> {
                    {1,1 },
                    {2,1 },
                    {3,1 },
                    {4,1 },
                    {5,1 },
                    {6,1 }
            };
        }
    }

    /// <summary>
    /// Method which sets up a dictionary for LevelSix. Key -> initial integer, value -> count
    /// </summary>
    public Dictionary<int, int> setupDict() {
        // A new dictionary is built on each call and kept for getControlDict; it holds 42 pieces
        // in total.
        controlDict = new Dictionary<int, int>();
        for (int i = 1; i < 11; ++i) {
            switch (i) {
                case 1: controlDict.Add(i, 10); break;
                case 2: controlDict.Add(i, 6); break;
                case 3: controlDict.Add(i, 6); break;
                case 4: controlDict.Add(i, 5); break;
                case 5: controlDict.Add(i, 4); break;
                case 6: controlDict.Add(i, 4); break;
                case 7: controlDict.Add(i, 3); break;
                case 8: controlDict.Add(i, 2); break;
                case 9: controlDict.Add(i, 1); break;
                case 10: controlDict.Add(i, 1); break;
            }
        }

        return controlDict;
    }

    public static LevelSystem Instance {
        get {
            return instance;
        }
    }

    public bool exerciseUp(int MAX_E) {
        // exerciseUp(5) with exercise 5 on level 1 sets level 2 and exercise 1 and returns true;
        // below the maximum it only increments and returns false.
        if (instance.exercise == MAX_E) {
            // At the maximum with level above MAX_L, nothing changes and false is returned.
            if (instance.level <= MAX_L) {
                instance.exercise = 1;
                instance.level++;

                return true; // close current scene
            }
        }
        else {
            instance.exercise++;
        }

        return false;
    }

    public void SaveGame() {
        SaveLoadSystem.Save(this);
    }

    public void LoadGame() {
        var data = SaveLoadSystem.Load();
        level = data.level;
        exercise = data.exercise;
        innerDict = data.innerDict;

        Debug.Log(this);
    }

    public override string ToString() {
        string str = "";
        foreach (KeyValuePair<int, int> kvp in innerDict) {
            str += "[" + kvp.Key + "] = " + kvp.Value + "; ";
        }

        // Drops the trailing space, giving for example "[1] = 1; ... [6] = 1;".
        str = str.Remove(str.Length - 1);
        return "\nLevel: " + instance.level + " Exercise: " +
            instance.exercise + " --- " + str;
    }

    public Dictionary<int, int> getControlDict() {
        // Null until setupDict has been called once.
        return controlDict;
    }

}
