/*
 * Starts loading a scene additively in the background when the component wakes, and spawns one
 * copy of each prefab in the array. A coroutine can wait on that load and then let the scene
 * activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ASyncLoader : MonoBehaviour
{

    public GameObject[] objectToLoad;
    public string sceneToLoad;

    private AsyncOperation loader;

    // Use this for initialization
    void Awake()
    {
        loader = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Additive);
        for (int i = 0; i < objectToLoad.Length; i++)
        {
            Instantiate(objectToLoad[i]);
        }
    }

    IEnumerator loadGame()
    {
        yield return loader;

        loader.allowSceneActivation = true;
    }

}
