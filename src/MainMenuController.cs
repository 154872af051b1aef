/*
 * Drives menu screens and scene loading. Buttons show and hide screen objects and set nextScreen.
 * Update then promotes nextScreen to currentScreen and remembers the screen it left in
 * previousScreen, so BackButton can go back one step. The how-to-play pages are an array walked by
 * pageIndex without moving currentScreen. Scene changes clear the shared pause flag and restore
 * the time scale before loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    [Header("Main Menu Screens")]
    public GameObject mainMenuScreen;
    public GameObject[] howToPlayScreen;
    public GameObject creditsScreen;

    [Header("Menu Variables")]
    public GameObject currentScreen;
    public GameObject previousScreen;
    public GameObject nextScreen;
    public GameObject particles;
    public AudioClip onClickSound;
    public AudioSource sfxSource;

    protected int pageIndex = 0;
    
    protected virtual void Awake() {
        sfxSource = GetComponent<AudioSource>();
        currentScreen = mainMenuScreen;
        nextScreen = mainMenuScreen;
    }
    
    protected virtual void Update() {
        // The promotion happens on the frame after a button sets nextScreen; until then
        // currentScreen still names the old screen.
        if (currentScreen != nextScreen) {
            previousScreen = currentScreen;
            currentScreen = nextScreen;
        }
        
        if (Input.GetKeyDown(KeyCode.Escape) && currentScreen != mainMenuScreen) {
            BackButton();
        }
    }
    
    public void ChangeSceneButton(string gameLevelName) {
        if (PauseMenuController.isPaused) {
            PauseMenuController.isPaused = false;
        }

        PlayAudioOnClick();
        // WaitForSeconds uses scaled time, so a load started from a paused game would never fire
        // if the scale stayed at 0.
        Time.timeScale = 1;
        
        StartCoroutine(ChangeScene(gameLevelName));
        
        // Only in the main menu scene is the object named "TransitionScreen 1" told to fade,
        // covering the three-second wait before the load.
        if (SceneManager.GetActiveScene().name == "MainMenu") {
        GameObject.Find("TransitionScreen 1").GetComponent<FadeToWhite>().enabled = true;
        mainMenuScreen.SetActive(false);
        }
    }
    
    public void ChangeSceneButtonNoDelay(string gameLevelName) {
        if (PauseMenuController.isPaused) {
            PauseMenuController.isPaused = false;
        }

        PlayAudioOnClick();
        Time.timeScale = 1;
        
        StartCoroutine(ChangeSceneNoDelay(gameLevelName));
        
        if (SceneManager.GetActiveScene().name == "MainMenu") {
            mainMenuScreen.SetActive(false);
        }

    }

    public IEnumerator ChangeScene(string gameLevelName)
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(gameLevelName);
    }
    
    public IEnumerator ChangeSceneNoDelay(string gameLevelName)
    {
        // A zero wait still defers the load to a later frame instead of loading inside the button
        // call.
        yield return new WaitForSeconds(0f);
        SceneManager.LoadScene(gameLevelName);
    }

    public void ExitAppButton() {
        PlayAudioOnClick();
        Application.Quit();
    }

    public void BackButton() {
        PlayAudioOnClick();
        // Example: from credits, nextScreen becomes the main menu and previousScreen becomes
        // credits. Update then sees that they differ and records credits as previous again.
        nextScreen = previousScreen;
        previousScreen = currentScreen;
        previousScreen.SetActive(false);
        nextScreen.SetActive(true);
        
        // The page buttons never move currentScreen off page 0. A later page is therefore still
        // showing here, so it is hidden separately before the index resets.
        if (pageIndex != 0) {
            howToPlayScreen[pageIndex].SetActive(false);
            pageIndex = 0;
        }
    }

    public void PlayAudioOnClick() {
        // While paused, the time scale is set to 1 around Play and then put back to 0.
        if (PauseMenuController.isPaused) {
            Time.timeScale = 1;
        sfxSource.clip = onClickSound;
        sfxSource.Play();
        Time.timeScale = 0;
        } else {
            sfxSource.clip = onClickSound;
            sfxSource.Play();
        }
    }

    public void HowToPlayButton() {
        PlayAudioOnClick();
        currentScreen.SetActive(false);
        howToPlayScreen[pageIndex].SetActive(true);
        nextScreen = howToPlayScreen[pageIndex];
    }

    public void HowToBackPageButton() {
        PlayAudioOnClick();
        howToPlayScreen[pageIndex].SetActive(false);
        pageIndex--;
        howToPlayScreen[pageIndex].SetActive(true);
    }
    public void HowToNextPageButton() {
        PlayAudioOnClick();
        howToPlayScreen[pageIndex].SetActive(false);
        pageIndex++;
        howToPlayScreen[pageIndex].SetActive(true);
    }

    public void CreditsButton() {
        PlayAudioOnClick();
        mainMenuScreen.SetActive(false);
        creditsScreen.SetActive(true);
        nextScreen = creditsScreen;
    }
}
