using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Obstacle : MonoBehaviour
{

    GameObject player;
    SpriteRenderer playerShadow;
    PlayerStats playerStats;
    Animator playerAnim;
    MovementNAnimation movementScript;
    public static bool playFallAnim;
    bool isFalling;
    BoxCollider2D boxCollider;

    public string fallLayer;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        playerShadow = GameObject.Find("PlayerShadows").GetComponent<SpriteRenderer>();
        playerStats = player.GetComponent<PlayerStats>();
        playerAnim = player.GetComponent<Animator>();
        movementScript = player.GetComponent<MovementNAnimation>();
        boxCollider = player.GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the Obstacle the player fell into moves the player down.
        ShrinkPlayer();
    }

    void OnTriggerStay2D(Collider2D coll) {
    //Call an animation to let us know you hit it. 
        if (coll.gameObject.tag == "Player") {


            // A dashing player is on the Invurnerable layer and does not fall; otherwise a new fall
            // coroutine starts each frame of contact.
            if (player.layer != LayerMask.NameToLayer("Invurnerable")) {
                StartCoroutine(FallAnimation());
            }
            


        } 

    }

    IEnumerator FallAnimation() {
        EnableAnimations(false);
        playFallAnim = isFalling = true;
        // Animator layer 0 is the normal layer and layer 2 the fall layer; the weights are swapped
        // back after the fall.
        playerAnim.SetLayerWeight(0, 0);
        playerAnim.SetLayerWeight(2, 1);
        player.GetComponent<SpriteRenderer>().sortingLayerName = fallLayer;
        playerShadow.sortingLayerName = fallLayer;
        playerStats.TakeDamage(1);
        // Collider off stops further trigger stays from restarting the fall during the animation.
        boxCollider.enabled = false;
        yield return new WaitForSeconds(0.7f);
        playerAnim.SetLayerWeight(0, 1);
        playerAnim.SetLayerWeight(2, 0);
        playFallAnim = isFalling = false;
        // Random.Range with ints excludes the max, so the index is 0 or 1 and oldPositions needs
        // at least two entries.
        int randomNum = Random.Range(0, 2);
        player.transform.position = movementScript.oldPositions[randomNum];
        player.GetComponent<SpriteRenderer>().sortingLayerName = "Player";
        playerShadow.sortingLayerName = "Player";
        // The collider stays off 0.8 seconds after respawn before the player can move or fall
        // again.
        yield return new WaitForSeconds(0.8f);
        movementScript.enabled = true;
        boxCollider.enabled = true;
    }

    void ShrinkPlayer() {
        // At 0.15 units per second the 0.7 second fall drops the player about 0.1 units.
        float shrinkRate = 0.15f;
        Vector2 shrinkVector = new Vector2(player.transform.position.x, 
        player.transform.position.y - shrinkRate * Time.deltaTime);

        if (isFalling) {
            player.transform.position = shrinkVector;
        }
    }

    void EnableAnimations(bool isEnabled) {
        playerAnim.SetBool("isWalking", isEnabled);
        playerAnim.SetBool("isAttacking", isEnabled);
        playerAnim.SetBool("isTeleport", isEnabled);
        movementScript.enabled = isEnabled;
    }
}
