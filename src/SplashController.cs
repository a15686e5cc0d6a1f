/*
 * Waits three seconds after the splash scene starts, then loads the scene named MainMenu, using a
 * coroutine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SplashController : MonoBehaviour
{
	void Start ()
	{
        StartCoroutine(GoToMainMenu(3.0f));
	}

    IEnumerator GoToMainMenu(float time)
    {
        // WaitForSeconds uses scaled time, so a Time.timeScale of zero stalls this wait.
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene("MainMenu");
    }
}
