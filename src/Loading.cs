/*
 * Intermediate loading screen: after 1.5 s it starts an animated "Loading" label, then,
 * timeToLoadScene seconds later, asynchronously loads the scene whose name is stored under
 * "SceneName" in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public float timeToLoadScene = 3f;
    public Text loadingText;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(LoadingTextAnim());

        yield return new WaitForSeconds(timeToLoadScene);
        SceneManager.LoadSceneAsync(PlayerPrefs.GetString("SceneName"));
    }
    IEnumerator LoadingTextAnim()
    {
        // Each cycle writes "Loading", adds one dot every 0.5 s up to five dots, clears the label
        // and restarts itself, so the animation loops while this object exists.
        loadingText.text = loadingText.text = "Loading";
        for (int i = 0; i < 5; i++)
        {
            loadingText.text += ".";
            yield return new WaitForSeconds(0.5f);
        }
        loadingText.text = "";
        StartCoroutine(LoadingTextAnim());
    }
}
