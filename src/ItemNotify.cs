/*
 * Flashes its Image to signal a new item. Activate plays Sfx, fades from Colors[1] to Colors[0]
 * over one second, holds half a second, then fades back over one second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ItemNotify : MonoBehaviour
{
    private Image img;
    public Color[] Colors;
    public AudioClip Sfx;

    void Start()
    {
        img = GetComponent<Image>();
        // Colors[1] is the resting colour the image returns to after each flash.
        img.color = Colors[1];
    }

    public void Activate()
    {
        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn()
    {
        GetComponent<AudioSource>().PlayOneShot(Sfx);

        float timeToWait = 1.0f;
        float timeElapsed = 0f;

        // Each frame sets the blend fraction to elapsed time over one second, so at 0.5 seconds
        // the colour is halfway.
        while (timeElapsed < timeToWait)
        {
            img.color = Color.Lerp(Colors[1], Colors[0], timeElapsed / timeToWait);
            timeElapsed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        float timeToWait = 1.0f;
        float timeElapsed = 0f;

        while (timeElapsed < timeToWait)
        {
            img.color = Color.Lerp(Colors[0], Colors[1], timeElapsed / timeToWait);
            timeElapsed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
