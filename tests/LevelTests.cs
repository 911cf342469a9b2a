using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void TheLastLevelPlaysItsCinematicThenLoadsTheCredits()
    {
        Player();
        GameObject cinematic = Make("Cinematic");
        LastDance dance = cinematic.AddComponent<LastDance>();
        dance.animator = player.GetComponent<Animator>();
        dance.playerInput = input;
        cinematic.SetActive(true);

        Host.Run(15.9f);
        Assert.False(input.PlayerAlive);
        Assert.True(dance.animator.GetBool("Ultimo nivel"));
        Assert.Empty(Host.ScenesAsked);
        Host.Run(0.2f);
        Assert.Equal(new[] { "creditos" }, Host.ScenesAsked);
    }
}
