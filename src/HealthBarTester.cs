/*
 * Debug input for the player's stats. L heals by the full maximum health and P grants 50 mana. The
 * public methods forward to PlayerStats, so its clamping and HUD updates apply.
 */
using UnityEngine;

public class HealthBarTester : MonoBehaviour
{
    public PlayerStats player;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.L))
        {
           Heal(Rules.MAX_PLAYER_HEALTH); 
        }

        if(Input.GetKeyDown(KeyCode.P))
        {
            GainMana(50);
        }
    }

    public void Heal(int health)
    {
        player.Heal(health);
    }

    public void Damage(int dmg)
    {
        player.TakeDamage(dmg);
    }


    public void LoseMana(int mana)
    {
        player.UseMana(mana);
    }

    public void GainMana(int mana)
    {
        player.RegainMana(mana);
    }

    public void ResetMana()
    {
        // Draining through UseMana updates the mana bars first; only then is the field zeroed
        // directly.
        player.UseMana(999);
        player.mana = 0;
    }
}
