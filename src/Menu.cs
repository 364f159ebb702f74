/*
 * Restores saved progress into the shared LevelSystem object when the menu awakens, and routes
 * level selections to scenes. A player who has already passed a level group is sent through that
 * group's intermediate scene first. Awake copies level, exercise and innerDict from
 * SaveLoadSystem.Load, LoadScene reads that level to pick a scene, and approveReset writes
 * starting values back and saves them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// This is read once at field initialization, so every read and write below goes to the object
    /// LevelSystem.Instance held when this component was created.
    /// </summary>
    private LevelSystem levelSystem = LevelSystem.Instance;
    public PopupWindow popupWindow;

    public void Awake()
    {
        
        if (Input.multiTouchEnabled)
            Input.multiTouchEnabled = false;

        GameData data = SaveLoadSystem.Load();

        // Load returns null when no save file exists, and the LevelSystem then keeps its current
        // values.
        if (data != null)
        {
            levelSystem.level = data.level;
            levelSystem.exercise = data.exercise;
            levelSystem.innerDict = data.innerDict;
        }
        
    }

    public void LoadScene(string sceneName)
    {
        switch (sceneName)
        {
            case "Level1":
            case "Level2":
            case "Level3":
                {
                    // Once progress is past level 3, Level1 to Level3 are reached through
                    // MidScene1. With level 5, LoadScene("Level2") from the menu loads MidScene1,
                    // and the same call made while MidScene1 is active loads Level2. At level 3 or
                    // lower the level loads directly.
                    if (levelSystem.level>3)
                    {
                        if (SceneManager.GetActiveScene().name == "MidScene1")
                        {
                            SceneManager.LoadScene(sceneName);
                        }
                        else SceneManager.LoadScene("MidScene1");
                    }
                    else SceneManager.LoadScene(sceneName);
                    break;
                }
            // Level4, Level5 and Level6 follow the same pattern with MidScene2, MidScene3 and
            // MidScene4 and thresholds 4, 5 and 6.
            case "Level4":
                {
                    if (levelSystem.level > 4)
                    {
                        if (SceneManager.GetActiveScene().name == "MidScene2")
                        {
                            SceneManager.LoadScene(sceneName);
                        }
                        else SceneManager.LoadScene("MidScene2");
                    }
                    else SceneManager.LoadScene(sceneName);
                    break;
                }
            case "Level5":
                {
                    if (levelSystem.level > 5)
                    {
                        if (SceneManager.GetActiveScene().name == "MidScene3")
                        {
                            SceneManager.LoadScene(sceneName);
                        }
                        else SceneManager.LoadScene("MidScene3");
                    }
                    else SceneManager.LoadScene(sceneName);
                    break;
                }
            case "Level6":
                {
                    if (levelSystem.level > 6)
                    {
                        if (SceneManager.GetActiveScene().name == "MidScene4")
                        {
                            SceneManager.LoadScene(sceneName);
                        }
                        else SceneManager.LoadScene("MidScene4");
                    }
                    else SceneManager.LoadScene(sceneName);
                    break;
                }
            default:
                SceneManager.LoadScene(sceneName);
                break;
        }
    }

    public void QuitGame()
    {
        Debug.Log("Quit");
        Application.Quit();
    }

    // popup window approved reset button
    public void approveReset()
    {
        // Progress goes back to level 1 and exercise 1, with keys 1 to 6 of innerDict each set to
        // 1. It is saved at once so the reset outlasts a restart.
        levelSystem.level = 1;
        levelSystem.exercise = 1;
        levelSystem.innerDict = new Dictionary<int, int> { { 1, 1 }, { 2, 1 }, { 3, 1 }, { 4, 1 }, { 5, 1 }, { 6, 1 } };
        levelSystem.SaveGame();
    }

}
