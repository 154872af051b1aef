using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void HurtStunsKnocksBackAndTheLastBlowKillsAndQueuesTheEnemy()
    {
        Level l = Play.Start();
        l.player.transform.position = new Vector3(-5, 0, 0);
        Entities slime = l.slime.GetComponent<Entities>();
        Animator anim = l.slime.GetComponent<Animator>();
        SpriteRenderer sprite = l.slime.GetComponent<SpriteRenderer>();

        slime.GetHurt(50);
        Assert.Equal(100, slime._currentHealth);
        Assert.Equal(4, anim.GetInteger("State"));
        Assert.True(slime.isStunned);
        Assert.Equal(2, Play.Count("Hit Effect(Clone)"));
        Engine.Step();
        Assert.True(l.slime.GetComponent<Rigidbody2D>().velocity.x > 0);
        Engine.Run(0.15f);
        Assert.Equal(1, sprite.color.g);
        Engine.Run(0.1f);
        Assert.Equal(0, sprite.color.g);
        Assert.True(l.slime.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
        Engine.Run(5);
        Assert.False(slime.isStunned);
        Assert.Equal(0, anim.GetInteger("State"));

        slime.GetHurt(50);
        Engine.Run(0.25f);
        slime.GetHurt(50);
        Assert.Equal(0, slime._currentHealth);
        Assert.Equal(5, anim.GetInteger("State"));
        Assert.Equal(3, Play.Count("Mana Orb(Clone)"));
        Assert.False(slime.colliderBox.enabled);
        Engine.Run(0.5f);
        Assert.Contains(l.slime, l.respawn.deadEnemies);
        Assert.True(l.slime.activeSelf);
        Engine.Run(0.4f);
        Assert.False(l.slime.activeSelf);
        Assert.False(sprite.enabled);
    }
}
