/*
 * Loads a named scene through the shared scene loader after a 0.3 s delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using fentaNor;
using Data;

public class NewSceneChange : MonoBehaviour
{
    public void BackToHome(string name)
    {
        // The delay runs as a coroutine on this object, so deactivating or destroying the object
        // within 0.3 s cancels the load.
        StartCoroutine(LoadScene(name));
    }

    public IEnumerator LoadScene(string name)
    {
        yield return new WaitForSeconds(0.3f);
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene(name);
    }

    public void DestroyStroll()
    {
        if (SceneManager.GetActiveScene().name == "Stroll")
        {
        }
    }
}
