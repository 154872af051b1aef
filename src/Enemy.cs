/*
 * Drives a ranged enemy. Out of shotRange it wanders using an added Wanderer component. In range
 * it runs WindUpShoot, a timed wind-up, shot and recovery cycle, with isNextEnter as the lock that
 * also pauses wandering. Animator state values double as signals: states 4 and 5, set from outside
 * this class, cancel parts of the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : BulletPatterns
{
    public GameObject bullet;
    public IMovement wanderer;
    // Start is called before the first frame update
    void Start()
    {
        animator = this.gameObject.GetComponent<Animator>();
        wanderer = gameObject.AddComponent<Wanderer>();
    }

    void LateUpdate()
    {
        // The wanderer moves only while the enemy is out of range and no shot cycle holds the
        // lock.
        if (_distance > shotRange && isNextEnter)
            wanderer.Move(_movementSpeed, _distance, _playerTransform.position, shotRange);
    }

    void Update()
    {
        ResetSliding();
        _distance = Vector2.Distance(transform.position, _playerTransform.position);
        if (!isStunned)
        {
            if (isNextEnter && _distance < shotRange)
                StartCoroutine(WindUpShoot());
        }
        else
        {
            ResetStun(25000 * Time.deltaTime);
            StopCoroutine(WindUpShoot());
        }
        if (_distance > shotRange && isNextEnter)
        {
            animator.SetInteger("State", 1);

            // Faces the point the Wanderer is heading for.
            UpdateAnimation(gameObject.GetComponent<Wanderer>().newPosition);
        }

    }
    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "WorldBorders" || coll.gameObject.tag == "EnemyTarget")
        {
            // Borders and other enemy targets make the Wanderer's changeLocation equal "Start".
            gameObject.GetComponent<Wanderer>().changeLocation = "Start";
        }
    }

    /// <summary>
    /// A shot cycle, with isNextEnter as the lock. States 4 and 5, set from outside, cancel the
    /// remaining steps. The early exit frees the lock, and after the shot the lock is freed unless
    /// the state is 5.
    /// </summary>
    IEnumerator WindUpShoot()
    {
        if (isNextEnter)
        {
            isNextEnter = false;

            UpdateAnimation(_playerTransform.position);
            // The enemy waits shootInterval facing the player before the wind-up animation starts.
            yield return new WaitForSeconds(shootInterval);
            if (animator.GetInteger("State") != 5 && animator.GetInteger("State") != 4)
                animator.SetInteger("State", 2);
            yield return new WaitForSeconds(0.5f);
            if (animator.GetInteger("State") != 5)
            {
                if (animator.GetInteger("State") == 4 || animator.GetInteger("State") != 2) { isNextEnter = true; yield break; }
                // Fires only if the animator is still in the wind-up state 2, after the enemy has
                // re-aimed with a 90 degree offset.
                AimPerson(90f);
                BasicShoot(bullet, spawnPoint.transform);
                animator.SetInteger("State", 3);
            }

            yield return new WaitForSeconds(0.1f);
            if (animator.GetInteger("State") != 5 && animator.GetInteger("State") != 4)
                animator.SetInteger("State", 1);
            yield return new WaitForSeconds(0.5f);
            if (animator.GetInteger("State") != 5)
                isNextEnter = true;
        }
    }
    public override void OnEnable()
    {
        base.OnEnable();
        // Clears the lock and resets the animator so an enabled enemy can shoot again even if a
        // cycle never finished.
        isNextEnter = true;
        animator.SetInteger("State", 1);
    }
}
