/*
 * Drives the boss fight through the game loop and checks its states, health bar, music and ending.
 * Each test builds a fresh level with Play.Start and adds the boss. It then advances time with
 * Engine.Step or Engine.Run and asserts on the boss's fields, its Animator "State" integer and the
 * clones in the scene. Arena drops the boss straight into one behaviour, so a test need not wait
 * for the boss to choose it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
    // The arena with the boss awake in the given state, its other routines stopped.
    static Level Arena(Boss1.BehaviourState state)
    {
        // The slime is left out, so Play.Count only sees the boss and what it spawns.
        Level l = Play.Start(withSlime: false);
        l.AddBoss().gameObject.SetActive(true);
        l.bossUI.SetActive(true);
        // One frame runs with the boss awake, so its start-up happens before its routines are
        // stopped.
        Engine.Step();
        l.boss.StopAllCoroutines();
        // With currentState at Default and nextState set, the next step switches the boss into the
        // requested state, which the callers then read from the Animator.
        l.boss.currentState = Boss1.BehaviourState.Default;
        l.boss.nextState = state;
        Engine.Step();
        return l;
    }

    /// <summary>
    /// Reads the Animator "State" integer. In these tests Idle shows as 0, Moving as 1, WindUp as 2
    /// and Shooting as 3. A charge shows 6, hitting the wall shows 4, and a stun that has carried
    /// the boss back to the centre shows 5.
    /// </summary>
    static int State(Level l) => l.boss.GetComponent<Animator>().GetInteger("State");

    [Fact]
    public void EnteringTheArenaShowsTheBossAndItsBarAndSwitchesTheMusic()
    {
        Level l = Play.Start(withSlime: false);
        l.AddBoss();
        Engine.Step();
        // Added but not entered, the boss stays inactive until the player reaches the entrance.
        Assert.False(l.boss.gameObject.activeSelf);
        l.player.transform.position = l.bossEntrance.transform.position;
        // Standing on the entrance for 0.05 s shows the boss and bar at full alpha, stops the
        // entrance's audio and turns its collider off.
        Engine.Run(0.05f);
        Assert.True(l.boss.gameObject.activeSelf && l.bossUI.activeSelf);
        Assert.False(l.bossEntrance.audioSource.isPlaying);
        Assert.False(l.bossEntrance.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1, l.bossUI.GetComponent<BossHealthUI>().bossHealthBar.canvasRenderer.GetAlpha());
    }

    [Fact]
    public void BossIdlesMovesInsideItsAreaAndShoots()
    {
        Level l = Arena(Boss1.BehaviourState.Idle);
        Assert.Equal(0, State(l));
        // After 3.1 s of idling, the boss has moved on to one of its three actions; any of them
        // passes.
        Engine.Run(3.1f);
        Assert.Contains(l.boss.currentState, new[] { Boss1.BehaviourState.Moving, Boss1.BehaviourState.Shooting, Boss1.BehaviourState.WindUp });

        l = Arena(Boss1.BehaviourState.Moving);
        Assert.Equal(1, State(l));
        // newPos is expected inside x -4..4 and y 3..7. The loop stops after 600 frames, so a boss
        // that never arrives fails the assert instead of hanging.
        Vector3 target = l.boss.newPos;
        Assert.InRange(target.x, -4, 4);
        Assert.InRange(target.y, 3, 7);
        for (int i = 0; i < 600 && l.boss.transform.position != target; i++) Engine.Step();
        Assert.True(l.boss.transform.position == target);
        Engine.Step();
        Assert.Contains(l.boss.nextState, new[] { Boss1.BehaviourState.Shooting, Boss1.BehaviourState.WindUp });

        l = Arena(Boss1.BehaviourState.Shooting);
        Assert.Equal(3, State(l));
        Engine.Run(1.55f);
        // Bullet counts are ranges: 4 to 8 at 1.55 s and 8 to 16 at 2.15 s. By 2.65 s the boss is
        // back in Idle.
        Assert.InRange(Play.Count("Bullet(Clone)"), 4, 8);
        Engine.Run(0.6f);
        Assert.InRange(Play.Count("Bullet(Clone)"), 8, 16);
        Engine.Run(0.5f);
        Assert.Equal(Boss1.BehaviourState.Idle, l.boss.currentState);
    }

    [Fact]
    public void BossWindsUpAndChargesTowardAPlayerToTheSideUntilTheArenaWall()
    {
        Level l = Arena(Boss1.BehaviourState.WindUp);
        Assert.Equal(2, State(l));
        // The player is put at x 7, so the charge after the 1.1 s wind-up runs sideways. The loop
        // waits up to 300 frames for it to end, and the boss should stop between x 8.5 and 9.5
        // with the strong shake on.
        l.player.transform.position = new Vector3(7, 8, 0);
        Engine.Run(1.1f);
        Assert.True(l.boss.isCharging);
        Assert.Equal(6, State(l));
        for (int i = 0; i < 300 && l.boss.isCharging; i++) Engine.Step();
        Assert.InRange(l.boss.transform.position.x, 8.5f, 9.5f);
        Assert.Equal(4, State(l));
        Assert.True(l.cameraShake.ultimateShakeNow);
        Engine.Run(0.3f);
        Assert.Equal(Boss1.BehaviourState.Idle, l.boss.currentState);
    }

    [Fact]
    public void LasersStunTheChargingBossWhichThenShootsARingAndCallsMinions()
    {
        Level l = Arena(Boss1.BehaviourState.WindUp);
        // Both lasers sit at x 0, at y 3 and y 2. The loop waits up to 300 frames for the charging
        // boss to be stunned.
        l.lasers[0].transform.position = new Vector3(0, 3, 0);
        l.lasers[1].transform.position = new Vector3(0, 2, 0);
        for (int i = 0; i < 300 && !l.boss.isBossStunned; i++) Engine.Step();
        Assert.Equal(Boss1.BehaviourState.Stunned, l.boss.currentState);
        Assert.All(l.lasers, laser => Assert.True(laser.GetComponent<Collider2D>().enabled));
        Assert.All(l.lasers, laser => Assert.True(laser.laserParticle.isPlaying));
        Engine.Run(2);
        Assert.True(l.boss.transform.position == new Vector3(0, 5, 0));
        Assert.Equal(5, State(l));
        Assert.All(l.lasers, laser => Assert.False(laser.laserRender.enabled || laser.laserParticle.isPlaying));
        Engine.Run(1.6f);
        Assert.True(l.boss.orb.activeSelf);
        // Stunned, the boss takes the damage: 200 - 50 = 150.
        l.boss.GetHurt(50);
        Assert.Equal(150, l.boss._currentHealth);
        Engine.Run(2);
        Assert.False(l.boss.isBossStunned);
        Engine.Run(1.4f);
        // After the hit, the stun is over within 2 s. At 1.4 s more the 24-bullet ring exists, and
        // 4.4 s later two Slime clones have been called and the boss idles.
        Assert.Equal(24, Play.Count("Bullet(Clone)"));
        Engine.Run(4.4f);
        Assert.Equal(2, Play.Count("Slime(Clone)"));
        Assert.Equal(Boss1.BehaviourState.Idle, l.boss.currentState);
    }

    [Fact]
    public void OnlyAStunnedBossIsHurtItEnragesAndItsBarFollowsItsHealth()
    {
        Level l = Arena(Boss1.BehaviourState.Default);
        Image fill = l.bossUI.GetComponent<BossHealthUI>().bossHealthBarFill;
        // Not stunned, so the 50 is ignored and health stays at its full 200.
        l.boss.GetHurt(50);
        Assert.Equal(200, l.boss._currentHealth);
        l.boss.isBossStunned = true;
        // Stunned, 100 damage leaves 100 of 200, so one frame later the fill is 0.5. Crossing half
        // also sets idleTime 2 and shootTimes 4.
        l.boss.GetHurt(100);
        Engine.Step();
        Assert.Equal(0.5f, fill.fillAmount);
        Assert.True(l.boss.isHealthHalf);
        Assert.Equal(2, l.boss.idleTime);
        Assert.Equal(4, l.boss.shootTimes);
        Engine.Run(0.25f);
        // 60 more leaves 40, under a quarter of 200, so idleTime drops to 1.5. After 0.25 s the
        // fill shows 40 / 200 = 0.2 to three places.
        l.boss.GetHurt(60);
        Assert.True(l.boss.isHealthQuarter);
        Assert.Equal(1.5f, l.boss.idleTime);
        Engine.Run(0.25f);
        Assert.Equal(0.2f, fill.fillAmount, 3);
        l.boss.GetHurt(50);
        Engine.Step();
        Assert.Equal(0, fill.fillAmount);
        Assert.Equal(0, fill.canvasRenderer.GetAlpha());
    }

    [Fact]
    public void TheLastBlowBlowsTheBossUpAndTheGameGoesBackToTheMenu()
    {
        Level l = Arena(Boss1.BehaviourState.Default);
        l.boss.isBossStunned = true;
        // 200 from full health queues Death at once. After 1.2 s the explosion, seven Fireworks
        // and End Game clones exist, and the boss object is destroyed.
        l.boss.GetHurt(200);
        Assert.Equal(Boss1.BehaviourState.Death, l.boss.nextState);
        Engine.Run(1.2f);
        Assert.NotNull(GameObject.Find("Boss Explosion(Clone)"));
        Assert.Equal(7, Play.Count("Fireworks(Clone)"));
        Assert.True(l.boss == null);
        Assert.NotNull(GameObject.Find("End Game(Clone)"));
        // Five seconds later MainMenu is active; the scene load destroys every object, so no
        // Player is found.
        Engine.Run(5);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("Player"));
    }
}
