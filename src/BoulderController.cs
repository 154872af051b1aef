/*
 * Rolls a boulder along its local x axis while spinning its first child and shaking the camera,
 * unless the camera is panning. When its trigger reaches an object named EndZone, the boulder
 * waits three seconds, jumps back to spawnPos and rolls again. On contact it shoves the player
 * away vertically. Its sprite layer flips as it passes above or below the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoulderController : MonoBehaviour
{
    public Transform spawnPos;
    public float speed, rotationspeed;
    private CameraShake cameraShakescript;
    bool hasEntered;
    private Transform boulder;
    private GameObject player;
    private bool stopNow;
    private SpriteRenderer boulderSprite;

    private void Start()
    {
        cameraShakescript = Camera.main.GetComponent<CameraShake>();
        boulderSprite = GetComponentInChildren<SpriteRenderer>();
        boulder = transform.GetChild(0);
        player = GameObject.FindWithTag("Player");
    }
    private void Update()
    {
        if (!stopNow)
        {
            //Manage boulder movement and rotation
            if (!CameraFollow.isPanning)
                cameraShakescript.UltimateShake();

            transform.Translate(new Vector3(speed, 0, 0) * Time.deltaTime);
            boulder.Rotate(Vector3.back * rotationspeed * Time.deltaTime);
        }

        // The 0.5 margin switches the boulder to the Enemies layer only once its child is clearly
        // above the player. Below that it draws on HigherDebris.
        if (boulder.position.y > player.transform.position.y + 0.5f)
            boulderSprite.sortingLayerName = "Enemies";
        else boulderSprite.sortingLayerName = "HigherDebris";
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        // hasEntered stops the stay callback from starting a second respawn while the boulder
        // rests inside EndZone. The coroutine clears it after the reset.
        if (coll.gameObject.name == "EndZone" && !hasEntered)
        {
            //Respawn next boulder
            StartCoroutine(RespawnNextBoulder());
            hasEntered = true;
        }
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // The player is pushed away from the side the boulder's child is on, with a force of
            // 299997.
            if (boulder.position.y > player.transform.position.y)
                coll.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.down * 99999 * 3);
            else coll.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 99999 * 3);
        }
    }
    IEnumerator RespawnNextBoulder()
    {
        stopNow = true;
        yield return new WaitForSeconds(3);
        transform.position = spawnPos.position;
        stopNow = false;
        hasEntered = false;
    }
    private void OnEnable()
    {
        // Clears the latch so a boulder disabled mid-respawn can trigger again.
        hasEntered = false;
    }
}
