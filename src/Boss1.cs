/*
 * Runs a boss as a state machine in which Update starts one coroutine each time the public
 * nextState differs from currentState. Each coroutine plays its move or attack and ends by writing
 * nextState. The chain runs Idle to Moving, Shooting or WindUp; Moving to Shooting or WindUp;
 * WindUp to Charging; Shooting, Charging and SpawnMobs back to Idle; and Stunned to SpawnMobs.
 * Collision callbacks end the move and charge loops by changing newPos and isCharging. BossEnrage
 * raises the attack values once at half health and once at quarter health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss1 : BulletPatterns
{
    /// <summary>
    /// RandomStateChange casts plain ints to this enum, so the order matters: Idle 0, Moving 1,
    /// Shooting 2, WindUp 3. Reordering it changes which states the random picks can reach.
    /// </summary>
    public enum BehaviourState
    {
        Idle,
        Moving,
        Shooting,
        WindUp,
        SpawnMobs,
        Stunned,
        Charging,
        Death,
        Default
    }
    public float xMin;
    public float xMax;
    public float yMin;
    public float yMax;
    public GameObject stunVFX;
    public GameObject orb;

    [Header("Boss Variables")]
    public Vector3 newPos = Vector2.zero;
    public float idleTime = 3f;
    /// <summary>
    /// Seconds a walk toward newPos may run before the boss is placed on it directly.
    /// </summary>
    private float resetTime = 8f;
    /// <summary>
    /// Set for the whole stun sequence until stunTime has passed. While it is true, Update records
    /// state changes but starts no coroutine.
    /// </summary>
    public bool isBossStunned;
    public bool isHealthHalf;
    public bool isHealthQuarter;
    public BehaviourState currentState;
    public BehaviourState nextState;
    /// <summary>
    /// Shared by the movement and stunned coroutines, and each resets it before its walk.
    /// </summary>
    private float failSafeTimer;

    [Header("Shooting Attack Variables")]
    public GameObject bullet;
    public int shootTimes;
    public int spreadShotBulletAmount;
    public float spreadShotAngle;
    public float timeBetweenShots;

    [Header("Charging Attack Variables")]
    public float windUpTime = 3f;
    public float chargeSpeedMultiplier;
    public bool isCharging;

    [Header("Spawn Minions Variables")]
    public GameObject minionObject;
    public int spawnCount;
    public Vector2 minionSpawnPos;
    public GameObject spawnRift;

    [Header("Boss Stun Variables")]
    public float fadeTime;
    public float stunTime;

    //Death
    public GameObject bossExplodeVFX;
    public SoundsList soundsLists;
    public GameObject fireworks;
    private CameraShake cameraShake;
    public GameObject endGame;

    private void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        // No method picks Default, so the first Update sees it differ from nextState and starts
        // that state's coroutine. This is Idle if nextState keeps its default value of 0.
        currentState = BehaviourState.Default;

        cameraShake = Camera.main.GetComponent<CameraShake>();
        soundsLists = GameObject.Find("GameManager").GetComponent<SoundsList>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Velocity is zeroed every frame so contacts never leave the boss drifting. All of its
        // motion comes from writing transform.position.
        if (rb.velocity != Vector2.zero)
            rb.velocity = Vector2.zero;

        if (currentState != nextState)
        {
            currentState = nextState;
            // currentState is already updated when this returns, so a state skipped during a stun
            // is not retried afterwards. Only a later change starts a coroutine.
            if (isBossStunned)
                return;

            switch (currentState)
            {
                case BehaviourState.Idle:
                    StartCoroutine(IdleCoRoutine());
                    break;
                case BehaviourState.Moving:
                    StartCoroutine(MovementCoRoutine());
                    break;
                case BehaviourState.Shooting:
                    StartCoroutine(AttackShotCoRoutine());
                    break;
                case BehaviourState.WindUp:
                    StartCoroutine(ChargeWindUpCoRoutine());
                    break;

                case BehaviourState.SpawnMobs:
                    StartCoroutine(SpawnCoRoutine());
                    break;
                case BehaviourState.Charging:
                    StartCoroutine(AttackChargeCoRoutine());
                    break;
                case BehaviourState.Stunned:
                    StartCoroutine(StunnedCoRoutine());
                    break;
                case BehaviourState.Death:
                    StartCoroutine(DeathCoRoutine());
                    break;
            }
            // isStunned comes from the base class and is a separate flag from isBossStunned. When
            // it is clear, the boss faces its walk target while Moving and faces the player in
            // every other state.
            if (!isStunned)
            {
                if (currentState == BehaviourState.Moving)
                    UpdateBossAnimation(newPos);
                else
                {
                    UpdateBossAnimation(_player.transform.position);
                }
            }
            else ResetStun(10f);
        }
    }

    IEnumerator IdleCoRoutine()
    {
        animator.SetInteger("State", 0);

        yield return new WaitForSeconds(idleTime);
        // Random.Range on ints excludes the maximum, so this yields 1 to 3: Moving, Shooting or
        // WindUp.
        RandomStateChange(1, 4);

    }
    IEnumerator MovementCoRoutine()
    {
        failSafeTimer = 0;
        newPos = new Vector2(Random.Range(xMin, xMax), Random.Range(yMin, yMax));
        animator.SetInteger("State", 1);
        // The loop ends on arrival, when a collision sets newPos to the current position, or when
        // failSafeTimer reaches resetTime and snaps the boss there.
        while (transform.position != newPos)
        {
            gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position, newPos, _movementSpeed * Time.deltaTime);

            failSafeTimer += Time.deltaTime;
            if (failSafeTimer >= resetTime)
            {
                transform.position = newPos;
                failSafeTimer = 0f;
            }
            yield return null;
        }
        // Yields 2 or 3, which means Shooting or WindUp.
        RandomStateChange(2, 4);
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator AttackShotCoRoutine()
    {
        animator.SetInteger("State", 3);

        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < shootTimes; i++)
        {
            AimPerson(0f);
            // The upper bound is exclusive, so a base of 5 gives 4 to 8 bullets per volley.
            int randBulletAmount = Random.Range((spreadShotBulletAmount - 1), (spreadShotBulletAmount + 4));
            // The volley leaves the spawn point rotated, which is why AimPerson re-aims it before
            // each volley.
            StartCoroutine(DirectedSpreadShot(bullet, spawnPoint.transform, randBulletAmount, spreadShotAngle));
            AudioSource.PlayClipAtPoint(soundsLists.shoot, transform.position);
            yield return new WaitForSeconds(timeBetweenShots);
        }
        nextState = BehaviourState.Idle;
    }
    IEnumerator ChargeWindUpCoRoutine()
    {
        animator.SetInteger("State", 2);
        yield return new WaitForSeconds(windUpTime);
        nextState = BehaviourState.Charging;
    }

    IEnumerator AttackChargeCoRoutine()
    {
        failSafeTimer = 0;
        isCharging = true;
        // The direction is fixed once at the start, so the boss travels in a straight line until a
        // collision clears isCharging.
        Vector3 directionToCharge = (_player.transform.position - transform.position).normalized;
        GetComponent<AudioSource>().enabled = true;

        animator.SetInteger("State", 6);

        // The shake loop tests currentState, which stays Charging through the 0.2 second pause
        // until Update applies Idle.
        StartCoroutine(CameraShakeCharging());
        while (isCharging == true)
        {
            transform.position += directionToCharge * chargeSpeedMultiplier * Time.deltaTime;

            yield return null;

        }
        yield return new WaitForSeconds(0.2f);
        nextState = BehaviourState.Idle;
    }

    IEnumerator StunnedCoRoutine()
    {
        failSafeTimer = 0;
        cameraShake.ultimateShakeNow = false;
        SpawnManaOrbs();
        GetComponent<AudioSource>().enabled = false;
        animator.SetInteger("State", 7);
        isCharging = false;
        isBossStunned = true;

        // The centre of the movement box. For example, x from -6 to 6 and y from -2 to 4 gives the
        // point (0, 1).
        newPos = new Vector2((xMax + xMin) / 2, (yMax + yMin) / 2);
        while (transform.position != newPos)
        {
            gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position, newPos, _movementSpeed * Time.deltaTime);

            //failsafe because movement is based off position transform
            failSafeTimer += Time.deltaTime;
            if (failSafeTimer >= resetTime)
            {
                transform.position = newPos;
                failSafeTimer = 0f;
            }
            yield return null;
        }

        // Every object in this array must carry a StunCollider, or the loop throws.
        var pillarArray = gameObject.GetComponent<MultiObjectCheck>().targetObjectArray;
        foreach (GameObject stunPillar in pillarArray)
            stunPillar.GetComponent<StunCollider>().DisableLaser();

        animator.SetInteger("State", 5);
        yield return new WaitForSeconds(0.3f);
        Instantiate(stunVFX, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.2f);
        SpawnAndDespawnOrb(true);
        yield return new WaitForSeconds(stunTime);
        // Cleared before the final state write, so the change to SpawnMobs is acted on by Update.
        isBossStunned = false;
        orb.GetComponent<Animator>().SetBool("BossShooting", true);
        yield return new WaitForSeconds(1.3f);
        AimPerson(0f);
        // 24 bullets over 360 degrees gives a full ring spaced 15 degrees apart.
        StartCoroutine(DirectedSpreadShot(bullet, orb.transform, 24, 360));
        orb.GetComponent<Animator>().SetBool("BossShooting", false);
        animator.SetInteger("State", 6);
        yield return new WaitForSeconds(0.7f);
        SpawnAndDespawnOrb(false);
        yield return new WaitForSeconds(0.7f);
        animator.SetInteger("State", 0);
        yield return new WaitForSeconds(1f);
        nextState = BehaviourState.SpawnMobs;
    }

    IEnumerator SpawnCoRoutine()
    {
        animator.SetInteger("State", 3);
        yield return new WaitForSeconds(1f);
        // Each minion costs 0.4 seconds, so with a spawnCount of 3 the wave ends about 2.2 seconds
        // after the coroutine starts.
        for (int i = 0; i < spawnCount; i++)
        {
            minionSpawnPos = new Vector2(Random.Range(xMin, xMax), Random.Range(yMin, yMax));
            var riftInstance = Instantiate(spawnRift, minionSpawnPos, Quaternion.identity);
            yield return new WaitForSeconds(0.4f);
            Instantiate(minionObject, minionSpawnPos, Quaternion.identity);
            Destroy(riftInstance);
        }
        nextState = BehaviourState.Idle;
    }

    IEnumerator DeathCoRoutine()
    {
        SpawnAndDespawnOrb(true);
        orb.GetComponent<Animator>().SetBool("BossIsDead", true);
        yield return new WaitForSeconds(0.6f);
        Instantiate(bossExplodeVFX, gameObject.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < 3; i++)
            Instantiate(stunVFX, orb.transform.position, Quaternion.identity);

        for (int i = 0; i < 7; i++)
        {
            // The integer Random.Range gives offsets from -3 to 2 on each axis.
            Vector2 fireworkPos = new Vector2(transform.position.x + Random.Range(-3, 3), transform.position.y + Random.Range(-3, 3));
            Instantiate(fireworks, fireworkPos, fireworks.transform.rotation);
        }
        AudioSource.PlayClipAtPoint(soundsLists.celebratory, transform.position);
        yield return new WaitForSeconds(0.2f);
        Instantiate(endGame);
        // Destroying the boss last also stops this coroutine, so nothing may follow it.
        Destroy(gameObject);
    }
    IEnumerator CameraShakeCharging()
    {
        while (currentState == BehaviourState.Charging)
        {
            cameraShake.UltimateShake();
            yield return new WaitForSeconds(0.3f);
        }

    }
    IEnumerator CameraShakeCollide()
    {
        // While ultimateShakeNow is set, CameraShake.Update shakes every frame. Here that runs at
        // strength 6 for 0.6 seconds, then the amount is left at 3.2.
        cameraShake.ultimateShakeNow = true;
        cameraShake.ultimateShakeAmt = 6f;
        yield return new WaitForSeconds(0.6f);
        cameraShake.ultimateShakeNow = false;
        cameraShake.ultimateShakeAmt = 3.2f;
    }
    public void BossEnrage()
    {
        // Once both thresholds have applied, later calls change nothing.
        if (isHealthHalf && isHealthQuarter) return;
        // The half check runs first. If health falls from 60% to 20% between calls, only the half
        // boost applies now and the quarter boost waits for the next call. Across both, idleTime
        // goes 3 to 2 to 1.5 and timeBetweenShots drops by 0.25 in total.
        if (_currentHealth / _maxHealth <= 0.5f && !isHealthHalf)
        {
            idleTime--;
            shootTimes += 2;
            spreadShotBulletAmount += 3;
            spreadShotAngle += 45;
            timeBetweenShots -= 0.15f;
            chargeSpeedMultiplier += 1;
            spawnCount += 1;

            isHealthHalf = true;
        }
        else if (_currentHealth / _maxHealth <= 0.25f && !isHealthQuarter)
        {
            idleTime -= 0.5f;
            shootTimes += 2;
            spreadShotBulletAmount += 4;
            spreadShotAngle += 60;
            timeBetweenShots -= 0.1f;
            chargeSpeedMultiplier += 1;
            spawnCount += 1;

            isHealthQuarter = true;
        }

    }
    private void RandomStateChange(int minValue, int maxValue)
    {
        // The maximum is exclusive, so callers pass one past the last state they want.
        nextState = (BehaviourState)Random.Range(minValue, maxValue);
    }
    private void SpawnAndDespawnOrb(bool isActive)
    {
        orb.SetActive(isActive);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Debris") || collision.gameObject.CompareTag("WorldBorders"))
        {
            if (currentState == BehaviourState.Moving)
            {
                // Making the target the current position ends the movement loop at its next check.
                newPos = transform.position;
            }
            else if (currentState == BehaviourState.Charging)
            {
                // Unlike the stay handler, this branch does not test isCharging, so each new
                // contact during the Charging state repeats the knock effects.
                AudioSource.PlayClipAtPoint(soundsLists.knock, transform.position);
                animator.SetInteger("State", 4);
                StartCoroutine(CameraShakeCollide());
                isCharging = false;
                GetComponent<AudioSource>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Repeats the enter logic every step while in contact, so a charge that starts against a wall
    /// stops at once; a charge already stopped is not stopped again.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Debris") || collision.gameObject.CompareTag("WorldBorders"))
        {
            if (currentState == BehaviourState.Moving)
            {
                newPos = transform.position;
            }
            else if (currentState == BehaviourState.Charging && isCharging)
            {
                AudioSource.PlayClipAtPoint(soundsLists.knock, transform.position);
                animator.SetInteger("State", 4);
                StartCoroutine(CameraShakeCollide());
                isCharging = false;
                GetComponent<AudioSource>().enabled = false;
            }
        }
    }
}
