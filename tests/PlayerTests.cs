/*
 * Exercises the player: walking and the camera, aiming and the sword, combos, the HUD, dashing,
 * charge slashes and the spin, death and checkpoints, pickups, upgrades and debug keys. Each test
 * starts a fresh level with Play.Start and feeds input through the Input setters or Play's Click,
 * Press and Aim. It then runs the engine for set times and asserts on the Animator, the player's
 * stats, the HUD lists and named clones. Bar reads one mana bar's fill; in these tests each bar
 * holds 50 mana.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void WalkMovesThePlayerAndTheCameraFollowsWithinItsLimits()
    {
        Level l = Play.Start(withSlime: false);
        Animator anim = l.player.GetComponent<Animator>();
        Input.SetAxisRaw("Horizontal", 1);
        Input.SetAxisRaw("Vertical", -1);
        Engine.Run(1);
        // At speed 1.75 for one second, each axis moves 1.75, so the diagonal is not scaled down.
        Assert.Equal(1.75f, l.player.transform.position.x, 1);
        Assert.Equal(-1.75f, l.player.transform.position.y, 1);
        Assert.True(anim.GetBool("isWalking"));
        Assert.Equal(1, anim.GetFloat("moveX"));
        Assert.Equal(-1, anim.GetFloat("moveY"));

        // The cursor far right: the camera stops offSet.x ahead of the player, then at the room's limit.
        Input.SetAxisRaw("Horizontal", 0);
        Input.SetAxisRaw("Vertical", 0);
        Input.mousePosition = new Vector3(1920, 540, 0);
        Engine.Run(4);
        Assert.False(anim.GetBool("isWalking"));
        Vector3 cam = l.mainCamera.transform.position;
        // With the player still and the cursor at the right edge, the camera settles 2 ahead on x
        // and level on y. A right limit of 3 then holds it at x 3.
        Assert.Equal(l.player.transform.position.x + 2, cam.x, 2);
        Assert.Equal(l.player.transform.position.y, cam.y, 1);
        l.cameraFollow.xRoomLimits = new Vector2(-10, 3);
        Engine.Run(2);
        Assert.Equal(3, l.mainCamera.transform.position.x, 2);
    }

    [Fact]
    public void AimMovesTheCrosshairAndTurnsTheSwordHitbox()
    {
        Level l = Play.Start(withSlime: false);
        Vector3 p = l.player.transform.position;
        // Aiming 2 above hides the cursor, puts the crosshair there and sets North, with the sword
        // hitbox 0.3 above the player. (-2, 1) then gives West and (1, -1) gives South.
        Play.Aim(p + new Vector3(0, 2, 0));
        Assert.False(Cursor.visible);
        Assert.True(CursorFollow.offSetPos == new Vector2(0, 2));
        Assert.True((Vector2)l.crossHair.transform.position == new Vector2(p.x, p.y + 2));
        Assert.Equal("North", Attack.direction);
        Assert.True((Vector2)l.sword.transform.position == new Vector2(p.x, p.y + 0.3f));
        Play.Aim(p + new Vector3(-2, 1, 0));
        Assert.Equal("West", Attack.direction);
        Assert.True((Vector2)l.sword.transform.position == new Vector2(p.x - 0.3f, p.y));
        Play.Aim(p + new Vector3(1, -1, 0));
        Assert.Equal("South", Attack.direction);
        Assert.Equal(new Vector2(0.7f, 0.7f), l.sword.GetComponent<BoxCollider2D>().size);
    }

    [Fact]
    public void SwordComboHitsTheEnemyInReachAndResets()
    {
        Level l = Play.Start();
        // The slime at x 0.6 is within reach of a swing aimed right; slime health starts at 150.
        l.slime.transform.position = new Vector3(0.6f, 0, 0);
        Animator anim = l.player.GetComponent<Animator>();
        Entities slime = l.slime.GetComponent<Entities>();
        Play.Aim(new Vector3(3, 0, 0));
        Play.Click();
        // The click starts the attack and sets moveSpeed to 0. 0.1 s later the slime is at 100 and
        // the camera shakes, and by 0.15 s the player lunges right.
        Assert.True(anim.GetBool("isAttacking"));
        Assert.Equal(0, l.movement.moveSpeed);
        Engine.Run(0.1f);
        Assert.Equal(100, slime._currentHealth);
        Assert.True(l.cameraShake.shakeNow);
        Engine.Run(0.05f);
        Assert.True(l.player.GetComponent<Rigidbody2D>().velocity.x > 0);

        // A click during the swing sets Combo2, and one 0.3 s later sets Combo3 with clickNumber
        // at 3. A second without clicks clears all three flags, restores moveSpeed 1.75 and resets
        // clickNumber.
        Play.Click();
        Assert.True(anim.GetBool("Combo2"));
        Engine.Run(0.3f);
        Play.Click();
        Assert.True(anim.GetBool("Combo3"));
        Assert.Equal(3, l.movement.clickNumber);

        Engine.Run(1);
        Assert.False(anim.GetBool("isAttacking"));
        Assert.False(anim.GetBool("Combo2"));
        Assert.False(anim.GetBool("Combo3"));
        Assert.Equal(1.75f, l.movement.moveSpeed);
        Assert.Equal(0, l.movement.clickNumber);
    }

    [Fact]
    public void AComboSwingTurnedTheOtherWayHitsOnItsNewSide()
    {
        Level l = Play.Start();
        l.slime.transform.position = new Vector3(20, 0, 0);
        Play.Aim(new Vector3(3, 0, 0));
        Play.Click();
        Engine.Run(0.2f);
        // The first swing misses the slime at x 20. The slime is moved to x -0.35 after aiming
        // left, so the second swing hits it on the new side, taking it from 150 to 100.
        Play.Aim(new Vector3(-3, 0, 0));
        l.slime.transform.position = new Vector3(-0.35f, 0, 0);
        Play.Click();
        Assert.True(l.player.GetComponent<Animator>().GetBool("Combo2"));
        Engine.Run(0.1f);
        Assert.Equal(100, l.slime.GetComponent<Entities>()._currentHealth);
    }

    [Fact]
    public void HudSetsTheCapsAndShowsHeartsAndManaBars()
    {
        Level l = Play.Start(withSlime: false);
        Assert.Equal(6, Rules.MAX_PLAYER_HEALTH);
        Assert.Equal(100, Rules.MAX_PLAYER_MANA);
        Assert.Equal(6, l.hud.heartsList.Count);
        Assert.Equal(2, l.hud.manaBarList.Count);
        // The setters clamp: 25 becomes 18 and -3 becomes 0. Both are set back to 6 and 100 for
        // the rest of the test.
        Rules.MAX_PLAYER_HEALTH = 25;
        Rules.MAX_PLAYER_MANA = -3;
        Assert.Equal(18, Rules.MAX_PLAYER_HEALTH);
        Assert.Equal(0, Rules.MAX_PLAYER_MANA);
        Rules.MAX_PLAYER_HEALTH = 6;
        Rules.MAX_PLAYER_MANA = 100;

        // The second hit comes while the player can't be damaged, so health drops once, from 6 to
        // 5. The sprite blinks within 20 frames, and after 2 s canDamage is back with the sprite
        // on.
        l.stats.TakeDamage(1);
        l.stats.TakeDamage(1);
        Assert.Equal(5, l.stats.health);
        Assert.Equal(5, l.hud.heartsList.Count);
        SpriteRenderer sprite = l.player.GetComponent<SpriteRenderer>();
        bool blinked = false;
        for (int i = 0; i < 20; i++, Engine.Step()) blinked |= !sprite.enabled;
        Assert.True(blinked);
        Engine.Run(2);
        Assert.True(l.stats.canDamage);
        Assert.True(sprite.enabled);

        // Healing stops at the maximum: 10 on 5 gives 6.
        l.stats.Heal(10);
        Assert.Equal(6, l.stats.health);
        Assert.Equal(6, l.hud.heartsList.Count);

        // At 50 per bar, 75 fills bar 0 and half of bar 1. Using 50 leaves 25, half of bar 0.
        l.stats.RegainMana(75);
        Assert.Equal(1, Bar(l, 0));
        Assert.Equal(0.5f, Bar(l, 1));
        l.stats.UseMana(50);
        Assert.Equal(0.5f, Bar(l, 0));
        Assert.Equal(0, Bar(l, 1));
    }

    [Fact]
    public void DashMakesThePlayerInvulnerableLeavesShadowsAndEndsEarlyInASubAttack()
    {
        Level l = Play.Start(withSlime: false);
        Animator anim = l.player.GetComponent<Animator>();
        Play.Aim(new Vector3(3, 0, 0));
        // The dash turns on isTeleport and the Invurnerable layer at once, and three Shadows Right
        // clones exist by 0.2 s. By 0.4 s the layer is back to Player while the dash and its
        // cooldown go on. By 1.1 s the player is past x 1 and can dash again.
        Play.Press(KeyCode.Space);
        Assert.True(anim.GetBool("isTeleport"));
        Assert.Equal(LayerMask.NameToLayer("Invurnerable"), l.player.layer);
        Engine.Run(0.2f);
        Assert.Equal(3, Play.Count("Shadows Right(Clone)"));
        Engine.Run(0.2f);
        Assert.Equal(LayerMask.NameToLayer("Player"), l.player.layer);
        Assert.True(anim.GetBool("isTeleport"));
        Assert.False(l.movement.canTeleport);
        Engine.Run(0.7f);
        Assert.True(l.player.transform.position.x > 1);
        Assert.False(anim.GetBool("isTeleport"));
        Assert.True(l.movement.canTeleport);

        // Entering a SubStateMonitor with attack set during a dash ends the dash within 0.35 s;
        // leaving it clears subAttack.
        SubStateMonitor airAttack = new SubStateMonitor { attack = true };
        Play.Press(KeyCode.Space);
        airAttack.OnStateEnter(anim, new AnimatorStateInfo(), 0);
        Engine.Run(0.35f);
        Assert.False(anim.GetBool("isTeleport"));
        airAttack.OnStateExit(anim, new AnimatorStateInfo(), 0);
        Assert.False(anim.GetBool("subAttack"));
    }

    [Fact]
    public void ReleasingTheChargeThrowsASlashBySizeAndCostsMana()
    {
        // Each case holds the right button with 100 mana, then checks the slash and the mana cost:
        // 0.5 s gives a small slash for 16, 1.2 s a medium one for 33 and 2.5 s a big one for 50.
        foreach (var (seconds, slash, cost) in new[] { (0.5f, "Small Slash(Clone)", 16), (1.2f, "Medium Slash(Clone)", 33), (2.5f, "Big Slash(Clone)", 50) })
        {
            Level l = Play.Start(withSlime: false);
            l.stats.RegainMana(100);
            Play.Aim(new Vector3(3, 0, 0));
            Input.SetMouseButton(1, true);
            Engine.Run(seconds);
            Assert.True(l.attack.ringGlow.activeSelf);
            Assert.True(l.hud.chargeBarValue > 0);
            Assert.True(l.hud.manaBarList[0].transform.Find("Charging Bar").GetComponent<Image>().fillAmount > 0);
            Input.SetMouseButton(1, false);
            // Release clears chargeBarValue and throws the slash toward the aim; the ring glow
            // goes one frame later.
            Engine.Step();
            Assert.Equal(100 - cost, l.stats.mana);
            Assert.Equal(0, l.hud.chargeBarValue);
            GameObject thrown = GameObject.Find(slash);
            Assert.True(thrown.GetComponent<Rigidbody2D>().velocity.x > 0);
            Engine.Step();
            Assert.False(l.attack.ringGlow.activeSelf);
        }
    }

    [Fact]
    public void SlashHurtsEnemiesAndBreaksGrassForOneSecond()
    {
        Level l = Play.Start();
        l.slime.transform.position = new Vector3(1.5f, 3, 0);
        GameObject grass = l.AddGrass(1.5f, -3);
        Engine.Step();
        // The big slash on the slime takes it from 150 to 100. Moved onto the grass, it turns the
        // grass's Animator on, and it is gone after a second.
        GameObject slash = Object.Instantiate(l.bigSlash, new Vector3(1.5f, 3, 0), Quaternion.identity);
        Engine.Step();
        Assert.Equal(100, l.slime.GetComponent<Entities>()._currentHealth);
        slash.transform.position = new Vector3(1.5f, -3, 0);
        Engine.Step();
        Assert.True(grass.GetComponent<Animator>().enabled);
        Engine.Run(1);
        Assert.True(slash == null);
    }

    [Fact]
    public void ChargeBarColoursByThirdsMarksAFullBarAndPausesOnIt()
    {
        Level l = Play.Start(withSlime: false);
        // Mana stops at 100, which fills both bars.
        l.stats.RegainMana(200);
        Assert.Equal(100, l.stats.mana);
        Assert.Equal(1, Bar(l, 1));
        Image charging = l.hud.manaBarList[0].transform.Find("Charging Bar").GetComponent<Image>();
        GameObject full = l.hud.manaBarList[0].transform.Find("Mana Bar Full").gameObject;
        Input.SetMouseButton(1, true);
        Engine.Run(0.5f);
        // The charging fill changes colour as the button is held, with a different colour at 0.5
        // s, 1 s and 2 s.
        Assert.Equal((Color)new Color32(209, 255, 0, 255), charging.color);
        Engine.Run(0.5f);
        Assert.Equal((Color)new Color32(0, 181, 255, 255), charging.color);
        Engine.Run(1);
        Assert.Equal((Color)new Color32(255, 0, 0, 255), charging.color);
        // At 2.6 s the bar is full: the Mana Bar Full marker shows and the canvas audio has the
        // chargeComplete clip. The value then holds for 0.8 s and rises again within 0.5 s more.
        Engine.Run(0.6f);
        Assert.True(full.activeSelf);
        Assert.Equal(l.hud.chargeComplete, l.canvas.GetComponent<AudioSource>().clip);
        float reached = l.hud.chargeBarValue;
        Engine.Run(0.8f);
        Assert.Equal(reached, l.hud.chargeBarValue);
        Engine.Run(0.5f);
        Assert.True(l.hud.chargeBarValue > reached);
        Input.SetMouseButton(1, false);
        Engine.Step();
        Assert.False(full.activeSelf);
        Assert.Equal(0, charging.fillAmount);
    }

    [Fact]
    public void ChargingThreeSecondsWithABarSpinsThenSixSecondsWithTwoBars()
    {
        // One bar (50 mana) needs a 3 s hold, and two bars (100) need 6 s; the extra 0.1 s makes
        // sure isGlowing is set.
        foreach (var (mana, seconds) in new[] { (50, 3f), (100, 6f) })
        {
            Level l = Play.Start();
            l.slime.transform.position = new Vector3(20, 0, 0);
            l.stats.RegainMana(mana);
            Input.SetMouseButton(1, true);
            Engine.Run(seconds + 0.1f);
            Assert.True(l.player.GetComponent<Animator>().GetBool("isGlowing"));
            Input.SetMouseButton(1, false);
            // Release starts the spin: isSpinning is set, all mana is spent and the player is on
            // the Reflect layer.
            Engine.Step();
            Assert.True(Attack.isSpinning);
            Assert.Equal(0, l.stats.mana);
            Assert.Equal(LayerMask.NameToLayer("Reflect"), l.player.layer);

            // Spinning on the slime takes 75 within 0.1 s, leaving 75 of 150, and the player loses
            // no health.
            l.slime.transform.position = l.player.transform.position;
            Engine.Run(0.1f);
            Assert.Equal(75, l.slime.GetComponent<Entities>()._currentHealth);
            Assert.Equal(6, l.stats.health);
            // The spin is still on at seconds - 0.4 after release and off by seconds + 0.5.
            // Movement is then back and the layer is Default.
            Engine.Run(seconds - 0.5f);
            Assert.True(Attack.isSpinning);
            Engine.Run(0.9f);
            Assert.False(Attack.isSpinning);
            Assert.True(l.movement.enabled);
            Assert.Equal(LayerMask.NameToLayer("Default"), l.player.layer);
        }
    }

    [Fact]
    public void LastHeartEndsTheGameAndTheCheckpointRestoresThePlayer()
    {
        Level l = Play.Start(withSlime: false);
        l.stats.RegainMana(30);
        l.player.transform.position = new Vector3(4, 4, 0);
        l.stats.health = 1;
        // With one heart left, this damage kills. Animator layer 4 gets weight 1 and DeathSpeed 1,
        // movement and stats are turned off and a transition screen appears. By 2.1 s the HUD is
        // hidden and the game-over screen shows, and by 2.3 s time has stopped.
        l.stats.TakeDamage(1);
        Animator anim = l.player.GetComponent<Animator>();
        Assert.Equal(1, anim.GetLayerWeight(4));
        Assert.Equal(1, anim.GetFloat("DeathSpeed"));
        Assert.False(l.movement.enabled);
        Assert.False(l.stats.enabled);
        Assert.NotNull(GameObject.Find("TransitionScreen 1(Clone)"));
        Engine.Run(2.1f);
        Assert.False(l.ui.activeSelf);
        Assert.True(l.pauseMenu.gameOverScreen.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal(0, Time.timeScale);

        // The checkpoint puts the player back at the origin with six hearts and no mana, losing
        // the 30 regained. It restores the HUD, the components and timeScale, and removes the
        // transition.
        l.movement.LoadLastCheckPoint();
        Engine.Step();
        Assert.True((Vector2)l.player.transform.position == Vector2.zero);
        Assert.Equal(6, l.stats.health);
        Assert.Equal(6, l.hud.heartsList.Count);
        Assert.Equal(0, l.stats.mana);
        Assert.True(l.ui.activeSelf);
        Assert.True(l.movement.enabled && l.stats.enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("TransitionScreen 1(Clone)"));
    }

    [Fact]
    public void PickupsHealAndManaOrbsFlyToThePlayer()
    {
        Level l = Play.Start(withSlime: false);
        l.stats.health = 2;
        // Each potion, made on the player, fills health to 6; the health potion is destroyed.
        GameObject potion = l.AddPickup<HealthPotion>("Health Potion", 0, 0);
        Engine.Step();
        Assert.Equal(6, l.stats.health);
        Assert.True(potion == null);
        l.stats.health = 1;
        l.AddPickup<Potion>("Potion", 0, 0);
        Engine.Step();
        Assert.Equal(6, l.stats.health);

        // The mana orb 1.5 away is still at x 1.5 after 0.5 s. By 1.1 s it has reached the player,
        // added 10 mana and been destroyed.
        GameObject orb = Object.Instantiate(l.manaOrb, new Vector3(1.5f, 0, 0), Quaternion.identity);
        Engine.Run(0.5f);
        Assert.Equal(1.5f, orb.transform.position.x);
        Engine.Run(0.6f);
        Assert.Equal(10, l.stats.mana);
        Assert.True(orb == null);
        // An upgrade orb on the player is destroyed without changing mana.
        GameObject upgradeOrb = Object.Instantiate(l.upgradeOrb, Vector3.up * 0, Quaternion.identity);
        Engine.Step();
        Assert.True(upgradeOrb == null);
        Assert.Equal(10, l.stats.mana);
    }

    [Fact]
    public void SwingBreaksGrassThatDropsAHeart()
    {
        Level l = Play.Start(withSlime: false);
        // A swing aimed right breaks grass at x 0.6. A frame later a Heart Drop clone exists with
        // its collider off.
        GameObject grass = l.AddGrass(0.6f, 0);
        Play.Aim(new Vector3(3, 0, 0));
        Play.Click();
        Engine.Run(0.05f);
        Assert.True(grass.GetComponent<Animator>().enabled);
        Engine.Step();
        GameObject heartDrop = GameObject.Find("Heart Drop(Clone)");
        Assert.False(heartDrop.GetComponent<CircleCollider2D>().enabled);
        // From health 3, health is unchanged at 0.4 s and is 6 by 0.6 s, when the drop and the
        // grass are gone.
        l.stats.health = 3;
        Engine.Run(0.4f);
        Assert.Equal(3, l.stats.health);
        Engine.Run(0.2f);
        Assert.Equal(6, l.stats.health);
        Assert.True(heartDrop == null);
        Assert.True(grass == null);
    }

    [Fact]
    public void OneSwingTakesOneUpgradeThatRaisesItsCapThrowsItsPiecesAndFadesItsTwin()
    {
        Level l = Play.Start(withSlime: false);
        // With these offsets, the upward swing takes the health upgrade. Five Upgrade Orb clones
        // appear, the cap goes from 6 to 7, health from 4 to 5 and heart backgrounds to 7, and the
        // mana upgrade gets FadeToWhite.
        var (health, mana) = l.AddUpgrades(-0.5f, 0.8f);
        l.stats.health = 4;
        Play.Aim(new Vector3(0, 3, 0));
        Play.Click();
        Engine.Run(0.05f);
        Assert.Equal(5, Play.Count("Upgrade Orb(Clone)"));
        Assert.Equal(7, Rules.MAX_PLAYER_HEALTH);
        Assert.Equal(100, Rules.MAX_PLAYER_MANA);
        Assert.Equal(5, l.stats.health);
        Assert.Equal(7, l.hud.heartsBGList.Count);
        Assert.NotNull(mana.GetComponent<FadeToWhite>());

        l = Play.Start(withSlime: false);
        (health, mana) = l.AddUpgrades(-2.5f, 0.8f);
        // With -2.5, the swing takes the mana upgrade instead: the cap goes from 100 to 150, a
        // third bar appears and the health upgrade fades.
        Play.Aim(new Vector3(0, 3, 0));
        Play.Click();
        Engine.Run(0.1f);
        Assert.Equal(150, Rules.MAX_PLAYER_MANA);
        Assert.Equal(3, l.hud.manaBarList.Count);
        Assert.NotNull(health.GetComponent<FadeToWhite>());
    }

    [Fact]
    public void SecretWallOpensAndFadesWhenThePlayerWalksIn()
    {
        Level l = Play.Start(withSlime: false);
        // The player at x 0.2 is inside the secret at once. Its edge collider goes off,
        // FadeToWhite starts, and it is destroyed within 0.55 s.
        GameObject secret = l.AddSecret(0.2f, 0);
        Engine.Run(0.05f);
        Assert.False(secret.GetComponent<EdgeCollider2D>().enabled);
        Assert.True(secret.GetComponent<FadeToWhite>().enabled);
        Engine.Run(0.5f);
        Assert.True(secret == null);
    }

    [Fact]
    public void DebugKeysAndCallsChangeHealthAndMana()
    {
        Level l = Play.Start(withSlime: false);
        // Damage(3) takes health from 6 to 3. L refills it to 6 and P gives 50 mana. LoseMana(20)
        // leaves 30, and ResetMana empties the mana and bar 0.
        l.tester.Damage(3);
        Assert.Equal(3, l.stats.health);
        Play.Press(KeyCode.L);
        Assert.Equal(6, l.stats.health);
        Play.Press(KeyCode.P);
        Assert.Equal(50, l.stats.mana);
        l.tester.LoseMana(20);
        Assert.Equal(30, l.stats.mana);
        l.tester.ResetMana();
        Assert.Equal(0, l.stats.mana);
        Assert.Equal(0, Bar(l, 0));
    }

    /// <summary>
    /// Fill, 0 to 1, of the Mana Bar Normal image under the mana bar at that index.
    /// </summary>
    static float Bar(Level l, int index) => l.hud.manaBarList[index].transform.Find("Mana Bar Normal").GetComponent<Image>().fillAmount;
}
