/*
 * Heals a Player entering the trigger by a fixed 12 points, then destroys itself.
 */
using UnityEngine;

public class Potion : PlayerStats
{
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            coll.GetComponent<PlayerStats>().Heal(12);
            Destroy(gameObject);
        }
    }
}
