/*
 * Tracks how many rectangles of one length the player has chosen, between 0 and a maximum set by
 * setupCounter. It keeps the plus button in step with the remaining stock read from
 * levelSystem.getControlDict() for that length. setupCounter must run before up or down, since
 * length is the key into that dictionary.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecCounter : MonoBehaviour
{
    private int MIN;
    private int MAX;
    private int current;
    /// <summary>
    /// A value of -1 marks a counter that is not yet set up, and Awake skips its button check until
    /// then.
    /// </summary>
    private int length = -1;
    public Editor1 editor1;
    public GameObject counterGO;
    public Button plusButton;
    private bool greaterMAXThanLength;
    private LevelSystem levelSystem = LevelSystem.Instance;

    
    public void Awake()
    {

        if (length!=-1)
        {
            if (levelSystem.getControlDict()[length] == 0)
            {
                plusButton.interactable = false;
            }
            else if (!greaterMAXThanLength)
            {//greater max blokuje tlacitko
                plusButton.interactable = true;
            }

        }

        counterGO = gameObject;
    }

    public void setupCounter(int len, int count)
    {
        length = len;
        if (levelSystem.getControlDict()[length] == 0)
        {
            plusButton.interactable = false;
        }
        
        MAX = count;
        MIN = 0;
        current = 0;
        // A maximum of 0 locks the counter for good: up and down both stop changing it and plus
        // stays off.
        if (MAX == 0)
        {
            greaterMAXThanLength = true;
            plusButton.interactable = false;
        }
        
    }

    public void up(int recLen)
    {
        // Example after setupCounter(3, 2): two accepted calls raise current to 2, and a third
        // changes nothing because current is no longer below MAX.
        if (!greaterMAXThanLength && editor1.addRecToTargetValidate(recLen) && current < MAX)
        {
            current++;
            gameObject.GetComponentInChildren<Text>().text = current.ToString();
            if (levelSystem.getControlDict()[length] == 0)
            {
                plusButton.interactable = false;
            }

        }
    }

    public void down(int recLen)
    {
        if (!greaterMAXThanLength && current > MIN)
        {
            current--;
            gameObject.GetComponentInChildren<Text>().text = current.ToString();
            // Plus is re-enabled only while stock for this length remains.
            if (levelSystem.getControlDict()[length] != 0)
            {
                plusButton.interactable = true;
            }

        }
    }

    public int getCurrent()
    {
        return current;
    }

    public int getLength()
    {
        return length;
    }

    public void resetToZero()
    {
        current = 0;
        gameObject.GetComponentInChildren<Text>().text = current.ToString();
        // Reset gives the used rods back to the stock, so plus works again.
        plusButton.interactable = !greaterMAXThanLength;
    }
}
