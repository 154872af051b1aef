/*
 * Supplies shared firing routines for shooters derived from Entities. Each one spawns projectiles
 * at a spawn transform and pushes them with projectileSpeed. BasicShoot, RapidShot and SpreadShot
 * are gated by canShoot and start the Interval cooldown. DirectedSpreadShot ignores both. The
 * spread routines aim by rotating the spawn transform itself and leave it turned, so callers
 * re-aim before reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletPatterns : Entities
{
    [Header("Shooting Variables")]
    public float shootInterval;
    public float shotRange;
    public float projectileSpeed;
    public bool isShooting;
    protected bool isEnter = true;
    public bool isNextEnter = true;

    public void BasicShoot(GameObject projectile, Transform spawnPointTrans)
    {
        if (canShoot)
        {
            PlayShootSound(gameObject.name);
            GameObject bullet = Instantiate(projectile, spawnPointTrans.position, spawnPointTrans.rotation);
            Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();
            // directionToShoot comes from the base class and is normalised, so speed alone sets
            // the push.
            rb.AddForce(directionToShoot.normalized * projectileSpeed);
            StartCoroutine(Interval());
        }
    }
    public IEnumerator RapidShot(GameObject projectile, Transform spawnPointTrans, int numberOfBullets, float delayBetweenShots)
    {
        if (canShoot)
        {
            for (int i = 0; i < numberOfBullets; i++)
            {
                // A stun ends the volley through yield break, which skips the cooldown below.
                if (isStunned) yield break;
                yield return new WaitForSeconds(0.1f);
                PlayShootSound(gameObject.name);
                GameObject bullet = Instantiate(projectile, spawnPointTrans.position, spawnPointTrans.rotation);
                Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();
                rb.AddForce(directionToShoot.normalized * projectileSpeed, ForceMode2D.Force);
                yield return new WaitForSeconds(delayBetweenShots);
            }
            // The cooldown starts only after the full volley. Each bullet takes 0.1 seconds plus
            // delayBetweenShots.
            StartCoroutine(Interval());
        }
    }
    public IEnumerator DirectedSpreadShot(GameObject projectile, Transform spawnPointTrans, int numberOfBullets, float firingAngle)
    {
        // Example: 90 degrees and 6 bullets give a 15 degree step. The spawn point is first turned
        // +52.5 degrees, then turned 15 degrees back before each shot, so the fan is centred.
        float angleStep = firingAngle / numberOfBullets;
        float angle = spawnPointTrans.eulerAngles.z + (firingAngle + angleStep) / 2;
        spawnPointTrans.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        PlayShootSound(gameObject.name);
        for (int i = 1; i <= numberOfBullets; i++)
        {
            angle = spawnPointTrans.eulerAngles.z - angleStep;
            spawnPointTrans.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            GameObject bullet = Instantiate(projectile, spawnPointTrans.position, spawnPointTrans.rotation);
            Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();
            // Bullets are pushed along the spawn point's right axis, while SpreadShot uses its up
            // axis.
            rb.AddForce(spawnPointTrans.right * projectileSpeed, ForceMode2D.Force);
        }
        // The spawn point ends turned back by half of (firingAngle minus the step), which is -37.5
        // degrees for the 90 degree example.
        yield break;
    }
    public IEnumerator SpreadShot(GameObject projectile, Transform spawnPointTrans, int numberOfBullets, float firingAngle, bool isMob = false)
    {
        yield return new WaitForSeconds(0f);

        if (canShoot)
        {
            PlayShootSound(gameObject.name);
            for (int i = 1; i <= numberOfBullets; i++)
            {
                // break leaves only the loop, so a stun still starts the cooldown.
                if (isStunned) break;
                // The fan is not centred. With 90 degrees and 4 bullets, shots go out at +22.5,
                // +45, +67.5 and +90, and the spawn point keeps the last turn.
                float angleStep = firingAngle / numberOfBullets;
                // Each bullet turns the spawn point one more step, so the volley starts from its aim.
                float angle = spawnPointTrans.eulerAngles.z + angleStep;
                spawnPointTrans.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                GameObject bullet = Instantiate(projectile, spawnPointTrans.position, spawnPointTrans.rotation);
                Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();
                rb.AddForce(spawnPointTrans.up * projectileSpeed);
            }
            StartCoroutine(Interval());
        }
    }

    IEnumerator Interval()
    {
        // canShoot stays false for shootInterval seconds, which gates every routine here except
        // DirectedSpreadShot.
        canShoot = false;
        yield return new WaitForSeconds(shootInterval);
        canShoot = true;
    }
}
