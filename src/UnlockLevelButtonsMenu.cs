/*
 * Unlocks the menu's level buttons according to saved progress, once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockLevelButtonsMenu : MonoBehaviour
{
    private LevelSystem levelSystem = LevelSystem.Instance;
    public Button[] levelButtons;
    public GameObject[] locks;

    //zpristupneni tlacitek v zavislosti na rozpozici
    public void unlockLevelButtons()
    {
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Button i is unlocked when level is at least i + 1: at level 3, indices 0 to 2 open
            // and the rest show their lock. locks must be at least as long as levelButtons.
            if (levelSystem.level>=(i + 1))
            {
                locks[i].SetActive(false);
                levelButtons[i].GetComponent<Button>().interactable = true;
            }
            else
            {
                locks[i].SetActive(true);
                levelButtons[i].GetComponent<Button>().interactable = false;
            }
            
           
            
        }
    }

    void Start()
    {
        unlockLevelButtons();
        
    }
}
