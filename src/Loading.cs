/*
 * Loads scenes behind a loading screen. LoadLevel, reached through the lazily found Instance,
 * activates the Back overlay and starts a coroutine that loads the scene asynchronously and
 * mirrors its progress on the Progress slider.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public GameObject Back;

    static Loading instance = null;

    public static Loading Instance
    {
        get
        {
            // Reuses a Loading from the scene if one exists, otherwise creates an empty object to
            // host one.
            if (instance == null)
            {
                instance = FindObjectOfType<Loading>();
            }
            if (instance == null)
            {
                instance = (new GameObject()).AddComponent<Loading>();
            }
            return instance;
        }
    }

    public static void LoadLevel(string LevelName)
    {
        Instance.Back.SetActive(true);
        Instance.StartCoroutine(Instance.cr_LoadLevel(LevelName));
    }

    public Slider Progress;

    IEnumerator cr_LoadLevel(string LevelName)
    {
        // Waiting for the end of the frame lets the overlay be drawn before loading starts.
        yield return new WaitForEndOfFrame();
        AsyncOperation ao = SceneManager.LoadSceneAsync(LevelName);
        while (!ao.isDone)
        {
            // AsyncOperation.progress ranges from 0 to 1.
            Progress.value = ao.progress;
            yield return null;
        }
        yield return null;
        ao.allowSceneActivation = true;
    }
}
