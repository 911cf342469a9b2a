/*
 * Checks moving platforms: carrying a rider, loop versus ping-pong order with waits at waypoints,
 * and behaviour when masked away. The Platform helper starts the platform on the first waypoint,
 * sets MovingPlatform's private fields by name and activates it. The tests then step frames and
 * compare positions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Scenes;

public class PlatformTests : SceneTest
{
    /// <summary>
    /// xy holds the waypoints as x, y pairs, and the first pair is also the start position.
    /// </summary>
    private static GameObject Platform(bool loop, float waitTime, bool pause, MaskColors color, params float[] xy)
    {
        GameObject platform = Make("Platform", xy[0], xy[1]);
        platform.AddComponent<Rigidbody2D>();
        Box(platform, 3, 1);
        if (color != MaskColors.None)
        {
            Masked(platform, color);
        }
        MovingPlatform moving = platform.AddComponent<MovingPlatform>();
        List<UnityEngine.Transform> waypoints = new List<UnityEngine.Transform>();
        for (int i = 0; i < xy.Length; i += 2)
        {
            waypoints.Add(Make("Waypoint", xy[i], xy[i + 1]).transform);
        }
        Host.Set(moving, "waypoints", waypoints.ToArray());
        Host.Set(moving, "loop", loop);
        Host.Set(moving, "waitTime", waitTime);
        Host.Set(moving, "pauseWhenNotSolid", pause);
        platform.SetActive(true);
        return platform;
    }

    private static GameObject Crate(float x, float y)
    {
        GameObject crate = Make("Crate", x, y);
        crate.AddComponent<Rigidbody2D>();
        Box(crate);
        crate.SetActive(true);
        return crate;
    }

    [Fact]
    public void APlatformCarriesThePlayerStandingOnIt()
    {
        Player(0, 0.9f);
        GameObject platform = Platform(true, 0, false, MaskColors.None, 0, 0, 4, 0);
        Host.Run(1f);

        // After 1 s the platform is at 1.96, and the player standing on it has moved with it to
        // the same x.
        Assert.Equal(1.96f, platform.transform.position.x, 3);
        Assert.Equal(platform.transform.position.x, player.transform.position.x, 3);
    }

    [Theory]
    [InlineData(true, "0 1 2 0 1")]
    [InlineData(false, "0 1 2 1 0")]
    public void APlatformLoopsOrPingPongsWaitingAtEachWaypoint(bool loop, string order)
    {
        GameObject platform = Platform(loop, 0.5f, false, MaskColors.None, 0, 0, 2, 0, 2, 2);
        Vector2[] points = { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2) };
        List<int> visits = new List<int>();
        int still = 0, longestStill = 0;
        Vector2 last = platform.transform.position;
        for (int frame = 0; frame < 500; frame++)
        {
            Host.Frame();
            Vector2 now = platform.transform.position;
            // Counts consecutive frames without movement, to measure the longest wait.
            still = now == last ? still + 1 : 0;
            longestStill = System.Math.Max(longestStill, still);
            last = now;
            int at = System.Array.FindIndex(points, p => p == now);
            // A waypoint is logged only when the platform sits exactly on it and it differs from
            // the last one logged, so one wait counts as one visit.
            if (at >= 0 && (visits.Count == 0 || visits[^1] != at))
            {
                visits.Add(at);
            }
        }

        // Looping goes from the last waypoint back to the first, while ping-pong reverses along
        // the list.
        Assert.Equal(order, string.Join(" ", visits.GetRange(0, 5)));
        // A 0.5 s wait at 0.02 s per frame is 25 still frames.
        Assert.InRange(longestStill, 25, 26);
    }

    [Fact]
    public void AMaskedAwayPlatformDropsItsRidersAndPausesIfAsked()
    {
        Player(0, -10);
        GameObject moving = Platform(true, 0, false, MaskColors.Red, 0, 0, 10, 0);
        GameObject paused = Platform(true, 0, true, MaskColors.Red, 0, 5, 10, 5);
        GameObject rider = Crate(0, 0.9f), pausedRider = Crate(0, 5.9f);
        Wear(MaskColors.Red);
        float[] before = { moving.transform.position.x, rider.transform.position.x, paused.transform.position.x };
        Host.Run(1f);

        // The red platform keeps moving, 2 units in 1 s, but its crate no longer rides it. The
        // platform set to pause stays put, and so does its crate.
        Assert.Equal(before[0] + 2f, moving.transform.position.x, 3);
        Assert.Equal(before[1], rider.transform.position.x);
        Assert.Equal(before[2], paused.transform.position.x);
        Assert.Equal(before[2], pausedRider.transform.position.x, 3);
    }
}
