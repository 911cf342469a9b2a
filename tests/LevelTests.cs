/*
 * Checks level flow: respawn checkpoints, the computer that ends a level, tutorial text zones and
 * the closing cinematic. Triggers are built as 1 by h trigger boxes that each carry one behaviour,
 * and requested scene loads are read from Host.ScenesAsked.
 */
using FMODUnity;
using UnityEngine;
using Xunit;
using static Scenes;

public class LevelTests : SceneTest
{
    private static GameObject Trigger<T>(string name, float x, float h = 1) where T : MonoBehaviour, new()
    {
        GameObject o = Make(name, x);
        Box(o, 1, h, true);
        o.AddComponent<T>();
        o.SetActive(true);
        return o;
    }

    private static void Ray(float x)
    {
        // A 3 unit tall ray with Speed 0 stays where it is placed and acts as a fixed deadly
        // trigger.
        GameObject ray = Trigger<MoveRay>("Ray", x, 3);
        ray.AddComponent<SpriteRenderer>();
        ray.GetComponent<MoveRay>().Speed = 0;
    }

    [Fact]
    public void DyingPutsThePlayerBackAtTheRespawnPointLastTouched()
    {
        Player();
        GameObject checkpoint = Trigger<NewRespawnPoint>("Checkpoint", 2);
        Ray(5);
        // The checkpoint at 2 is passed on the way to the ray at 5, so the player dies and comes
        // back at x = 2.
        Assert.Equal(2f, WalkUntilSentBack(2.5f));
        Assert.Same(checkpoint.transform, player.GetComponent<DeathAndRespawn>().RespawnPoint);
    }

    [Fact]
    public void TheLastRespawnPointTouchedWins()
    {
        Player();
        GameObject first = Trigger<NewRespawnPoint>("First", 2), second = Trigger<NewRespawnPoint>("Second", 4);
        // At 2 units per second, 2.5 s to the right passes both points, and 1.5 s back to the left
        // touches the first one again.
        Walk(1, 2.5f);
        Assert.Same(second.transform, player.GetComponent<DeathAndRespawn>().RespawnPoint);
        Walk(-1, 1.5f);
        Assert.Same(first.transform, player.GetComponent<DeathAndRespawn>().RespawnPoint);
    }

    [Fact]
    public void UsingTheComputerTypesThenLoadsTheNextLevel()
    {
        BuildComputer(3);
        Player();
        Walk(1, 1.2f);

        // Using the computer puts the player at the computer's x = 3, at y = 1, and turns input
        // off.
        Assert.Equal((3f, 1f), (player.transform.position.x, player.transform.position.y));
        Assert.False(input.enabled);
        Assert.True(player.GetComponent<Animator>().GetBool("UseComputer"));
        player.GetComponent<InteractComputer>().PlaySound();
        Assert.True(RuntimeManager.Instances[^1].playing);
        Host.Run(0.5f);
        Assert.Equal(3f, player.transform.position.x);
        player.GetComponent<InteractComputer>().EnableInput();
        Assert.True(input.enabled);

        // About 2 s after the player reaches the computer, the next level is asked for and the
        // typing sound has stopped.
        Host.Run(1.5f);
        Assert.Equal(new[] { "Level2" }, Host.ScenesAsked);
        Assert.False(RuntimeManager.Instances[^1].playing);
    }

    [Fact]
    public void TheComputerIsUsedOnlyOnce()
    {
        BuildComputer(3, 3);
        Player();
        Walk(1, 1.2f);
        player.GetComponent<InteractComputer>().EnableInput();
        Walk(1, 0.6f);
        Walk(-1, 0.4f);

        // Once input is back, 0.6 s right and 0.4 s left at 2 units per second give 3 + 1.2 - 0.8
        // = 3.4, so passing the computer again does not snap the player to it.
        Assert.Equal(3.4f, player.transform.position.x, 3);
    }

    [Fact]
    public void WalkingIntoATutorialZoneSwapsItsText()
    {
        Player();
        GameObject oldText = Make("Move with the stick"), newText = Make("Change lens with the buttons");
        oldText.SetActive(true);
        EnableObjects zone = Trigger<EnableObjects>("Tutorial", 2).GetComponent<EnableObjects>();
        zone.oldText = oldText;
        zone.newText = newText;
        Walk(1, 1f);

        Assert.False(oldText.activeSelf);
        Assert.True(newText.activeSelf);
    }
    [Fact]
    public void TheLastLevelPlaysItsCinematicThenLoadsTheCredits()
    {
        Player();
        GameObject cinematic = Make("Cinematic");
        LastDance dance = cinematic.AddComponent<LastDance>();
        dance.animator = player.GetComponent<Animator>();
        dance.playerInput = input;
        cinematic.SetActive(true);

        // The credits scene is asked for between 15.9 and 16.1 s, after the player is set not
        // alive and the animator flag is on.
        Host.Run(15.9f);
        Assert.False(input.PlayerAlive);
        Assert.True(dance.animator.GetBool("Ultimo nivel"));
        Assert.Empty(Host.ScenesAsked);
        Host.Run(0.2f);
        Assert.Equal(new[] { "creditos" }, Host.ScenesAsked);
    }
}
