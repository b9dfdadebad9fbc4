/*
 * Waits two seconds after the scene starts, then loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroScene : MonoBehaviour
{
    void Start()
    {
        StartCoroutine("LoadScene");
    }

    System.Collections.IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene(1);
    }
}
