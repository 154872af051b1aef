/*
 * Heals a Player entering the trigger by the current maximum health, then destroys itself.
 */
using UnityEngine;

public class HealthPotion : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            coll.GetComponent<PlayerStats>().Heal(Rules.MAX_PLAYER_HEALTH);
            Destroy(gameObject);
        }
    }
}
