/*
 * Runs the player's defeat once, through EndGame, a coroutine that must be started from elsewhere.
 * It plays the defeat animation, turns off every other script on the player and shows the
 * transition screen. After two seconds it hides the stat UI, shows the pause menu's game-over
 * screen and freezes time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{

    /// <summary>
    /// Static, and set false on the first run; nothing here sets it back, so later EndGame calls do
    /// nothing.
    /// </summary>
    public static bool canRun = true;

    private MovementNAnimation movementScript;
    public GameObject transitionScreen;
    public PauseMenuController pauseMenu;
    public PlayerStatFill playerUI;
    // Start is called before the first frame update
    void Start()
    {
        movementScript = GetComponent<MovementNAnimation>();
    }

    public IEnumerator EndGame()
    {
        if(canRun)
        {
            canRun = false;
            movementScript.Defeat(1, 0, 0);
            
            MonoBehaviour[] scripts = gameObject.GetComponents<MonoBehaviour>();
            foreach(MonoBehaviour c in scripts)
            {
                if(c != this)
                {
                    c.enabled = false;
                }
            }
            Instantiate(transitionScreen, this.transform.position, Quaternion.identity);
            GetComponent<SpriteRenderer>().sortingLayerName = "Buttons";
            StopAllCoroutines();
            yield return new WaitForSeconds(2f);
       
            playerUI.gameObject.SetActive(false);
            pauseMenu.gameOverScreen.SetActive(true);
            yield return new WaitForSeconds(0.15f);
            // Set only after the last wait, because WaitForSeconds counts scaled time and would
            // never finish once timeScale is 0.
            Time.timeScale = 0;
        }      
    }
}
