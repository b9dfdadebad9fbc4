/*
 * Keeps one music player alive across scene loads and fades its AudioSource in from silence over
 * about one second after it wakes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackgroundMusicManager : MonoBehaviour
{
    public bool firstInstance;

    private void Awake()
    {
        var objs = FindObjectsOfType<BackgroundMusicManager>();
        // A newly loaded copy still has firstInstance false, so if another manager already exists
        // it destroys itself.
        if (objs.Length > 1 && firstInstance == false)
        {
            Destroy(gameObject);
        }

        firstInstance = true;
        DontDestroyOnLoad(gameObject);
        StartCoroutine("Increase");
    }

    IEnumerator Increase()
    {
        float timeToWait = 1.0f;
        float timeElapsed = 0f;
        while (timeElapsed < timeToWait)
        {
            // Volume is forced to 0 and then lerped toward 0.7 by elapsed time, so it rises
            // linearly; at 0.5 s it is 0.35.
            GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume = 0f, 0.7f, timeElapsed / timeToWait);
            timeElapsed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
