/*
 * Steps the tutorial through two stages driven by two scene objects. Once the slime is gone, the
 * first set of objects appears and the trigger's PopUpWords task is marked complete. Once the
 * flower is also gone, the second object appears, the falling area and first stage are hidden, the
 * dash text spawns once, and the camera pans to the new object before following again. While the
 * flower stage waits and mana is nearly empty, batches of mana orbs are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public GameObject slime;
    public GameObject flower;
    public GameObject fallingArea;
    public GameObject[] objectsToActivate;
    public GameObject objectsToActivate2;
    public GameObject manaOrbs;
    bool giveMana;
    PlayerStats playerStats;
    GameObject player;
    bool completedTask;

    [Header("TextToSpawn")]
    public GameObject tryAgainText;
    public GameObject dashText;

    CameraFollow cameraFollow;
    bool stopPanning;

    [Header("Events")]
    public GameObject triggerEvent;
    
    bool instantiated;
    // Start is called before the first frame update.
    void Start() {
        playerStats = GameObject.FindWithTag("Player").GetComponent<PlayerStats>();
        player = GameObject.FindGameObjectWithTag("Player");
        cameraFollow =Camera.main.GetComponent<CameraFollow>();
    }

    // Update is called once per frame.
    void Update() {
        // Runs every frame once the slime is inactive; the first stage is shown only until the
        // second stage has hidden it.
        if (!slime.activeSelf)
        {
            // This condition covers the whole foreach, so the first stage stops reappearing once
            // completedTask is set.
            if (!completedTask)
            foreach (GameObject go in objectsToActivate) {
                go.SetActive(true);
               if (triggerEvent.GetComponent<PopUpWords>() != null) {
                    triggerEvent.GetComponent<PopUpWords>().completeTask = true;
                }
            }
        
            if (!flower.activeSelf) {
                objectsToActivate2.SetActive(true);
                fallingArea.SetActive(false);
                foreach (GameObject go in objectsToActivate) {
                    completedTask = true;
                    go.SetActive(false);
                    if (GameObject.Find("SpecialAttack(Clone)") != null) {
                        GameObject.Find("SpecialAttack(Clone)").GetComponent<FadeToWhite>().rateOverTime = 1f;
                    }
                    if (!instantiated) {
                    Instantiate(dashText);
                    instantiated = true;
                    }
                }
            
                PanToObject();
                // Once the player is at or above a fixed height, the object named "Dash(Clone)"
                // fades faster.
                if (player.transform.position.y >= -35.27f && GameObject.Find("Dash(Clone)") != null) {
                    GameObject.Find("Dash(Clone)").GetComponent<FadeToWhite>().rateOverTime = 1f;
                }
            }
            

             
        
        }
        
        if (playerStats.mana <= 1 && flower.activeSelf && !slime.activeSelf) {
            // A coroutine starts on every such frame. The giveMana flag lets only one of them
            // spawn a batch until that batch's two-second hold ends.
            StartCoroutine(GiveMana());
        }

    }

    IEnumerator GiveMana() {
        yield return new WaitForSeconds(0.9f);
        if (!giveMana && !slime.activeSelf && !completedTask) {
        giveMana = true;
        for (int i = 0; i < 5; i++)
        { 
            // All five orbs spawn at the same point, half a unit right of the player and 0.3
            // above.
            Vector2 myManaPos = new Vector2(player.transform.position.x + 0.5f, player.transform.position.y + 0.3f);
            Instantiate(manaOrbs, myManaPos, Quaternion.identity);
        }
        yield return new WaitForSeconds(2f); 
        giveMana = false;
        }
    }

    void PanToObject() {
         Vector3 pos = new Vector3(objectsToActivate2.transform.position.x, 
         objectsToActivate2.transform.position.y + 1.5f, -10f);
         // stopPanning turns true 0.5 seconds after the camera arrives, so the pan runs only once.
         // Until then, ResumeMovement is started again on each frame spent at the target.
         if (!stopPanning) {
            if (Camera.main.transform.position != pos) {
                         // CameraFollow stays disabled while the camera moves 1.5 units per second
                         // toward the target.
                         Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, 
                         pos, 1.5f * Time.deltaTime);
                         cameraFollow.enabled = false;
            }
            if (Camera.main.transform.position == pos) {
             StartCoroutine(ResumeMovement());
            }
         }


         
    }

    IEnumerator ResumeMovement() {
        yield return new WaitForSeconds(0.5f);
        stopPanning = true; 
        cameraFollow.enabled = true;

    }
}
