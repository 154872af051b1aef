/*
 * Checks the ordinary enemies, their respawning and room spawning, and the level triggers the
 * player walks into. Each test starts a fresh level with Play.Start and places objects with Level
 * helpers. It then advances time with Engine.Step or Engine.Run and asserts on health, Animator
 * State, Rigidbody2D velocity and the number of named clones. Shooter turns an enemy from AddEnemy
 * into a configured shooter; each caller still sets its bullet and activates it. The later tests
 * follow the player through the room spawner, a room limit and a teleport rock.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void HurtStunsKnocksBackAndTheLastBlowKillsAndQueuesTheEnemy()
    {
        Level l = Play.Start();
        // The player sits to the left at x -5, so the knockback pushes the slime right, giving a
        // positive x velocity.
        l.player.transform.position = new Vector3(-5, 0, 0);
        Entities slime = l.slime.GetComponent<Entities>();
        Animator anim = l.slime.GetComponent<Animator>();
        SpriteRenderer sprite = l.slime.GetComponent<SpriteRenderer>();

        // Slime health starts at 150. One hit of 50 leaves 100, stuns the slime, sets State 4 and
        // spawns two Hit Effect clones.
        slime.GetHurt(50);
        Assert.Equal(100, slime._currentHealth);
        Assert.Equal(4, anim.GetInteger("State"));
        Assert.True(slime.isStunned);
        Assert.Equal(2, Play.Count("Hit Effect(Clone)"));
        Engine.Step();
        Assert.True(l.slime.GetComponent<Rigidbody2D>().velocity.x > 0);
        // The sprite's green channel is still 1 at 0.15 s and 0 by 0.25 s, when the knockback has
        // also stopped. The stun ends within five more seconds and State returns to 0.
        Engine.Run(0.15f);
        Assert.Equal(1, sprite.color.g);
        Engine.Run(0.1f);
        Assert.Equal(0, sprite.color.g);
        Assert.True(l.slime.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
        Engine.Run(5);
        Assert.False(slime.isStunned);
        Assert.Equal(0, anim.GetInteger("State"));

        // Two more hits of 50, 0.25 s apart, take the remaining 100 to 0. The slime gets State 5,
        // three Mana Orb clones appear and its collider is turned off.
        slime.GetHurt(50);
        Engine.Run(0.25f);
        slime.GetHurt(50);
        Assert.Equal(0, slime._currentHealth);
        Assert.Equal(5, anim.GetInteger("State"));
        Assert.Equal(3, Play.Count("Mana Orb(Clone)"));
        Assert.False(slime.colliderBox.enabled);
        // At 0.5 s the dead slime is in the respawn queue but still active. By 0.9 s it is
        // deactivated with its sprite off.
        Engine.Run(0.5f);
        Assert.Contains(l.slime, l.respawn.deadEnemies);
        Assert.True(l.slime.activeSelf);
        Engine.Run(0.4f);
        Assert.False(l.slime.activeSelf);
        Assert.False(sprite.enabled);
    }

    /// <summary>
    /// Adds an enemy of type T at (x, y) and sets its range, its interval and a bullet speed of 10.
    /// </summary>
    static T Shooter<T>(Level l, string name, float x, float y, float shotRange, float interval) where T : BulletPatterns
    {
        T shooter = l.AddEnemy<T>(name, x, y);
        shooter.shotRange = shotRange;
        shooter.shootInterval = interval;
        shooter.projectileSpeed = 10;
        return shooter;
    }

    [Fact]
    public void DeadEnemiesComeBackOneAtATimeAtARift()
    {
        Level l = Play.Start();
        // The player is far off at x -20, so neither slime reaches it during the waits.
        l.player.transform.position = new Vector3(-20, 0, 0);
        l.respawn.enabled = true;
        Entities second = l.AddEnemy<MeleeSlime>("Slime", 2.5f, 2);
        second.gameObject.SetActive(true);
        Engine.Step();
        Entities first = l.slime.GetComponent<Entities>();
        // 150 kills a slime in one hit; the first dies before the second.
        first.GetHurt(150);
        second.GetHurt(150);
        // At 3.2 s both slimes are hidden, and at 3.3 s a Spawn Rift clone exists. At 3.5 s the
        // first is back with full 150 health, while the second still waits and the rift is gone.
        // 3.6 s later the second returns and the queue is empty.
        Engine.Run(3.2f);
        Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
        Engine.Run(0.1f);
        Assert.NotNull(GameObject.Find("Spawn Rift(Clone)"));
        Engine.Run(0.2f);
        Assert.True(first.gameObject.activeSelf);
        Assert.True(first.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(150, first._currentHealth);
        Assert.False(second.gameObject.activeSelf);
        Assert.Null(GameObject.Find("Spawn Rift(Clone)"));
        Engine.Run(3.6f);
        Assert.True(second.gameObject.activeSelf);
        Assert.Empty(l.respawn.deadEnemies);
    }

    [Fact]
    public void MeleeSlimeChasesWithinRangeAndHurtsOnContact()
    {
        Level l = Play.Start();
        // At x 5 the slime doesn't move in 0.5 s. At x 3 it chases and is near x 2 a second later.
        l.slime.transform.position = new Vector3(5, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal(5, l.slime.transform.position.x);
        l.slime.transform.position = new Vector3(3, 0, 0);
        Engine.Run(1);
        Assert.Equal(2, l.slime.transform.position.x, 1);
        // Health is still 6 at this point and drops to 5 two seconds on.
        Assert.Equal(6, l.stats.health);
        Engine.Run(2);
        Assert.Equal(5, l.stats.health);
    }

    [Fact]
    public void BasicShooterWandersNearItsSpawnAndShootsInRangeButNotWhileStunnedThenAgain()
    {
        Level l = Play.Start(withSlime: false);
        // With the player out of range at x 20, three seconds of wandering move the shooter off
        // its spawn (0, 5), but within 2 on each axis.
        l.player.transform.position = new Vector3(20, 0, 0);
        Enemy shooter = Shooter<Enemy>(l, "BasicShooter", 0, 5, 4, 1);
        shooter.bullet = l.bullet;
        shooter.gameObject.SetActive(true);
        Engine.Run(3);
        Vector2 pos = shooter.transform.position;
        Assert.True(pos != new Vector2(0, 5));
        Assert.True(Mathf.Abs(pos.x) <= 2 && Mathf.Abs(pos.y - 5) <= 2);

        // The player 3 to the left is inside shotRange 4. The shooter is in State 2 after 1.2 s
        // and State 3 at 1.6 s with a bullet flying left, and there are two bullets 2.1 s later.
        l.player.transform.position = shooter.transform.position + new Vector3(-3, 0, 0);
        Animator anim = shooter.GetComponent<Animator>();
        Engine.Run(1.2f);
        Assert.Equal(2, anim.GetInteger("State"));
        Engine.Run(0.4f);
        Assert.Equal(3, anim.GetInteger("State"));
        Assert.True(GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody2D>().velocity.x < 0);
        Engine.Run(2.1f);
        Assert.Equal(2, Play.Count("Bullet(Clone)"));

        // Hit just after its shot: no shot while stunned, then it shoots again.
        shooter.GetHurt(10);
        // Two seconds of stun bring no new bullet; seven more seconds bring exactly one, for three
        // in all.
        Engine.Run(2);
        Assert.Equal(2, Play.Count("Bullet(Clone)"));
        Engine.Run(7);
        Assert.Equal(3, Play.Count("Bullet(Clone)"));
    }

    [Fact]
    public void BulletsHurtThePlayerUnlessSpinningAndBreakOnWalls()
    {
        Level l = Play.Start(withSlime: false);
        // A bullet made on the player at the origin hits at once: health goes from 6 to 5 and the
        // bullet is destroyed.
        GameObject hit = Object.Instantiate(l.bullet, new Vector3(0, 0, 0), Quaternion.identity);
        Engine.Run(0.05f);
        Assert.Equal(5, l.stats.health);
        Assert.True(hit == null);
        // Attack.isSpinning is static and is cleared by Play.Start. While it is set, a bullet on
        // the player survives.
        Attack.isSpinning = true;
        GameObject reflected = Object.Instantiate(l.bullet, new Vector3(0, 0, 0), Quaternion.identity);
        Engine.Run(0.05f);
        Assert.True(reflected != null);
        // A wall named Rock and tagged Debris at (5, 0) destroys a bullet placed on it.
        l.AddWall("Rock", "Debris", 5, 0, 1, 1);
        GameObject blocked = Object.Instantiate(l.bullet, new Vector3(5, 0, 0), Quaternion.identity);
        Engine.Run(0.05f);
        Assert.True(blocked == null);
    }

    [Fact]
    public void SpreadShooterFiresAFullCircleWalksTowardAPlayerJustOutOfRangeAndKeepsItsIntervalAfterAStun()
    {
        Level l = Play.Start(withSlime: false);
        SpreadShooter shooter = Shooter<SpreadShooter>(l, "SpreadShooter", 3, 0, 4, 1);
        shooter.bullet = l.bullet;
        shooter.numberOfBullets = 6;
        shooter.shadow = Level.Make("Shadow", shooter.transform);
        shooter.shadow.AddComponent<SpriteRenderer>();
        // The circle starts from the spawn point's turn: 30 degrees and 60 degree steps give one
        // bullet straight left.
        shooter.spawnPoint.transform.rotation = Quaternion.AngleAxis(30, Vector3.forward);
        shooter.gameObject.SetActive(true);
        Engine.Run(1.5f);
        var bullets = Play.All("Bullet(Clone)");
        Assert.Equal(6, bullets.Count);
        Assert.Contains(bullets, b => Vector2.Distance(b.GetComponent<Rigidbody2D>().velocity.normalized, new Vector2(-1, 0)) < 0.01f);
        Assert.Contains(bullets, b => b.GetComponent<Rigidbody2D>().velocity.x > 0.1f);
        Assert.Contains(bullets, b => b.GetComponent<Rigidbody2D>().velocity.x < -0.1f);

        // With shotRange 2, the player at the origin, 3 away, is just out of range, so within 0.5
        // s the shooter walks left past x 2.9.
        shooter.shotRange = 2;
        Engine.Run(0.5f);
        Assert.True(shooter.transform.position.x < 2.9f);

        // A stun fires nothing, and after it the spreads keep their interval.
        shooter.shotRange = 6;
        shooter.GetHurt(10);
        Engine.Run(2.5f);
        Assert.Equal(6, Play.Count("Bullet(Clone)"));
        Engine.Run(3.5f);
        Assert.Equal(18, Play.Count("Bullet(Clone)"));
    }

    [Fact]
    public void TeleporterFiresFiveAimedBulletsJumpsNearItsStartAndAHitInItsWindUpStands()
    {
        Level l = Play.Start(withSlime: false);
        // With interval 0, range 5 and the player 3 to the left, five bullets appear within 3.5 s,
        // all flying left.
        Teleporter teleporter = Shooter<Teleporter>(l, "Teleporter", 3, 0, 5, 0);
        teleporter.bullet = l.bullet;
        teleporter.appearVfx = l.Prefab("Appear VFX");
        teleporter.gameObject.SetActive(true);
        Engine.Run(3.5f);
        var bullets = Play.All("Bullet(Clone)");
        Assert.Equal(5, bullets.Count);
        Assert.All(bullets, b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.x < 0));
        // 2.5 s later the teleporter has jumped: an Appear VFX clone exists and it stands within 2
        // of its start (3, 0).
        Engine.Run(2.5f);
        Assert.NotNull(GameObject.Find("Appear VFX(Clone)"));
        Assert.True(Vector2.Distance(teleporter.transform.position, new Vector2(3, 0)) <= 2);

        // A hit during the next wind-up stands: the volley is cut and the stun holds.
        Engine.Run(1);
        Assert.Equal(2, teleporter.GetComponent<Animator>().GetInteger("State"));
        // Hurt in State 2, its health goes from 150 to 140, and it is still stunned two seconds
        // later.
        teleporter.GetHurt(10);
        Engine.Run(2);
        Assert.Equal(140, teleporter._currentHealth);
        Assert.True(teleporter.isStunned);
    }

    [Fact]
    public void TurretFiresAimedBulletsNoFasterThanItsIntervalAndTurnsToFace()
    {
        Level l = Play.Start(withSlime: false);
        Turret turret = Shooter<Turret>(l, "turret shooter", 4, 0, 5, 0.5f);
        turret.bullet = l.bullet;
        GameObject head = Level.Make("Turret Head", turret.transform);
        head.AddComponent<RotateToFace>().target = l.player;
        turret.gameObject.SetActive(true);
        // With interval 0.5 there is one bullet at 0.3 s, flying left, and two at 0.6 s. The
        // head's RotateToFace has turned its up vector to (-1, 0).
        Engine.Run(0.3f);
        Assert.Equal(1, Play.Count("Bullet(Clone)"));
        Assert.True(GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody2D>().velocity.x < 0);
        Engine.Run(0.3f);
        Assert.Equal(2, Play.Count("Bullet(Clone)"));
        Assert.True((Vector2)head.transform.up == new Vector2(-1, 0));
    }

    [Fact]
    public void EnemiesHurtOnTouchUnlessStunnedAndAChargingBossPullsThePlayerIn()
    {
        Level l = Play.Start(withSlime: false);
        // Range 0 keeps the turret from shooting, so only touch hurts: 0.3 from the player, it
        // takes a heart within 0.05 s.
        Turret turret = Shooter<Turret>(l, "turret shooter", 0.3f, 0, 0, 1);
        turret.gameObject.SetActive(true);
        Engine.Run(0.05f);
        Assert.Equal(5, l.stats.health);
        // While isStunned is set, touch deals no damage for 2.5 s; once it is cleared, the next
        // touch takes health to 4.
        turret.isStunned = true;
        Engine.Run(2.5f);
        Assert.Equal(5, l.stats.health);
        turret.isStunned = false;
        Engine.Run(0.05f);
        Assert.Equal(4, l.stats.health);

        // A charging boss just above the player, at y 0.5, gives the player an upward velocity.
        Boss1 boss = l.AddBoss();
        boss.transform.position = new Vector3(0, 0.5f, 0);
        boss.gameObject.SetActive(true);
        boss.isCharging = true;
        Engine.Run(0.05f);
        Assert.True(l.player.GetComponent<Rigidbody2D>().velocity.y > 0);
    }

    [Fact]
    public void RoomsSpawnHiddenClonesAndEnteringARoomShowsOnlyItsOwn()
    {
        MeleeSlime[] templates = new MeleeSlime[2];
        Level l = Play.Start(withSlime: false, setup: level =>
        {
            templates[0] = level.AddEnemyPrefab<MeleeSlime>("Slime");
            templates[1] = level.AddEnemyPrefab<MeleeSlime>("Slime");
            level.spawner.room1SpawnList.Add(templates[0].gameObject);
            level.spawner.room1SpawnList.Add(templates[1].gameObject);
            level.spawner.room2SpawnList.Add(templates[0].gameObject);
        });
        // Clones follow the templates in each list. Room 1 holds two templates and then two
        // clones, read with GetRange(2, 2); room 2 holds one template and then one clone.
        var room1 = l.spawner.room1SpawnList.GetRange(2, 2);
        GameObject room2Clone = l.spawner.room2SpawnList[1];
        Assert.Equal(2, l.spawner.room2SpawnList.Count);
        // Clones start inactive: room 1's within x -3..3 and y 8..12, room 2's within x 17..23.
        Assert.All(room1, e => Assert.False(e.activeSelf));
        Assert.All(room1, e => Assert.InRange(e.transform.position.x, -3, 3));
        Assert.All(room1, e => Assert.InRange(e.transform.position.y, 8, 12));
        Assert.InRange(room2Clone.transform.position.x, 17, 23);

        // A clone whose sprite is off stays hidden when its room is entered.
        room1[1].GetComponent<SpriteRenderer>().enabled = false;
        // An area named Room 1 tagged SpawnTrigger, on the player, shows room 1's visible clone
        // but not room 2's. Entering Room 2 then hides room 1's clone and shows room 2's.
        l.AddArea("Room 1", "SpawnTrigger", 0, 0, 1, 1);
        Engine.Run(0.05f);
        Assert.True(room1[0].activeSelf);
        Assert.False(room1[1].activeSelf);
        Assert.False(room2Clone.activeSelf);
        l.AddArea("Room 2", "SpawnTrigger", 0, 0, 1, 1);
        Engine.Run(0.05f);
        Assert.False(room1[0].activeSelf);
        Assert.True(room2Clone.activeSelf);
    }

    [Fact]
    public void RoomLimitSetsTheCameraLimitsAndCheckpointAndTogglesItsEvents()
    {
        Level l = Play.Start(withSlime: false);
        GameObject gate = Level.Make("Gate");
        // Touching the limit at (0.5, 0.5) copies both limits to the camera, makes that point the
        // respawn point and deactivates the gate passed in.
        l.AddRoomLimit(0.5f, 0.5f, new Vector2(-4, 4), new Vector2(-2, 2), false, gate);
        Engine.Run(0.05f);
        Assert.True(l.cameraFollow.xRoomLimits == new Vector2(-4, 4));
        Assert.True(l.cameraFollow.yRoomLimits == new Vector2(-2, 2));
        Assert.True(l.movement.spawnPoint == new Vector2(0.5f, 0.5f));
        Assert.False(gate.activeSelf);
    }

    [Fact]
    public void TeleportRockCarriesThePlayerOnceItsAnimatorIsOn()
    {
        Level l = Play.Start(withSlime: false);
        // The rock at (3, 0) leads to (30, 10). With its Animator off, standing on it leaves
        // movement enabled.
        TeleportRock rock = l.AddTeleportRock("TeleportRockTutorial", 3, 0, new Vector2(30, 10));
        GameObject background = Level.Make("BG0");
        l.player.transform.position = new Vector3(3, 0, 0);
        Engine.Run(0.1f);
        Assert.False(l.movement.enabled == false);
        // With the Animator on, the player steps off and back onto the rock to enter its trigger
        // again. Movement stops, a Teleport VFX clone appears and respawn is enabled.
        rock.GetComponent<Animator>().enabled = true;
        l.player.transform.position = new Vector3(0, 0, 0);
        Engine.Run(0.1f);
        l.player.transform.position = new Vector3(3, 0, 0);
        Engine.Run(0.05f);
        Assert.False(l.movement.enabled);
        Assert.NotNull(GameObject.Find("Teleport VFX(Clone)"));
        Assert.True(l.respawn.enabled);
        Engine.Run(0.8f);
        while ((Vector2)l.player.transform.position != new Vector2(30, 10)) Engine.Step();
        Assert.True(Vector2.Distance(l.mainCamera.transform.position, new Vector2(30, 10)) < 0.5f);
        Assert.Equal(-10, l.mainCamera.transform.position.z);
        Assert.NotNull(GameObject.Find("TransitionScreen 1(Clone)"));
        Assert.False(l.movement.enabled);
        Engine.Run(1);
        Assert.True(l.movement.enabled);
        Assert.True(background == null);
    }
}
