using System.Collections;
using UnityEngine;

public class MovementNAnimation : MonoBehaviour
{
    // Index of the old position to update next
    public static int oldPosNumber = 0;   // default to 0

    // Character's Transform
    private Transform charTrans;
    [Header("Teleport")]
    public float moveSpeed = 0.02f;

    // Movement Inputs
    private float xInput;
    private float yInput;

    // Stores the last two position the character was in (while grounded)
    public Vector2[] oldPositions = new Vector2[2];

    // Checks if the Player is able to update their previous position
    public bool isUpdatePos = true;

    // Crossheair's transform for rotation
    public Transform crossHair;

    // When Teleport is activated
    private Vector2 teleportPos;
    [Header("Teleport")]
    private float teleportInterval = 1;

    // Bools to check for teleporting / spamming and ShadowClones
    public bool canTeleport = true;
    public GameObject teleportRightShadows;
    public GameObject teleportUpShadows;
    public GameObject teleportDownShadows;
    public float teleportSpeed = 4;
    private bool isTeleport;
    private Vector3 direction;

    // For the attacking movement
    public bool canForce = true;

    // Animator Component to call animations
    public static Animator anim;

    // Booleans to check for when the character is walking
    public bool isWalking = false;
    public bool isAttacking = false;

    // The amount frames after any directional movement is applied so to reset and wait for next one 
    [Range(5, 100)]
    public float attackDuration;
    public int clickNumber;
    public int counter = 0;

    public float attackKnockForward;

    // The Checkpoint for Death
    [Header("CheckPoint")]
    public Vector2 spawnPoint;
    public GameObject playerUIOBject;

    // Scripts to call functions
    [Space(3)]
    private CameraFollow cameraScript;

    // Attack's script to use hitbox
    [Header("Scripts")]
    public Attack attackScript;

    // Used for UI to populate the sword charge bar
    public PlayerStatFill playerUIScript;

    // Stores the current stats script of the player
    public PlayerStats playerStatsScript;

    // Grabbing rigidBody for attack knock forward
    private Rigidbody2D rb;

    [Header("Sound")]
    public AudioClip walkingSteps;
    public AudioClip attackOne;
    public AudioClip attackTwo;
    public AudioClip attackThree;
    public AudioClip dash;

    private AudioSource audioSource;
    void Awake()
    {
        // Sets the default of the spawn location to where the player starts
        spawnPoint = transform.position;

        // Setting animator
        anim = GetComponent<Animator>();

        // Setts the boolean to false to idle animation can play
        isWalking = false;

        // Same with the attack animation
        isAttacking = false;

        // Getting the transform component
        charTrans = transform;

        // Grabbing the player
        rb = GameObject.Find("Player").GetComponent<Rigidbody2D>();

        // Grabbing the Camera
        cameraScript = GameObject.Find("Main Camera").GetComponent<CameraFollow>();

        // Grabbing the audio source attached to player
        audioSource = gameObject.GetComponent<AudioSource>();

        // Calling the playerStats script attached to player
        playerStatsScript = GetComponent<PlayerStats>();
    }

    // Update is called once per frame
    void Update()
    {
        // Sets the game allow it to run
        GameOver.canRun = true;

        // Animations wont run if the player taking to darkness
        if (!CameraFollow.isPanning)
        {
            // Running animations
            CharAttack();

            // Running movement after attacking allows for player to move and act independantly
            StartCoroutine(CharMovement());

            // Teleport available after attacking animation finishes
            Teleport();

            // When not in process of falling, player can move and action as normal
            if (!Obstacle.playFallAnim)
            {
                // The colider components/movements is true when not falling
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
            }      
        }
        else
        {
            StopAllAnimations();
        }

        // Limiting the force on the player when performing the attackKnockForward
        StartCoroutine(LimitPlayer());
    }
    void FixedUpdate()
    {
        // Called in fixed update because is seems to operate better
        StartCoroutine(UpdateOldPos());

        // Counter
        if (isAttacking)
        {
            counter++;
        }
    }

