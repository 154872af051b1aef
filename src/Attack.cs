using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Inherits anim and playerUIScript from MovementNAnimation. anim is static there, so every
/// instance shares the one animator.
/// </summary>
public class Attack : MovementNAnimation
{
    /// <summary>
    /// Static and shared. It is rewritten by GetDirection, and MovementNAnimation reads it to pick
    /// the shadow clone prefab.
    /// </summary>
    public static string direction = null; // Storing the value for the direction player is facing (Used for other scripts)

    // Grabs location for hitbox and Player
    public float xPos;
    public float yPos;
    public Vector2 offSetPosition;
    private Transform swordPos;
    private Transform playerPos;

    // Grab Scripts and Audio
    private CameraShake cameraShakeScript;
    private BoxCollider2D goBoxCollider2D;
    private PlayerStats currentStats;
    private MovementNAnimation movement;

    // Variables for Ultimates
    public float timer;
    private bool playUltimate;
    [Header("Ultimates")]
    public GameObject ringGlow;
    private bool hasParticle;
    public bool isUltimate;
    public static bool isSpinning = false;
    Vector2 offSet;    
    GameObject player;
    private PlayerStatFill playerUI;

    // Variables for SubAttacks (Sizes)
    public GameObject smallestSlash;
    public GameObject mediumSlash;
    public GameObject biggestSlash;
    public Transform crosshair;
    public Transform RotationForSlash;

    // Checks if PLayer is really attacking (Slashing)
    public bool isReallyAttacking = false;

    // Storing the Audio
    public AudioClip chargingSpin;
    public AudioClip slashAttack;
    public AudioClip Spin;
    private AudioSource audioSourceExternal;

    // Calls the list for AudioCLips
    private SoundsList soundList;

    void Start()
    {
        // Grabbing information (Positions)
        swordPos = gameObject.transform;
        playerPos = GameObject.Find("Player").transform;

        // Grabbing information (Scripts)
        cameraShakeScript = Camera.main.GetComponent<CameraShake>();
        goBoxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        currentStats = gameObject.GetComponentInParent<PlayerStats>();

        // Grabbing information (other)
        player = GameObject.FindWithTag("Player");
        movement = player.GetComponent<MovementNAnimation>();

        // Grabs the Audio
        audioSourceExternal = gameObject.GetComponent<AudioSource>();
        soundList = GameObject.Find("GameManager").GetComponent<SoundsList>();

        // Grabs PlayerUI
        playerUI = GameObject.Find("Player Overall UI").GetComponent<PlayerStatFill>();
    }

    /// <summary>
    /// The hit window lasts 0.2 seconds. A second call during the window does nothing and does not
    /// extend it.
    /// </summary>
    public IEnumerator IsReallyAttacking()
    {
        if (!isReallyAttacking)
        {
            // Makes the Player truly attack (So when not attacking the animation should not be dependant on this)
            isReallyAttacking = true;
            yield return new WaitForSeconds(0.2f);
            isReallyAttacking = false;
        }
    }

