/*
 * On start, a coroutine waits 1.2 seconds and hides gameAdvice, then starts a second coroutine
 * that waits one more second, hides gameIdea and loads the scene at build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public GameObject gameAdvice;
    public GameObject gameIdea;
    void Start()
    {
        StartCoroutine(ShowGameAdvice());
    }

    IEnumerator ShowGameAdvice()
    {
        yield return new WaitForSeconds(1.2f);
        gameAdvice.SetActive(false);
        StopCoroutine(ShowGameAdvice());
        StartCoroutine(ShowGameIdea());
    }
    IEnumerator ShowGameIdea()
    {
        yield return new WaitForSeconds(1f);
        gameIdea.SetActive(false);
        SceneManager.LoadScene(1);
        
        StopCoroutine(ShowGameIdea());
    }

}
