/*
 * Watches the hero's level each frame. On any change it plays Sfx, flashes its Image from
 * Colors[1] to Colors[0] and back, and refills the player's health to the new maximum.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelUp : MonoBehaviour
{
    private Image img;
    public Color[] Colors;
    public AudioClip Sfx;
    private int lastLevel;
    
    void Start()
    {
        img = GetComponent<Image>();
        img.color = Colors[1];
        // Starts from the loaded level, so entering the scene does not trigger a flash.
        lastLevel = Game.Current.myHero.Level;
    }

    void Update()
    {
        // Compares against the last seen level, so several levels gained in one AddExperience call
        // produce one flash.
        if(lastLevel != Game.Current.myHero.Level)
        {
            lastLevel = Game.Current.myHero.Level;
            GetComponent<AudioSource>().PlayOneShot(Sfx);
            StartCoroutine("FadeIn");
            FindObjectOfType<PlayerState>().Health = Game.Current.GetMaxHealth();
        }
    }
    
    IEnumerator FadeIn()
    {
        // Half-second fades with a quarter-second hold, shorter than ItemNotify's.
        float timeToWait = 0.5f;
        float timeElapsed = 0f;

        while (timeElapsed < timeToWait)
        {
            img.color = Color.Lerp(Colors[1], Colors[0], timeElapsed / timeToWait);
            timeElapsed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        yield return new WaitForSeconds(0.25f);
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        float timeToWait = 0.5f;
        float timeElapsed = 0f;

        while (timeElapsed < timeToWait)
        {
            img.color = Color.Lerp(Colors[0], Colors[1], timeElapsed / timeToWait);
            timeElapsed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
