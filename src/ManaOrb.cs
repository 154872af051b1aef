/*
 * Lets a dropped orb drift until timer, counting down from its set value, falls below zero. From
 * then on the orb stops, becomes collectable and moves toward a point 0.4 units below the player
 * at 5 units per second.
 */
using UnityEngine;

public class ManaOrb : MonoBehaviour
{
    public GameObject playerObject;
    public Rigidbody2D rb2d;
    public float timer;
    public Vector2 playerPos;
    public bool canPickUp;

    private void Start()
    {
        playerObject = GameObject.FindWithTag("Player");
        rb2d = GetComponent<Rigidbody2D>();
        canPickUp = false;
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            canPickUp = true;
            rb2d.velocity = Vector2.zero;
            playerPos.x = playerObject.transform.position.x;
            playerPos.y = playerObject.transform.position.y - 0.4f;

            transform.position = Vector2.MoveTowards(transform.position, playerPos, 5f * Time.deltaTime);
        }
    }
}
