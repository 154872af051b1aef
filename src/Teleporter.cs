/*
 * Enemy that, when not stunned and within shotRange of the player, runs TeleportDelayShoot: a
 * one-second pause, a wind-up of 1.5 to 2.2 seconds, five aimed shots, then a blink to a random
 * point within 2 units of its start. isTeleport stops a second cycle while one runs, even though
 * Update calls StartCoroutine every frame in range. ResetStun wears off a stun, and OnEnable
 * clears the flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Teleporter : BulletPatterns
{

    public GameObject bullet;
    public int numberOfBullets;
    public bool isTeleport;
    [Header ("Vfx")]
    public GameObject appearVfx;

    public float idleDuration;

    public Vector2 startingPos = Vector2.zero;
    public Vector2 newPos = Vector2.zero;


    private void Start()
    {
        startingPos = transform.position;
       animator = gameObject.GetComponent<Animator>();
    }
    private void Update()
    {
        _distance = Vector2.Distance(transform.position, _playerTransform.position);
        ResetSliding();

        if (!isStunned)
        {
            if (_distance < shotRange)
            {
                StartCoroutine(TeleportDelayShoot());
            }
        }
        else
        {
            // Passes a fresh enumerator, not the running one, so this does not halt a cycle; the
            // stun check inside TeleportDelayShoot ends it instead.
            StopCoroutine(TeleportDelayShoot());
            ResetStun(25000 * Time.deltaTime);
        }

        if(animator.GetInteger("State") == 0)
        {
            // Counts frames in State 0 and is not reset here, so after 200 of them a cycle is
            // tried on every idle frame in range.
            idleDuration++;
            if(idleDuration > 200 && _distance < shotRange)
            {
                StartCoroutine(TeleportDelayShoot());
            }
        }
        



    }

    public IEnumerator TeleportDelayShoot()
    {
        if (!isTeleport )
        {
          
            isTeleport = true;
            yield return new WaitForSeconds(1f);
            UpdateAnimation(_playerTransform.position, Vector2.zero, false, false);
            animator.SetInteger("State", 2);
            yield return new WaitForSeconds(Random.Range(1.5f,2.2f));

            //If Stunned, stop
            if (isStunned || animator.GetInteger("State") == 4)
            {
               
                // Clears only the cycle's lock, so the hit and the stun stand and the next Update in
                // range can start a new cycle.
                isTeleport = false;
                yield break;
            }

         
            animator.SetInteger("State", 3);

            AimPerson(90);

            for (int i = 0; i < 5; i++)
            {
                BasicShoot(bullet, spawnPoint.transform);
                yield return new WaitForSeconds(0.02f);
            }
            yield return new WaitForSeconds(0.2f);
            animator.SetInteger("State", 0);
            yield return new WaitForSeconds(0.6f);



            animator.SetInteger("State", 1);
            yield return new WaitForSeconds(1f);

            // Measured from startingPos, saved in Start, so the enemy keeps landing within 2 units
            // of its origin instead of drifting.
            newPos = startingPos + Random.insideUnitCircle * 2;
            yield return new WaitForSeconds(0.5f);
            Instantiate(appearVfx, newPos, appearVfx.transform.rotation);
            transform.position = newPos;
            isTeleport = false;
        }
    }
    public override void OnEnable()
    {
        Reset();

    }

    public void Reset()
    {
        base.OnEnable();
        canShoot = true;
        isNextEnter = true;
        isTeleport = false;
        animator.SetInteger("State", 0);
    }
}
