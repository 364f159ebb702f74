/*
 * A confirmation popup that starts hidden; setUp shows it with a message and locks every button in
 * buttons, and resetApproval unlocks them and hides the popup again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopupWindow : MonoBehaviour
{
    public GameObject popupGO;
    public GameObject[] buttons;
    public Text text;
    public bool approved;

    void Awake()
    {
        gameObject.SetActive(false);
        approved = false;
    }

    public void setUp(String str)
    {
        gameObject.SetActive(true);
        text.text = str;
        disableButtons();
    }

    public void disableButtons()
    {
        foreach (GameObject gmo in buttons)
        {
            // Only the Button component is disabled, so the button objects stay visible but ignore
            // clicks.
            gmo.GetComponent<Button>().enabled = false;
        }
    }

    public void enableButtons()
    {
        foreach (GameObject gmo in buttons)
        {
            gmo.GetComponent<Button>().enabled = true;
        }
    }

    public void resetApproval()
    {
        enableButtons();
        gameObject.SetActive(false);
    }
}
