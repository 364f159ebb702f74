using System;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class CameraShake : MonoBehaviour
{
    public GameObject sprite;
    // Shakes still running; only the first keeps the position to restore.
    private int shakes = 0;
    private Vector3 originalPosition;

    /// <summary>
    /// Coroutine that fades a full-screen sprite in over one second, out over one second, then
    /// loads the named scene; the scene only changes after both fades finish.
    /// </summary>
    public System.Collections.IEnumerator Correct(String sceneToLoad){
        Vector3 spriteLoc = new Vector3(0,0,0);
        GameObject tmpSprite = Instantiate(sprite, spriteLoc, Quaternion.identity);
        SpriteRenderer sR = tmpSprite.GetComponent<SpriteRenderer>();
        sR.sortingOrder = 10;

        //Creates a fadein and fadeout effect.
        Color startColor = sR.color;
        Color endColor = new Color(startColor.r, startColor.g, startColor.b, 0);
        float duration = 1f;
        
        float time = 0;
        while (time < duration){
            time += Time.deltaTime;
            // Lerp goes from transparent to the sprite's own colour, so the first loop is the
            // fade-in; time / duration passes 1 on the last frame and Lerp clamps it.
            sR.color = Color.Lerp (endColor, startColor, time / duration);
            yield return null;
        }
        time = 0;
        while (time < duration){
            time += Time.deltaTime;
            sR.color = Color.Lerp (startColor, endColor, time / duration);
            yield return null;
        }
        SceneManager.LoadScene(sceneToLoad);
    }

    /// <summary>
    /// Jitters the camera around the origin in x and y for the given seconds, keeping z, then
    /// restores the position it had before the first of any overlapping shakes.
    /// </summary>
    public System.Collections.IEnumerator Shake(float duration, float magnitude){
        if(shakes == 0){
            originalPosition = transform.localPosition;
        }
        shakes++;

        float elapsed = 0.0f;

        while(elapsed < duration){
            float x = UnityEngine.Random.Range(-1f, 1f) * magnitude;
            float y = UnityEngine.Random.Range(-1f, 1f) * magnitude;

            // The offset is not added to the original x and y, so a camera not at the origin jumps
            // to it while shaking.
            transform.localPosition = new Vector3(x, y, originalPosition.z);

            elapsed += Time.deltaTime;
            yield return null;
        }
         transform.localPosition = originalPosition;
         shakes--;
    }
}
