/*
 * Loads the game scene asynchronously as soon as this component starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine("LoadMainMenu");
    }


    public IEnumerator LoadMainMenu()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(Game.S_GAME);
        // Yields once per frame until Unity reports the load done.
        while (!async.isDone)
        {
            yield return 0;
        }
    }
}