    // Function to make charater move and change animations for the movements
    IEnumerator CharMovement()
    {
        // Calling movement
        xInput = Input.GetAxisRaw("Horizontal");
        yInput = Input.GetAxisRaw("Vertical");

        // Will add up the absoloute value of both inputs and simplify the return to a boolean check for greater than 1
        isWalking = Mathf.Abs(xInput) + Mathf.Abs(yInput) > 0;

        // Passes the value of isWalking to the animator Parameter
        anim.SetBool("isWalking", isWalking);

        // Assigns position to where the character exists + the inputs multiplier by its speed
        if (isWalking)
        {
            // moveSpeed is set to 0 while attacking or teleporting, which freezes walking without
            // disabling input.
            transform.position = new Vector3(charTrans.position.x + xInput * moveSpeed * Time.deltaTime,
                                             charTrans.position.y + yInput * moveSpeed * Time.deltaTime,
                                             charTrans.position.z);
            if (!attackScript.isReallyAttacking)
            {
                anim.SetFloat("moveX", xInput);
                anim.SetFloat("moveY", yInput);
            }

            // Camera look speed when not attacking
            if (!isAttacking && canTeleport)
            {
                cameraScript.smooth = 2f;
            }
        }

        // Makes it so the idle animation plays until next character animation is played
        else if (isWalking == false)
        {
            cameraScript.smooth = 1f;
            // The short wait lets the animator finish the walk-to-idle blend before facing
            // switches to the cursor. This wait runs every frame while the player is idle.
            yield return new WaitForSeconds(0.02f);

            // Getting The idle animations based on the direction the character is facing
            anim.SetFloat("moveX", CursorFollow.offSetPos.x);
            anim.SetFloat("moveY", CursorFollow.offSetPos.y);
        }

        if (anim.GetBool("isTeleport"))
        {
            anim.SetFloat("moveX", teleportPos.x - charTrans.position.x + direction.x);
            anim.SetFloat("moveY", teleportPos.y - charTrans.position.y + direction.y);
        }
    }

    // Function to control the attack animation
    private void CharAttack()
    {
        // Each click adds to clickNumber. Clicks past 3 still count but trigger no lunge or combo.
        if (Input.GetMouseButtonDown(0) && canForce)
        {
            // No movement when atacking
            StartCoroutine(attackScript.IsReallyAttacking());
            isAttacking = true;
            clickNumber++;
            moveSpeed = 0f;

            anim.SetFloat("MouseX", CursorFollow.offSetPos.x);
            anim.SetFloat("MouseY", CursorFollow.offSetPos.y);

            // Passes the value of isWalking to the animator Parameter
            anim.SetBool("isAttacking", isAttacking);
        }

        // counter is reset on clicks 2 and 3, so the window restarts and a combo can keep going
        // past attackDuration.
        if (counter > attackDuration)
        {
            ResetAttack();
        }

        if (Input.GetMouseButtonDown(0) && clickNumber == 1 && canForce)
        {
            // Forward knock (Lunging)
            StartCoroutine(AddForce());
        }

        if (Input.GetMouseButtonDown(0) && clickNumber == 2)
        {
            // Forward knock (Lunging)
            StartCoroutine(AddForce());

            // Plays the second combo attack
            anim.SetBool("Combo2", true);

            // This is for the third combo
            counter = 0;
        }

        if (Input.GetMouseButtonDown(0) && clickNumber == 3)
        {
            // Forward knock (Lunging)
            StartCoroutine(AddForce());

            // Plays the third combo attack
            anim.SetBool("Combo3", true);

            // By reseting it now, we give time to for animation to finish after spamming LMB after 3rd click
            counter = 0;
        }
    }

    // Function to reset everything for animation and movement
    private void ResetAttack()
    {
        counter = 0;
        clickNumber = 0;
        moveSpeed = 1.75f;
        anim.SetBool("isAttacking", false);
        anim.SetBool("Combo2", false);
        anim.SetBool("Combo3", false);
        isAttacking = false;
        // canForce blocks new attacks for 0.2 seconds until SmoothAttack sets it back.
        canForce = false;

        // Stops the Player from continuing to move due to addforce
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0.0f;

        // Smooths the player slight after ready to attack again (to prevent spam)
        StartCoroutine(SmoothAttack());
    }

    // Function to react to the attacking animation
    IEnumerator SmoothAttack()
    {
        yield return new WaitForSeconds(0.2f);

        canForce = true;
    }

    // Function to perform a teleport in the direction where the mouse is pointing
    public void Teleport()
    {
        // Function activates when Spacebar is pressed
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Plays the teleport coroutine
            StartCoroutine(ResetTeleport(0.3f, 0.2f));
        }

