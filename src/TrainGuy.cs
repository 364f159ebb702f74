/*
 * Plays a narrated animation and swaps it with an info button. playStop starts or stops the audio
 * and the animation together. Update hides the animation and shows the button on every frame the
 * audio is not playing, including when the audio ends on its own.
 */
using UnityEngine;

public class TrainGuy : MonoBehaviour
{
    public AudioSource audioSource;
    public Animator anim;
    public GameObject parent;
    public GameObject infoButton;

    //vypnuti vykreslovani po dokonceni animace
    private void Update()
    {
        if (!audioSource.isPlaying)
        {
            anim.speed = 0;
            parent.SetActive(false);
            infoButton.SetActive(true);
        }
    }


    //play stop animace z zobrazeni v editoru
    public void playStop()
    {
        if (audioSource.isPlaying)
        {
            anim.speed = 0;
            audioSource.Stop();
            parent.SetActive(false);
            infoButton.SetActive(true);
            return;
        }
        parent.SetActive(true);
        infoButton.SetActive(false);
        anim.speed = 1;
        audioSource.Play();
    }
}
