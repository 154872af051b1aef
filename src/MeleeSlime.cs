/*
 * Drives a melee enemy that chases the player through an added MoveTowards component, with a stop
 * distance of 0, while not stunned. While stunned it only counts down its stun. Contact with the
 * player deals 1 damage on every physics step of the touch, unless the slime is stunned or
 * Attack.isSpinning is set.
 */
using UnityEngine;

public class MeleeSlime : Entities
{
    public IMovement moveTowards;
    // Start is called before the first frame update
    void Start()
    {
        animator = this.gameObject.GetComponent<Animator>();
        moveTowards = gameObject.AddComponent<MoveTowards>();
        rb = GetComponent<Rigidbody2D>();

    }

    // Update is called once per frame
    void Update()
    {
        ResetSliding();
        _distance = Vector2.Distance(transform.position, _playerTransform.position);
        if (!isStunned)
        {

            // Facing uses offSetValue from the base class so the sprite turns toward the player.
            UpdateAnimation(_playerTransform.position, offSetValue);
            moveTowards.Move(_movementSpeed, _distance, _player.transform.position, 0);
        }
        else
        {
            ResetStun(15000 * Time.deltaTime);
        }
    }
    public override void OnEnable()
    {
        base.OnEnable();
        animator.SetInteger("State", 1);
    }
    void OnCollisionStay2D(Collision2D coll)

    {
        if (coll.gameObject.tag == "Player" && !isStunned && !Attack.isSpinning)
        {
            // Damage repeats every step while touching, so a long contact deals damage many times.
            _player.GetComponent<PlayerStats>().TakeDamage(1);
        }
    }
}
