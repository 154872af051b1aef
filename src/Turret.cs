using UnityEngine;

/// <summary>
/// Fires one aimed bullet every frame while in range; numberOfBullets and delayBetweenShots are not
/// read here.
/// </summary>
public class Turret : BulletPatterns
{
    public GameObject bullet;
    public int numberOfBullets = 3;
    public float delayBetweenShots = 5f;
    public Vector2 spawnLocation = Vector2.zero;



    //Basic Shoot for now
    void Update()
    {
        _distance = Vector2.Distance(transform.position, _playerTransform.position);
    
        if (_distance < shotRange)
        {
            AimPerson(90);
            BasicShoot(bullet, spawnPoint.transform);
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        isNextEnter = true;
    }
}
