using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shoots a full-circle spread when the player is in shot range and walks toward the player when
/// they are outside shot range but within 3.5 units.
/// </summary>
public class SpreadShooter : BulletPatterns
{
    public IMovement moveTowards;
    public GameObject bullet;
    public GameObject shadow;
    public int numberOfBullets;
    // Start is called before the first frame update
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        // The mover is added at runtime, so any value assigned in the Inspector is replaced here.
        moveTowards = gameObject.AddComponent<MoveTowardsStop>();
        shadow.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        ResetSliding();
        _distance = Vector2.Distance(transform.position, _playerTransform.position);

        if (isStunned)
        {
            // The argument scales with frame time, so the recovery step per frame grows with frame
            // length.
            ResetStun(10000 * Time.deltaTime);
            // StopCoroutine with a fresh enumerator does not match the running SpreadShot, so a
            // spread already started keeps firing; WindUpShot frees isNextEnter at its end.
            StopCoroutine(SpreadShot(bullet, spawnPoint.transform, numberOfBullets, 360, true));
        }
        //When in range of person to shoot
        if (_distance < shotRange)
        {
            // Started every frame in range, but WindUpShot does nothing while isNextEnter is
            // false, so only one wind-up runs at a time.
            StartCoroutine(WindUpShot());
        }
        //If person is out of shooting range but is within distance to move to
        if (isNextEnter && _distance > shotRange && _distance < 3.5f && !isStunned)
        {

            // State 4 is left untouched here so its animation is not overwritten by the walk
            // state.
            if (animator.GetInteger("State") != 4)
            {
                animator.SetInteger("State", 1);
            }
            UpdateAnimation(_playerTransform.position, offSetValue, false, false);
            moveTowards.Move(_movementSpeed, _distance, _playerTransform.position, shotRange);
        }

    }
    private IEnumerator WindUpShot()
    {
        if (isNextEnter)
        {
            isNextEnter = false;

            if (animator.GetInteger("State") != 5 && animator.GetInteger("State") != 4)
            {
                animator.SetInteger("State", 0);
                UpdateAnimation(_playerTransform.position, offSetValue, false, false);
            }
            // The wait is shootInterval minus 0.4 s; an interval below 0.4 gives a negative wait,
            // which ends on the next frame.
            yield return new WaitForSeconds(shootInterval - 0.4f);
            if (animator.GetInteger("State") != 5 && !isStunned)
            {
                animator.SetInteger("State", 2);
            }
            yield return new WaitForSeconds(0.7f);
            if (animator.GetInteger("State") != 5 && !isStunned)
            {
                animator.SetInteger("State", 3);
                // 360 spreads numberOfBullets over a full circle; a stun during the wind-up skips
                // this shot.
                StartCoroutine(SpreadShot(bullet, spawnPoint.transform, numberOfBullets, 360, true));
            }
            yield return new WaitForSeconds(0.5f);
            if (animator.GetInteger("State") != 5 && !isStunned)
            {
                animator.SetInteger("State", 0);
            }
            // Set even when the shot was skipped, so a stunned cycle still frees the next wind-up.
            isNextEnter = true;
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        isNextEnter = true;
        animator.SetInteger("State", 1);
    }
}