    // Updates the colliders position and collider size depending on the direction
    void FixedUpdate()
    {
        // Updates the rectangle collider depending on direction when attacking
        if (!anim.GetBool("isAttacking") || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            SwordColliderUpdate(direction);
        }

        // Updates the position of the collider based on the position of the player

        // Update by scaling it towards the player (To make player the center)
        xPos = playerPos.position.x + offSetPosition.x;
        // The hitbox follows the player every physics step at the offset chosen in
        // SwordColliderUpdate, with z forced to 0.
        yPos = playerPos.position.y + offSetPosition.y;

        // Moving the objects position
        swordPos.position = new Vector3(xPos, yPos, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Grabbing the value for the offSetPosition from the crosshair
        offSet = CursorFollow.offSetPos;

        // Calling the charging for the special attack
        ChargeUltimate();
    }

    // Update the colliders rotation and size depending on the direction the player is facing
    public void SwordColliderUpdate(string whichDirection)
    {
        // Updates the shared direction first, and the switch below uses that new direction.
        GetDirection(out direction);

        // Default size while updating the offsetPos
        goBoxCollider2D.size = new Vector2(0.7f, 0.7f);

        // An unknown string leaves the offset unchanged, with the size already reset to 0.7.
        switch (direction)
        {
            case "North":
                {
                    // Changing the value
                    offSetPosition.y = 0.3f;
                    offSetPosition.x = 0f;
                    break;
                }

            case "South":
                {
                    // Changing the value
                    offSetPosition.y = -0.5f;
                    offSetPosition.x = 0f;
                    break;
                }

            case "East":
                {
                    // Changing the value
                    offSetPosition.y = 0f;
                    offSetPosition.x = 0.3f;
                    break;
                }

            case "West":
                {
                    // Changing the value
                    offSetPosition.y = 0f;
                    offSetPosition.x = -0.3f;
                    break;
                }

            case "SpinAttack":
                {
                    // Making the size of the collder bigger for the spin attack
                    goBoxCollider2D.size = new Vector2(1f, 1f);
                    offSetPosition.y = 0f;
                    offSetPosition.x = 0f;
                    break;
                }
        }
    }

    // Gets the direction 
    public string GetDirection(out string directions)
    {
        // Checking which is greater (to get the direction for when not moving with the x or y value)
        if (offSet.x < 0)
        {
            // A horizontal cursor offset wins only when it is strictly larger than the vertical
            // one. On a tie the direction falls to North or South.
            if (Mathf.Abs(offSet.x) > Mathf.Abs(offSet.y))
            {
                direction = "West";
            }
            else
            {
                if (offSet.y > 0)
                {
                    direction = "North";
                }
                else
                {
                    direction = "South";
                }
            }
        }
        else
        {
            if (Mathf.Abs(offSet.x) > Mathf.Abs(offSet.y))
            {
                direction = "East";
            }
            else
            {
                if (offSet.y > 0)
                {
                    direction = "North";
                }
                else
                {
                    direction = "South";
                }
            }
        }

        // The spin overrides the facing direction, which sets the larger, centred collider.
        if (isSpinning)
        {
            direction = "SpinAttack";
        }

        directions = direction;

        return directions;
    }

    // Collision detection for swinging hitbox (Used instead of attack function)
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "EnemyTarget")
        {
            // Triggers on every physics step while the enemy is overlapping, so a 0.2 second
            // window can deal 50 damage several times. During a spin the 75 damage is added on
            // top.
            if(isReallyAttacking)
            {
                // Screenshake
                cameraShakeScript.BeginShake();

                // Activates the GetHurt function on the enemies overall health script
                coll.SendMessage("GetHurt", 50);
            }

            if (isSpinning)
            {
                // Deal more damage when in the spin state
                coll.SendMessage("GetHurt", 75);

                // ULTRA SCREEN SHAKE (YEAH)
                cameraShakeScript.UltimateShake();
            }
        }

