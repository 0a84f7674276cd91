using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The player in the example's first stage: on the ground at x = -3, its input lock passed.
/// </summary>
public class PlayerTests : World
{
    readonly PlayerPlatformerController Player;
    readonly Animator Anim;
    readonly SpriteRenderer Sprite;

    public PlayerTests()
    {
        Scenes.Register();
        Engine.LoadScene(1);
        Player = GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>();
        Anim = Player.GetComponent<Animator>();
        Sprite = Player.transform.Find("Sprites").GetComponent<SpriteRenderer>();
        Engine.Run(1.5f);
    }

    static Vector2 Velocity(PhysicObject Body)
    {
        return (Vector2)typeof(PhysicObject).GetField("velocity", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Body);
    }

    [Fact]
    public void J1J2WalksFlipsJumpsAndLandsOnTheGround()
    {
        float Ground = Player.transform.position.y;
        Assert.True(Player.InfoGrounded);

        Input.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        Assert.InRange(Player.transform.position.x, -3 + 7 / 1.5f * 0.45f, -3 + 7 / 1.5f * 0.55f);
        Assert.Equal(1 / 1.5f, Anim.GetFloat("velocityX"), 3);
        Assert.False(Sprite.flipX);
        Input.SetAxis("Horizontal", -1);
        Engine.Run(0.1f);
        Assert.True(Sprite.flipX);

        Input.SetAxis("Horizontal", 0);
        Input.SetButton("Jump", true);
        Engine.Frame(1 / 60f);
        Assert.Equal(7 / 1.75f, Velocity(Player).y, 3);
        Assert.True(Player.JumpDust.activeSelf);
        Engine.Run(0.3f);
        Assert.False(Player.InfoGrounded);
        Assert.True(Player.transform.position.y > Ground + 0.5f);

        Input.SetButton("Jump", false);
        Engine.Run(1);
        Assert.True(Player.InfoGrounded);
        Assert.Equal(Ground, Player.transform.position.y, 3);
    }
}
