/*
 * Holds the player's health and mana, clamps them to the maxima in Rules and pushes every change
 * to the PlayerStatFill on the HUD. Damage either ends the game, when health reaches zero, or
 * grants two seconds of invulnerability during which the sprite blinks. Touching mana orbs adds
 * mana.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats : MonoBehaviour
{

    Animator anim;
    public GameObject canvasHUD;
    public int health;
    public int mana;
    public int manaDropGain;
    [HideInInspector]
    public bool canDamage = true;
    Rigidbody2D rb;
    float timer;
    GameOver gameOverScript;
    void Start()
    {
        anim = GetComponent<Animator>();
        // Rules.MAX_PLAYER_HEALTH is written in PlayerStatFill.Awake, and Unity runs Awake on
        // scene objects before any Start, so the value is set by this point.
        health = Rules.MAX_PLAYER_HEALTH;
        gameOverScript = GetComponent<GameOver>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        BlinkEffect();
    }

    public void TakeDamage(int dmg)
    {
        if (canDamage == true)
        {
            health -= dmg;
            ClampHealth();
            canvasHUD.GetComponent<PlayerStatFill>().OnHealthDecrease(health);
        }

        // A hit that lands while vulnerable and leaves health at zero ends the game. Every other
        // call, including hits ignored during invulnerability, starts TempInvulnerable, which in
        // that case only stops the body.
        if (health <= 0 && canDamage == true)
        {
            StartCoroutine(gameOverScript.EndGame());
        }
        else
        {
            StartCoroutine(TempInvulnerable(2f));
        }
    }

    public void Heal(int heal)
    {
        
        health += heal;
        ClampHealth();
        canvasHUD.GetComponent<PlayerStatFill>().OnHealthIncrease(health);
    }

    void ClampHealth()
    {
        health = Mathf.Clamp(health, 0, Rules.MAX_PLAYER_HEALTH);
    }


    public void UseMana(int manaCost)
    {
        mana -= manaCost;
        ClampMana();
        canvasHUD.GetComponent<PlayerStatFill>().OnManaDecrease(mana);
    }

    public void RegainMana(int manaValue)
    {
        mana += manaValue;
        ClampMana();
        canvasHUD.GetComponent<PlayerStatFill>().OnManaIncrease(mana);
    }

    void ClampMana()
    {
        mana = Mathf.Clamp(mana, 0, Rules.MAX_PLAYER_MANA);
    }

    IEnumerator TempInvulnerable(float duration)
    {
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;
        if (canDamage == true)
        {
            canDamage = false;
            anim.StopPlayback();
            anim.SetLayerWeight(1, 1);
            yield return new WaitForSeconds(0.3f);
            anim.SetLayerWeight(1, 0);
            // With the 2 seconds TakeDamage passes, animator layer 1 shows for 0.3 seconds and
            // damage stays off for 1.7 seconds more.
            yield return new WaitForSeconds(duration - 0.3f);
            canDamage = true;
        }

    }

    void BlinkEffect()
    {
        if (canDamage == false)
        {
            // timer counts frames, so the sprite is hidden on every tenth frame while
            // invulnerable.
            timer++;
            if (timer % 10 == 0)
            {
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
            }
            else
            {
                gameObject.GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        else
        {
            timer = 0;
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Mana")
        {
            // An upgrade orb is removed without granting mana. Other orbs give manaDropGain only
            // when their ManaOrb allows pickup; otherwise they stay.
            if (collision.gameObject.name == "Upgrade Orb(Clone)")
            {
                Destroy(collision.gameObject);
                return;
            }
            if (collision.GetComponent<ManaOrb>().canPickUp)
            {
                RegainMana(manaDropGain);
                Destroy(collision.gameObject);
            }
            
        }
    }
}
