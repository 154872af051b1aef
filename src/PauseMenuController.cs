/*
 * In-game version of the menu controller. It starts on the HUD screen, and Escape toggles pause
 * instead of going back. Pausing freezes time, disables player movement and shows the pause
 * screen. While paused, Escape returns from a how-to-play page to the pause screen, or resumes
 * play from the pause screen. isPaused is static, so the inherited scene and sound methods see it
 * too.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenuController : MainMenuController
{
    [Header("In-Game Screens")]
    public GameObject pauseScreen;
    public GameObject playerUIScreen;
    public GameObject gameOverScreen;
    
    [Header("Other Variables")]
    private MovementNAnimation movementScript;
    public static bool isPaused;
    
    protected override void Awake() {
        sfxSource = GetComponent<AudioSource>();
        // Unlike the base Awake, this finds the player by the object name "Player" and starts on
        // the HUD screen.
        movementScript = GameObject.Find("Player").GetComponent<MovementNAnimation>();
        currentScreen = playerUIScreen;
        nextScreen = playerUIScreen;
    }
    
    protected override void Update() {
        if (currentScreen != nextScreen) {
            previousScreen = currentScreen;
            currentScreen = nextScreen;
        }
        
        if (Input.GetKeyDown(KeyCode.Escape)) {
            TogglePauseButton();
        }
    }

    public void TogglePauseButton() {
        PlayAudioOnClick();
        if (!isPaused) {
            playerUIScreen.SetActive(false);
            isPaused = true;
            Time.timeScale = 0f;
            movementScript.enabled = false;
            pauseScreen.SetActive(true);
            nextScreen = pauseScreen;
            return;
        }

        // currentScreen stays on page 0 while the pages change, so this check matches page 0, and
        // BackButton also hides any later page.
        foreach (GameObject go in howToPlayScreen) {
            if (currentScreen == go) {
                BackButton();
                return;
            }
        }

        // On any other current screen, Escape does nothing while paused; resuming also hides
        // how-to-play page 0.
        if (currentScreen == pauseScreen) {
            howToPlayScreen[0].SetActive(false);
            pauseScreen.SetActive(false);
            playerUIScreen.SetActive(true);
            nextScreen = playerUIScreen;
            isPaused = false;
            Time.timeScale = 1f;
            movementScript.enabled = true;  
            return;
        }    
    }

    public void ForceMenu() {
        currentScreen = pauseScreen;
    }
}
