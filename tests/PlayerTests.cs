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
        l.slime.transform.position = new Vector3(0.6f, 0, 0);
        Animator anim = l.player.GetComponent<Animator>();
        Entities slime = l.slime.GetComponent<Entities>();
        Play.Aim(new Vector3(3, 0, 0));
        Play.Click();
        Assert.True(anim.GetBool("isAttacking"));
        Assert.Equal(0, l.movement.moveSpeed);
        Engine.Run(0.1f);
        Assert.Equal(100, slime._currentHealth);
        Assert.True(l.cameraShake.shakeNow);
        Engine.Run(0.05f);
        Assert.True(l.player.GetComponent<Rigidbody2D>().velocity.x > 0);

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
    public void HudSetsTheCapsAndShowsHeartsAndManaBars()
    {
        Level l = Play.Start(withSlime: false);
        Assert.Equal(6, Rules.MAX_PLAYER_HEALTH);
        Assert.Equal(100, Rules.MAX_PLAYER_MANA);
        Assert.Equal(6, l.hud.heartsList.Count);
        Assert.Equal(2, l.hud.manaBarList.Count);
        Rules.MAX_PLAYER_HEALTH = 25;
        Rules.MAX_PLAYER_MANA = -3;
        Assert.Equal(18, Rules.MAX_PLAYER_HEALTH);
        Assert.Equal(0, Rules.MAX_PLAYER_MANA);
        Rules.MAX_PLAYER_HEALTH = 6;
        Rules.MAX_PLAYER_MANA = 100;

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

        l.stats.Heal(10);
        Assert.Equal(6, l.stats.health);
        Assert.Equal(6, l.hud.heartsList.Count);

        l.stats.RegainMana(75);
        Assert.Equal(1, Bar(l, 0));
        Assert.Equal(0.5f, Bar(l, 1));
        l.stats.UseMana(50);
        Assert.Equal(0.5f, Bar(l, 0));
        Assert.Equal(0, Bar(l, 1));
    }

    static float Bar(Level l, int index) => l.hud.manaBarList[index].transform.Find("Mana Bar Normal").GetComponent<Image>().fillAmount;
}
