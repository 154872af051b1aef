/*
 * Shared behaviour for enemies and the boss: facing toward a target, turret aiming, taking damage
 * with stun, knockback, blinking and death, contact damage to the player, mana drops and per-enemy
 * sounds. GetHurt is the centre. It gates hits through canHurt, then follows either the boss path,
 * which requires Boss1 to be stunned, or the normal path, which ends in DeathWait and Death. Death
 * deactivates the object and restores sprite, colliders and blink state, so OnEnable can bring it
 * back at full health. Sounds are chosen by the object's name, with or without the "(Clone)"
 * suffix that Instantiate adds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Entities : MonoBehaviour
{

    #region References/Attributes
    public GameObject spawnPoint; //from spawnpoint class

    [Header("Mana Drop Variables")]
    public GameObject manaDrops;
    public int manaDropCount;

    [Header("Basic stats")] //uneditable stats
    public float _currentHealth;
    public float _maxHealth; //made public for potential future innovation
    public float _movementSpeed;

    //Stunned is public so cactus script can access variables, since the cactus
    //spike knocks back the target
    public bool isStunned;
    protected float stunDuration;
    /// <summary>
    /// Counts ResetStun calls, not seconds.
    /// </summary>
    protected float stunCounter;


    //special knock back effects
    public GameObject attackVFX;
    public GameObject attackVFX2;

    //Player Reference
    protected Animator animator;
    public Vector2 offSetValue;
    /// <summary>
    /// Direction codes sent to the animator's Direction parameter: 1 up, 2 down, 3 right, 4 left.
    /// </summary>
    public int direction;

    //Rigid Body
    protected Rigidbody2D rb;

    //Player Targetting
    protected Vector2 directionToShoot;
    protected GameObject _player;
    protected Transform _playerTransform;

    protected float _distance;
    private bool canHurt = true; //Prevents multiple damage instances to the enemy
    private bool canBlink = true;
    protected bool canMove = true;
    protected bool canShoot = true;

    private EnemySpawner gameManagerScript;

    private float timerForSlider;
    public BoxCollider2D colliderBox;

    private SoundsList soundsList;
    #endregion

    #region Methods
    #region Mono Behaviour Methods
    private void Awake()
    {
        animator = GetComponent<Animator>();
        // The spawner and the sound list are looked up on the object named GameManager, and the
        // player by the name Player, so those objects must exist when this enemy wakes.
        gameManagerScript = GameObject.Find("GameManager").GetComponent<EnemySpawner>();

        soundsList = GameObject.Find("GameManager").GetComponent<SoundsList>();
        rb = GetComponent<Rigidbody2D>();
        _currentHealth = _maxHealth;
        _player = GameObject.Find("Player");
        _playerTransform = GameObject.Find("Player").transform;
    }
    #endregion //Mono Behaviour Methods

    //Flip sprite when moving to various directions
    public void UpdateBossAnimation(Vector2 player)
    {
        // Only horizontal position matters; when the x values are equal, direction keeps its
        // previous value.
        if (player.x > transform.position.x)
        {
            direction = 3; //walk right
        }
        else if (player.x < transform.position.x)
        {
            direction = 4; //walk left
        }

        animator.SetFloat("Direction", direction); //Set animation based on direction
    }


    public void UpdateAnimation(Vector2 target, Vector2 offSet = default(Vector2), bool swapCharacter = false, bool isInt = true)

    {
      
            // The passed offSet is always overwritten with the vector from this object to the
            // target, so the argument's value has no effect.
            offSet.x = target.x - transform.position.x;
            offSet.y = target.y - transform.position.y;

            if (offSet.x < 0.0f)
            { //set direction left right
                // The larger axis wins and ties go to the vertical branch. A target at (+2, +2)
                // relative yields up, (-3, +1) yields left, and an x of exactly 0 is handled by
                // the right-hand branch.
                if (Mathf.Abs(offSet.x) > Mathf.Abs(offSet.y))
                {
                    direction = 4; //walk left
                }
                else
                {
                    if (offSet.y > 0)
                        direction = 1; //walk up
                    else
                        direction = 2; // walk down
                }
            }
            else
            {
                if (Mathf.Abs(offSet.x) > Mathf.Abs(offSet.y))
                {
                    direction = 3; //walk right
                }
                else
                {
                    if (offSet.y > 0)
                        direction = 1;
                    else
                        direction = 2;
                }
            }

        //check for updating vector2
        offSetValue = offSet;

        //flip horizontal sprite direction to left
        if (swapCharacter && direction == 4)
        {
            // The sprite is mirrored only when swapCharacter is set and direction is 4; every
            // other case clears flipX.
            GetComponent<SpriteRenderer>().flipX = true;
        }
        else //Left oriented sprite
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }

        if (animator != null)
        {
            animator.SetFloat("Direction", direction); //Set animation based on direction
        }
    }


    //for Turrets
    public void AimPerson(float additionalAngle)
    {
        directionToShoot = _playerTransform.position - transform.position;
        // Atan2 gives the angle to the player in degrees from +x, so a player straight above gives
        // 90; additionalAngle is added before the spawn point is rotated about the z axis.
        float angle = Mathf.Atan2(directionToShoot.y, directionToShoot.x) * Mathf.Rad2Deg;

        spawnPoint.transform.rotation = Quaternion.AngleAxis(angle + additionalAngle, Vector3.forward);
    }

    public void GetHurt(int damage)
    {
        // An accepted hit sets canHurt to false and ResetHurt restores it 0.2 seconds later, so
        // hits inside that window are ignored.
        if (canHurt)
        {
            if (gameObject.GetComponent<Boss1>())
            {
                // A boss that is not stunned takes no damage; the hit only stops its motion.
                if (gameObject.GetComponent<Boss1>().isBossStunned == false)
                {
                    rb.velocity = Vector2.zero;
                    return;
                }

                canHurt = false;
                StartCoroutine(ResetHurt());

                // State 5 is the death state set in DeathWait; a dying enemy does not blink.
                if (animator.GetInteger("State") != 5)
                {
                    StartCoroutine(BlinkHurt());
                }

                PlayHurtSound(gameObject.name);
                _currentHealth = _currentHealth - damage;
                Vector2 spawn = transform.position;
                // Boss hit effects spawn 0.7 units below its pivot.
                spawn.y -= 0.7f;
                Instantiate(attackVFX, spawn, Quaternion.identity);
                Instantiate(attackVFX2, spawn, Quaternion.identity);

                if (_currentHealth <= 0)
                {
                    PlayDeathSound(gameObject.name);
                    // Boss1's coroutines are stopped before nextState is set to Death, so none of
                    // its routines keep running after the boss dies.
                    gameObject.GetComponent<Boss1>().StopAllCoroutines(); //Stops all boss coroutines at once, boss is dead
                    colliderBox.enabled = false;
                    GetComponent<BoxCollider2D>().enabled = false; //Disable colliders
                    gameObject.GetComponent<Boss1>().isBossStunned = false;
                    gameObject.GetComponent<Boss1>().nextState = Boss1.BehaviourState.Death;
                }
                else
                {
                    gameObject.GetComponent<Boss1>().BossEnrage();
                }
            }
            else
            {
                canHurt = false;
                StartCoroutine(ResetHurt());
                // isStunned stays true until ResetStun clears it, and ResetStun also returns
                // animation State 4 to 0.
                isStunned = true;

                if (animator.GetInteger("State") != 5)
                {
                    animator.SetInteger("State", 4);
                    StartCoroutine(BlinkHurt());
                }

                PlayHurtSound(gameObject.name);
                _currentHealth = _currentHealth - damage;
                Instantiate(attackVFX, transform.position, Quaternion.identity);
                Instantiate(attackVFX2, transform.position, Quaternion.identity);
                // The push is directed away from the player's position.
                StartCoroutine(KnockBack(_playerTransform)); //Knock back against player position

                if (_currentHealth <= 0)
                {
                    PlayDeathSound(gameObject.name);
                    SpawnManaOrbs();
                    colliderBox.enabled = false;
                    GetComponent<BoxCollider2D>().enabled = false; //Disable colliders
                    // Mana orbs spawn at once; deactivation follows after the delays in DeathWait.
                    StartCoroutine(DeathWait());
                }
            }
        }
    }

    void PlayHurtSound(string name)
    {
        // Index 0 of each list is the hurt clip, 1 the death clip and 2 the shoot clip; names not
        // listed play nothing.
        switch (name)
        {
            case "BasicShooter":
            case "BasicShooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.pillBugSounds[0], transform.position);
                break;
            case "Slime":
            case "Slime(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.slimeSounds[0], transform.position);
                break;
            case "SpreadShooter":
            case "SpreadShooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.porcupineSounds[0], transform.position);
                break;
            case "RapidShooter":
            case "RapidShooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.flowerSounds[0], transform.position);
                break;
            case "Sentinel":
            case "Sentinel(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.sentinelSounds[0], transform.position);
                break;
                //boss case
            case "Boss1":
            case "Boss1(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.bossSounds[0], transform.position);
                break;
        }
    }

    void PlayDeathSound(string name)
    {
        switch (name)
        {
            case "BasicShooter":
            case "BasicShooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.pillBugSounds[1], transform.position);
                break;
            case "Slime":
            case "Slime(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.slimeSounds[1], transform.position);
                break;
            case "SpreadShooter":
            case "SpreadShooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.porcupineSounds[1], transform.position);
                break;
            case "RapidShooter":
            case "RapidShooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.flowerSounds[1], transform.position);
                break;
            case "Sentinel":
            case "Sentinel(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.sentinelSounds[1], transform.position);
                break;
                //boss case
            case "Boss1":
            case "Boss1(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.bossSounds[1], transform.position);
                break;
        }
    }

    protected void PlayShootSound(string name)
    {
        switch (name)
        {
            case "BasicShooter":
            case "BasicShooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.pillBugSounds[2], transform.position);
                break;
            case "SpreadShooter":
            case "SpreadShooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.porcupineSounds[2], transform.position);
                break;
            case "RapidShooter":
            case "RapidShooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.flowerSounds[2], transform.position);
                break;
            case "Sentinel":
            case "Sentinel(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.sentinelSounds[2], transform.position);
                break;
            // Turrets have only a shooting sound, taken from index 0 of their own list.
            case "turret shooter":
            case "turret shooter(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.turretSounds[0], transform.position);
                break;

            case "Boss1":
            case "Boss1(Clone)":
                AudioSource.PlayClipAtPoint(soundsList.bossSounds[2], transform.position);
                break;
            default:
                break;
        }
    }

    #region COROUTINES
    //Hurt damage reset
    IEnumerator ResetHurt()
    {
        yield return new WaitForSeconds(0.2f);
        canHurt = true;
    }

    //Generate Mana Orbs upon enemy death
    public void SpawnManaOrbs()
    {
        for (int i = 0; i < manaDropCount; i++)
        {
            // With integer arguments Random.Range excludes the maximum, so angles run from -180 to
            // 179 whole degrees.
            float angle = Random.Range(-180, 180);

            // The enemy itself is briefly rotated so transform.up points in the random direction.
            // Each orb is launched that way at speed 2, then the rotation is set to identity,
            // whatever it was before.
            transform.rotation = Quaternion.AngleAxis(angle, transform.forward);

            GameObject mana = Instantiate(manaDrops, transform.position, transform.rotation);

            Rigidbody2D rb2d = mana.GetComponent<Rigidbody2D>();

            rb2d.velocity = transform.up * 2;

            transform.rotation = Quaternion.identity; //reset the rotation

        }
    }

    public void ResetStun(float duration)
    {
        // Each call advances one step. With duration 30 the stun ends on the 31st call, which puts
        // the counter back at 0 and allows shooting again.
        stunCounter++;
        if (stunCounter > duration) //stun duration
        {
            stunCounter = 0;
            isStunned = false;
            canShoot = true;

            if (animator.GetInteger("State") == 4)
            {
                animator.SetInteger("State", 0);
            }
        }
    }

    /// <summary>
    /// Runs each time the object is activated, for example when EnemySpawner.EnterRoom shows a
    /// clone, and restores visibility, health and the shooting and stun flags.
    /// </summary>
    public virtual void OnEnable()
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        _currentHealth = _maxHealth;
        canShoot = true;
        isStunned = false;

        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().enabled = true;
        }
    }

    //used to daal damage if enemy makes contact with player.
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // A stunned boss neither deals contact damage nor pushes the player.
            if (gameObject.GetComponent<Boss1>() && gameObject.GetComponent<Boss1>().isBossStunned)
            {
                return;
            }

            // Deals 1 damage on each physics step of overlap, skipped while this enemy is stunned
            // or the player's Attack.isSpinning flag is set.
            if (isStunned == false && !Attack.isSpinning)
            {
                _player.GetComponent<PlayerStats>().TakeDamage(1);
            }
            if (gameObject.name == "Level 1 Boss" || gameObject.name == "Level 1 Boss(Clone)")
            {
                if (gameObject.GetComponent<Boss1>().isCharging == true)
                {
                    // While charging, the boss pushes the player along the vector from the player
                    // to the boss, so the force grows with their distance.
                    coll.gameObject.GetComponent<Rigidbody2D>().AddForce(((Vector2)gameObject.transform.position - (Vector2)coll.transform.position) * 99999 / 3);
                }
            }
        }
    }

    IEnumerator DeathWait()
    {
        animator.SetInteger("State", 5); //set to death state

        yield return new WaitForSeconds(0.01f);

        animator.SetInteger("State", 5); //Death Animation

        // Velocity is cleared after the first short wait, so the dying body stops even while a
        // KnockBack push is still acting.
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0; 


        animator.SetInteger("State", 5);
        // The dead enemy is added to the Respawn component on the GameManager object before it is
        // deactivated.
        gameManagerScript.GetComponent<Respawn>().deadEnemies.Add(this.gameObject);
        yield return new WaitForSeconds(0.8f);
        Death();
    }

    private void Death()
    {
        // Deactivation stops this object's coroutines, so a BlinkHurt cut short could leave the
        // tint and canBlink wrong; the lines below reset them, along with the colliders, for the
        // next activation.
        gameObject.SetActive(false);
        gameObject.GetComponent<SpriteRenderer>().enabled = false; //disable the sprite so if it isnt reset, its doesnt remain on the screen
        colliderBox.enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;
        canBlink = true;
    }
    //Move back upon getting attacked
    IEnumerator KnockBack(Transform playerPos)
    {
        Vector2 direction = transform.position - playerPos.position;
        // The force grows with distance from the player; after 0.25 seconds all motion is cleared,
        // which ends the push.
        rb.AddForce(direction * 9999999 * 3);

        yield return new WaitForSeconds(0.25f);
        rb.velocity = Vector2.zero; //reset the velcoity 
        rb.angularVelocity = 0; //reset angular velocity
    }
    //Hurt Blink
    IEnumerator BlinkHurt()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();

        // canBlink keeps a second hit from starting an overlapping blink. Four cycles of 0.2
        // seconds give 0.8 seconds of flashing between white and magenta, ending on white.
        if (canBlink == true)
        {
            canBlink = false;
            for (int i = 0; i < 4; i++)
            {
                yield return new WaitForSeconds(0.1f);
                sprite.color = new Color(1f, 1f, 1f); // original
                yield return new WaitForSeconds(0.1f);
                sprite.color = new Color(1f, 0f, 1f);
            }
            sprite.color = Color.white;
            canBlink = true;
        }
    }
    #endregion //COROUTINES

    public void ResetSliding()
    {
        // Each call made while the body moves adds Time.deltaTime; once the sum passes one second,
        // velocity is cleared, and a still body resets the sum.
        if (rb.velocity != Vector2.zero)
        {
            timerForSlider += Time.deltaTime;
            if (timerForSlider > 1f)
            {
                rb.velocity = Vector2.zero;
                timerForSlider = 0;
            }
        }
        else
        {
            timerForSlider = 0;
        }
    }

    #endregion //Methods
}
