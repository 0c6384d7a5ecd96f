/*
 * Tests drive the game through text commands passed to Host.Run, which returns a screen string
 * that the tests check by prefix, substring or suffix. StartGame is called before any command and
 * returns the first screen. Between commands the tests read or set scene objects directly, such as
 * the player, zombie, hotbar slots and pickup, to set up cases or confirm what the screen reports.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : HostTest
{
    [Fact]
    public void PlayerWalksFacingItsWayWithItsHair()
    {
        StartGame(12);
        Assert.StartsWith("player (-0.22, 0.04) facing left running True", Host.Run("walk -1 3"));
        Assert.StartsWith("player (-0.2, 0.04) facing right running True", Host.Run("walk 1 1"));
        Assert.StartsWith("player (-0.2, 0.04) facing right running False", Host.Run("wait 1"));
        Assert.Equal("hair", Host.player.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PlayerJumpsFromTheGroundOnlyAndComesBackToRest()
    {
        StartGame(12);
        Rigidbody2D body = Host.player.GetComponent<Rigidbody2D>();
        // Pressed in a frame that runs no physics step.
        Input.PressKey(KeyCode.Space);
        Engine.Frame(0);
        // The y above 0.2 after five waits shows the space press took effect.
        Host.Run("wait 5");
        Assert.True(Host.player.transform.position.y > 0.2f);
        float rising = body.velocity.y;

        // Jumping again while airborne must add no upward impulse, so vertical velocity can only
        // have dropped since the last reading.
        Host.Run("jump");
        Assert.True(body.velocity.y < rising);
        Assert.StartsWith("player (-0.16, 0.04)", Host.Run("wait 40"));
        Assert.Equal(0, body.velocity.y);
    }

    [Fact]
    public void WheelMovesTheSelectedSlotAndWrapsAtBothEnds()
    {
        StartGame(12);
        // Positive scroll steps the slot index down and wraps from 0 to 9, and negative scroll
        // steps it up, here 9 to 0 to 1.
        Assert.Contains("slot 9 ", Host.Run("scroll 0.1"));
        Assert.Contains("slot 0 ", Host.Run("scroll -0.1"));
        Assert.Contains("slot 1 ", Host.Run("scroll -0.1"));
        // Exactly one of the ten slots may show the active sprite.
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 10).Where(i => Host.hotBar.slots[i].image.sprite == Host.activeSlot));
    }

    [Fact]
    public void PickupGoesIntoTheFirstFreeSlotAndLeavesTheWorld()
    {
        StartGame(12);
        // With slot 0 marked full, the pickup has to land in slot 1.
        Host.hotBar.slots[0].isFull = true;
        Assert.Contains("full [1 Block 2]", Host.Run("walk -1 4"));
        Assert.Contains(Engine.scene, obj => obj.transform.parent == Host.hotBar.slots[1].transform);
        Assert.DoesNotContain(Host.pickup, Engine.scene);
    }

    [Fact]
    public void PickupStaysWhenEverySlotIsFull()
    {
        StartGame(12);
        Array.ForEach(Host.hotBar.slots, slot => slot.isFull = true);
        Assert.Contains("full []", Host.Run("walk -1 6"));
        Assert.Contains(Host.pickup, Engine.scene);
    }

    [Fact]
    public void ZombieChasesToNineTenthsHopsOnBlocksAndIsPushedLeftByThePlayer()
    {
        string screen = StartGame(20);
        Assert.Contains("zombie (-1.11, ", screen);
        // The second ';'-separated field of the screen describes the zombie.
        Assert.EndsWith("running True", screen.Split(';')[1]);
        Assert.Equal(1, Host.zombie.transform.localScale.x);
        float highest = 0;
        for (int i = 0; i < 40; i++)
        {
            Host.Run("wait 1");
            highest = Math.Max(highest, Host.zombie.transform.position.y);
        }
        Assert.True(highest > 0.05f);
        // The player rests at x -0.16, so this is the zombie's gap to the player.
        float distance = -0.16f - Host.zombie.transform.position.x;
        Assert.InRange(distance, 0.88f, 0.9f);
        Assert.EndsWith("running False", Host.Run("wait 1").Split(';')[1]);

        float before = Host.zombie.transform.position.x;
        // The x bound ends the loop if the zombie never moves.
        while (Host.zombie.transform.position.x == before && Host.player.transform.position.x > -1.6f)
        {
            Host.Run("walk -1 1");
        }
        // Each push moves the zombie 0.01 left.
        Assert.Equal(before - 0.01f, Host.zombie.transform.position.x, 0.001f);
    }

    [Fact]
    public void ZombieOutOfRangeStands()
    {
        StartGame(30);
        // At -1.84 the zombie starts out of chase range.
        Host.zombie.transform.position = new Vector3(-1.84f, 0.04f, 0);
        string screen = Host.Run("wait 10");
        Assert.Contains("zombie (-1.84, ", screen);
        Assert.EndsWith("running False", screen.Split(';')[1]);
    }

    [Fact]
    public void TKeyPrints()
    {
        StartGame(12);
        // Printed returns what the action prints.
        Assert.Contains("T pressed", Printed(() => Host.Run("key T")));
    }
}