        // For the dash attack movement
        if (anim.GetBool("isTeleport"))
        {
            // Started every frame the teleport bool is set. Each call moves the player one frame's
            // step, while only the first one waits and resets velocity.
            StartCoroutine(DashForce());
        }
    }
    IEnumerator DashForce()
    {
        if (!isTeleport)
        {
            // Needed for shadow clones not to spam
            isTeleport = true;

            // Calculates a distance to walk durng the teleport
            direction = (crossHair.position - charTrans.position).normalized;

            // Stops teleport from happening before shadowclones show
            yield return new WaitForSeconds(0.6f);

            // Remove force so player does not slide back to original position when character model teleports to the location
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0.0f;

            // Reset the bool to allwo for clones again
            isTeleport = false;
        }
        // Because each running coroutine applies this step, the dash speed is teleportSpeed per
        // frame of this call.
        transform.position += direction * teleportSpeed * Time.deltaTime;
    }

    // Function for the Teleport affect
    IEnumerator ResetTeleport(float cameraPause, float secondPause)
    {
        // Checks to see if Teleport is ready
        if (canTeleport)
        {
            // Mouse position (To go to)
            teleportPos = crossHair.position;

            // Stops character from moving during teleport
            moveSpeed = 0;

            // Changes the bool to prevent spam
            canTeleport = false;

            // Changes the layer so the Player is invisisble during teleport
            gameObject.layer = LayerMask.NameToLayer("Invurnerable");

            // Plays the teleportation animation
            anim.SetBool("isTeleport", true);

            // Makes the camera slow to look where the player is going
            cameraScript.smooth = 2f;

            // Calls the ShadowClones
            StartCoroutine(SpawnShadowClones());

            // Pause before camera goes to around same speed during active animations
            yield return new WaitForSeconds(cameraPause);

            // Adds extra speed during teleport
            teleportSpeed = 1.5f;
            // When a sub attack is already running, the teleport ends early at cameraPause so the
            // air attack can take over.
            if (anim.GetBool("subAttack"))
            {
                moveSpeed = 1.75f;
                anim.SetBool("isTeleport", false);
            }

            // Changes the layer back to normal
            gameObject.layer = LayerMask.NameToLayer("Player");

            // Extra delay for the camera before finishing and waiting for teleport cooldown
            cameraScript.smooth = 2.25f;
            yield return new WaitForSeconds(secondPause);
            cameraScript.smooth = 3f;
            yield return new WaitForSeconds(0.03f);

            // Movement quickly returns (to minimized camera movement)
            if (!anim.GetBool("subAttack"))
            {
                moveSpeed = 1.75f;
                anim.SetBool("isTeleport", false);
            }

            // With the defaults 1 - 0.3 - 0.2 - 0.3 gives 0.2 seconds. If cameraPause plus
            // secondPause exceeds 0.7, the value goes negative and the wait ends at once.
            yield return new WaitForSeconds(teleportInterval - cameraPause - secondPause - 0.3f);

            // Cooldown
            canTeleport = true;

            // Resets the speed during teleport so you cant go faster and faster
            teleportSpeed = 4f;
        }
    }

    // Function to spawn in the shadow clones for the teleport
    public IEnumerator SpawnShadowClones()
    {
        // Default for the rotation of teleport
        Quaternion rotation = Quaternion.identity;

        // Wait for character swing before shadow effect (for visuals)
        yield return new WaitForSeconds(0.04f);

        // Resetting the default rotation
        if (Attack.direction == "East")
        {
            // East reuses the right-facing shadows mirrored around Y. West uses them unrotated.
            rotation = Quaternion.AngleAxis(180, Vector3.up);
        }
      
        // Changing the Default shadow clones based on directions (First is default)
        GameObject shadows;
      
        // For west and east
        if (Attack.direction == "East" || Attack.direction == "West")
        {
            shadows = teleportRightShadows;
        }

        // For North
        else if (Attack.direction == "North")
        {
            shadows = teleportUpShadows;
        }

        // For South / Any
        else
        {
            shadows = teleportDownShadows;
        }

        // Three clones are spawned 0.06 seconds apart at the player's current position, so they
        // trail the dash.
        Instantiate(shadows, charTrans.position, rotation);
        yield return new WaitForSeconds(0.06f);
        Instantiate(shadows, charTrans.position, rotation);
        yield return new WaitForSeconds(0.06f);
        Instantiate(shadows, charTrans.position, rotation);
    }

    // Function to stop animations from playing
    public void StopAllAnimations()
    {
        anim.SetBool("isTeleport", false);
        anim.SetBool("isAttacking", false);
        anim.SetBool("isWalking", false);
    }

    // Adding force depending on number of clicks for attack statement
    IEnumerator AddForce()
    {
        // Storing the direction to add force
        Vector2 direction = Vector2.zero;

        // Match the click number to ensure when calculation is done it is according to which swing
        int tempClicks = clickNumber;

        // Pause so the force coincides with begin of animation
        yield return new WaitForSeconds(0.1f);

        // Direction for the forward knock
        direction = crossHair.position - charTrans.position;

        // Foward knock (Pushing force)
        rb.AddForce(direction.normalized * attackKnockForward * 200);

        // Pause before resetting
        yield return new WaitForSeconds(0.02f);

        rb.angularVelocity = 0.0f;
        rb.velocity = Vector2.zero;

        // Following force
        rb.AddForce(direction.normalized * attackKnockForward * 20);

        // Duration of the datach
        yield return new WaitForSeconds(0.35f);

        // When attack is still being performed when duration ends
        if (clickNumber > tempClicks) { yield break; }

        // When Attack finishes completely cut off the velocity by making it zero, but keep the angular velocity at zero so player can move freely after the attack
        rb.angularVelocity = 0.0f;
        rb.velocity = Vector2.zero;
    }

    // Store the value of the players position (when grounded)
    IEnumerator UpdateOldPos()
    {
        if (isUpdatePos)
        {
            isUpdatePos = false;
            yield return new WaitForSeconds(0.5f);

            // Cancel the coroutine if Player is falling or if they are teleporting
            if (Obstacle.playFallAnim || anim.GetBool("isTeleport"))
            {
                isUpdatePos = true;
                yield break;
            }

            // Storing the last position when contacting with an interactable object
            Vector2 tempStorage = oldPositions[oldPosNumber];

            // Assigns the last known Pos
            oldPositions[oldPosNumber] = transform.position;

            // Prevents teleportation to the same spot thus negating the sudden jump / snap back
            if (oldPositions[0] == oldPositions[1])
            {
                oldPositions[oldPosNumber] = tempStorage;           
            }         

            // Allow poscheck again and move on to the next position slot
            isUpdatePos = true;
            oldPosNumber++;

            // This is so the new previous position with wipe the first position
            if (oldPosNumber == 2)
            {
                oldPosNumber = 0;
            }
        }
    }

    // Function to limit the player from sliding based on the addforce
    IEnumerator LimitPlayer()
    {
        // When no attack is being done
        if (clickNumber == 0)
        {
            // Will only run when player is sliding (for error handling)
            if (rb.velocity.magnitude > 1)
            {
                yield return new WaitForSeconds(0.3f);
                rb.angularVelocity = 0.0f;
                rb.velocity = Vector2.zero;
            }
        }
    }

    // Function to run normal/death animation
    public void Defeat(int value, int deathValue, int baseValue)
    {
        // Layer weights are ints from the caller, so only 0 and 1 are meaningful. Passing (0, 0,
        // 1) gives the normal state.
        anim.SetLayerWeight(0, baseValue);
        anim.SetLayerWeight(1, deathValue);
        anim.SetLayerWeight(2, deathValue);
        anim.SetLayerWeight(3, deathValue);
        anim.SetLayerWeight(4, value);
        anim.SetFloat("DeathSpeed", value);
    }

    // Function to play the needed sounds for the character
    public void PlaySound(string action)
    {
        // Player cant make noise if its dead
        if (audioSource != null)
        {
            switch (action)
            {
                case "Walking":
                    audioSource.clip = walkingSteps;
                    audioSource.Play();
                    break;

                case "Attack1":
                    audioSource.clip = attackOne;
                    audioSource.Play();
                    break;

                case "Attack2":
                    audioSource.clip = attackTwo;
                    audioSource.Play();
                    break;

                case "Attack3":
                    audioSource.clip = attackThree;
                    audioSource.Play();
                    break;

                case "Dash":
                    audioSource.PlayOneShot(dash);
                    break;
            }
        }
    }

    // Function to check if player is colliding with the secret area
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Secret")
        {
            // Disabling the boxcollider on the Secret object (so boss starts and event happens)
            collision.gameObject.GetComponent<EdgeCollider2D>().enabled = false;

            // Fade to white
            collision.gameObject.GetComponent<FadeToWhite>().enabled = true;
        }
    }

    // Function to load the player from the last execpeted checkpoint (Bonfire)
    public void LoadLastCheckPoint()
    {
        // Teleporting the player back
        transform.position = spawnPoint;

        // Health comes back
        playerStatsScript.Heal(Rules.MAX_PLAYER_HEALTH);

        // Mana goes back to 0
        playerStatsScript.UseMana(playerStatsScript.mana);

        // UI comes back
        playerUIOBject.SetActive(true);

        // Stops the death animation
        Defeat(0, 0, 1);

        // Start the game again
        Time.timeScale = 1;

        // Set the Sorting layer back to Player
        gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Player";

        // Getting all the scripts on the player
        var scripts = gameObject.GetComponents<MonoBehaviour>();
        // Re-enables every component on the player, including any that were disabled on purpose.
        foreach (MonoBehaviour script in scripts)
        {
            script.enabled = true;
        }

        // Destroy the animation once its done
        Destroy(GameObject.Find("TransitionScreen 1(Clone)"));
    }
}