        if (coll.gameObject.tag == "Destructibles")
        {
            // Grass breaks on any swing animation, or during a slash or spin, even outside the
            // isReallyAttacking window.
            if (anim.GetBool("isAttacking") || isUltimate)
            {
                GrassDestroy(coll.gameObject);
            }
        }
    }

    // If destoryable object was detected
    public void GrassDestroy(GameObject destructible)
    {
        // Off at once, so a swing or slash still touching it breaks the object only once.
        destructible.GetComponent<Collider2D>().enabled = false;
        if (destructible.GetComponent<IncreaseMaxHealth>() != null)
        {
            // Increasing health (the collider is already off)
            destructible.GetComponent<IncreaseMaxHealth>().UpgradeHealth();
        }

        if (destructible.GetComponent<IncreaseMaxMana>() != null)
        {
            // Increasing max mana (the collider is already off)
            destructible.GetComponent<IncreaseMaxMana>().UpgradeMana();
        }

        // Call animation to make the object break
        destructible.GetComponent<Animator>().enabled = true;

        // Destory the Object afte delay
        Destroy(destructible, 0.6f);

        // Drop XP
        if (destructible.GetComponent<DropItem>() != null)
        {
            destructible.GetComponent<DropItem>().enabled = true;
        }

        // Play Sound
        AudioSource.PlayClipAtPoint(soundList.grassCut, gameObject.transform.position);
    }

    // Charges the ultimate ability
    private void ChargeUltimate()
    {
        // If right click is let go and player has some mana
        if (Input.GetMouseButtonUp(1) && currentStats.mana >= 1)
        {
            // Stops the Sound effect from playing
            PlayAudio("Stop");

            // If theres 100% charge and its charged for 6 seconds or more
            if (currentStats.mana >= playerUI.manaPerBar * 2 && timer >= 6)
            {
                // Use Mana
                currentStats.UseMana(playerUI.manaPerBar * 2);

                // Get the ultimate going
                playUltimate = true;

                // Spin that bad boy for 6 seconds
                StartCoroutine(UltimateSpin(6));
            }

            // If theres 100% charge and its charged for 3 seconds or more
            else if (currentStats.mana >= playerUI.manaPerBar && timer >= 3)
            {
                // Use Mana
                currentStats.UseMana(playerUI.manaPerBar);

                // Get the ultimate going
                playUltimate = true;

                // Spin that bad boy for 3 seconds (nice)
                StartCoroutine(UltimateSpin(3));
            }

            // If under 1 bar
            else if (playerUI.chargeBarValue <= playerUI.manaPerBar / 3 + 1)
            {
                // Spawn the smallest slash
                StartCoroutine(AirSlash(smallestSlash));

                // Take away some mana for the slash
                currentStats.UseMana((playerUI.manaPerBar / 3));
            }

            // Between 1 and 1 and a half bar
            else if (playerUI.chargeBarValue > playerUI.manaPerBar / 3 + 1 && playerUI.chargeBarValue <= playerUI.manaPerBar * 2 / 3 + 1)
            {
                // Spawn the medium slash
                StartCoroutine(AirSlash(mediumSlash));

                // Take away some mana for the slash
                currentStats.UseMana((playerUI.manaPerBar * 2 / 3));
            }

            // Above over 1 and a half bars
            else if (playerUI.chargeBarValue > playerUI.manaPerBar * 2 / 3 + 1)
            {
                // Spawn the biggest slash
                StartCoroutine(AirSlash(biggestSlash));

                // Take away some mana for the slash
                currentStats.UseMana((playerUI.manaPerBar));
            }

            // The Circle around the player should go away regardless
            playerUIScript.UnFillCharge();
        }

        // If Right click is down + player has mana
        else if (Input.GetMouseButton(1) && currentStats.mana >= 1)
        {
            // Charge the Slash + Gets ready for the special attack (The spin)
            Glow();
        }

        // If nothing
        else
        {
            // Loweing the charge causes player to go back to previous position so animations can work
            anim.SetBool("isGlowing", false);

            // Gets rid of the ring
            ringGlow.SetActive(false);

            // Reset the amount of seconds
            timer = 0;

            // Resetting the Particle boolean to ensure particle only appears when charging;
            hasParticle = false;
        }
    }

    // Function to spawn in the different sized slashes for the sub attack
    IEnumerator AirSlash(GameObject slashSize)
    {
        // Plays the sound for the slash
        PlayAudio("Slash");

        // Animations for the attack
        anim.SetFloat("MouseX", CursorFollow.offSetPos.x);
        anim.SetFloat("MouseY", CursorFollow.offSetPos.y);

        // Instantiating the clone of the slash
        GameObject instance = Instantiate(slashSize, transform.position, RotationForSlash.rotation);

        // The slash is pushed once toward the crosshair with a fixed force of 500. Its speed then
        // depends on the prefab's mass and drag.
        instance.GetComponent<Rigidbody2D>().AddForce((crosshair.position - transform.position).normalized * 500);
        
        // Bools for animations
        isUltimate = true;
        anim.SetBool("AirSlash", true);

        // Wait for the slash animation
        yield return new WaitForSeconds(0.63f);

        // Set bools to false so animations can work
        anim.SetBool("AirSlash", false);
        isUltimate = false;
    }

    // Function to spin when attacking
    IEnumerator UltimateSpin(float invulnerableTime)
    {
        // playUltimate is set just before each start and cleared here, so one release runs the
        // spin once.
        if (playUltimate)
        {
            // Start playing sound and boolean for spin state
            isSpinning = true;
            PlayAudio("Spin");

            // Setting the bools to true
            playUltimate = false;
            isUltimate = true;

            // Setting all the layers in the animator to invisible
            anim.SetLayerWeight(0, 0);
            anim.SetLayerWeight(1, 0);
            anim.SetLayerWeight(2, 0);
            anim.SetLayerWeight(3, 1);

            // Makes the player invuln by changing layers
            player.layer = LayerMask.NameToLayer("Reflect");

            // Wait for the duration of the spin
            yield return new WaitForSeconds(invulnerableTime);

            // Disable movement script so player cant attack etc while cooling down
            movement.enabled = false;

            // Do end animation (Smooth move out of this state)
            anim.SetBool("WindDown", true);
            yield return new WaitForSeconds(0.4f);
            anim.SetBool("WindDown", false);

            // Back to normal
            anim.SetLayerWeight(0, 1);
            anim.SetLayerWeight(3, 0);

            // Removes player invul
            player.layer = LayerMask.NameToLayer("Default");
            hasParticle = false;
            isUltimate = false;

            // Ultimate done, end of spin
            isSpinning = false;

            // Enable movement script again
            movement.enabled = true;

            // Stop the sound
            PlayAudio("Stop");
        }
    }

    // Function to play the audio clip
    public void PlayAudio(string action)
    {
        switch (action)
        {
            case "Charging":
                // The clip is started only when it changes, because Glow calls this every frame
                // and a restart would stutter.
                if (audioSourceExternal.clip != chargingSpin)
                {
                    // Getting the sound the audio source lol
                    audioSourceExternal.clip = chargingSpin;

                    // Loop it
                    audioSourceExternal.loop = true;

                    // Start it
                    audioSourceExternal.Play();
                }
                break;

            case "Spin":
                audioSourceExternal.clip = Spin;
                audioSourceExternal.loop = true;
                audioSourceExternal.Play();
                break;

            // Stop clears the clip but never calls Stop(). Whatever is playing may keep going
            // until the source's state changes.
            case "Stop":
                audioSourceExternal.clip = null;
                audioSourceExternal.loop = false;
                break;

            case "Slash":
                audioSourceExternal.clip = slashAttack;
                audioSourceExternal.Play();
                break;
        }
    }

    // Function to stop all the layers from playing animations when charging
    void StopLayers()
    {
        anim.SetLayerWeight(0, 0);
        anim.SetLayerWeight(1, 0);
        anim.SetLayerWeight(2, 0);
        anim.SetLayerWeight(3, 0);
        anim.SetLayerWeight(4, 0);
        anim.SetLayerWeight(5, 0);
    }

    // Glow function for when charging the ultimate
    void Glow()
    {
        // Only charges when the player is not in an ultimate
        if (!isUltimate)
        {
            // Timer for how long right click is held
            timer += Time.deltaTime;
            playerUIScript.ChargingSpecial(currentStats.mana);
            PlayAudio("Charging");

            // Ring appears around player when correct number of seconds hit
            if (!hasParticle)
            {
                ringGlow.SetActive(true);
            }

            // So the particle wont turn on and off when using getKey
            hasParticle = true;

            // When for the amount of seconds right click is down and playerStat is higher or equal to 50
            if (timer > 3 && currentStats.mana >= 50)
            {
                anim.SetBool("isGlowing", true);
            }
        }
    }
}
