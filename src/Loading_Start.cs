/*
 * First screen: after two seconds it plays the intro animation. Play starts loading the "Splash"
 * scene asynchronously and swaps the animated object for a loading panel, whose label and fill
 * image Update then drives from the load progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading_Start : MonoBehaviour
{
    public Animation playAnim;
    public Image loadingImage;
    public GameObject loadingObj;
    public Text loadingText;

    AsyncOperation asyncOperation;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        playAnim.Play();
    }

    public void Play()
    {
        BGSound.Instance.BTEffect();
        asyncOperation = SceneManager.LoadSceneAsync("Splash");
        loadingObj.SetActive(true);
        playAnim.gameObject.SetActive(false);
    }

    void Update()
    {
        // asyncOperation is read only while loadingObj is active, and Play activates it just after
        // creating the operation. A progress of 0.45 shows "45%" with the image 45% filled.
        if (loadingObj.activeSelf)
        {
            loadingText.text = (asyncOperation.progress * 100).ToString("00") + "%";
            loadingImage.fillAmount = asyncOperation.progress;
        }
    }
}
