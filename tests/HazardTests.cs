/*
 * Checks the two hazards, the sweeping security camera and the sliding ray: their motion, their
 * looping sound, and that they kill the player unless a wall blocks the view. Each helper builds a
 * hazard as a level would, sets its private sound route by name through Host.Set, and activates
 * it. The tests then step frames and read transforms and the recorded FMOD instances.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;
using static Scenes;

public class HazardTests : SceneTest
{
    /// <summary>
    /// A security camera at (0, 3) whose 45 degree, 5 unit cone sweeps below it.
    /// </summary>
    private GameObject SecurityCamera()
    {
        GameObject cam = Make("Camera", 0, 3);
        Light2D cone = cam.AddComponent<Light2D>();
        cone.pointLightInnerAngle = 46;
        cone.pointLightOuterRadius = 5.5f;
        Host.Set(cam.AddComponent<CameraMovement>(), "CameraSoundRoute", "event:/Camera");
        cam.AddComponent<CameraController>();
        cam.SetActive(true);
        return cam;
    }

    private GameObject Ray(float x)
    {
        GameObject ray = Make("Ray", x, 0);
        ray.AddComponent<SpriteRenderer>();
        Box(ray, 0.2f, 3, true);
        MoveRay move = ray.AddComponent<MoveRay>();
        // Two sprites, so the flicker can be checked by the renderer showing one of them.
        move.RayTexture = new[] { new Sprite(), new Sprite() };
        // With the ray at x = 3 and a range of 1, it slides between x = 2 and x = 4.
        move.MovementRange = 1;
        Host.Set(move, "RaySoundRoute", "event:/Ray");
        ray.SetActive(true);
        return ray;
    }

    [Fact]
    public void ASweepingCameraSeesThePlayerAndKillsIt()
    {
        Player();
        GameObject cam = SecurityCamera();
        float[] angles = Enumerable.Range(0, 20).Select(_ => { Host.Frame(); return cam.transform.eulerAngles.z; }).ToArray();

        // Twenty frames reach both ends of the sweep, about 36 degrees either side of 180.
        Assert.InRange(angles.Min(), 142f, 146f);
        Assert.InRange(angles.Max(), 214f, 218f);
        FMOD.Studio.EventInstance sound = RuntimeManager.Instances.Single(i => i.path == "event:/Camera");
        Assert.True(sound.playing);
        Assert.Equal(-10f, player.transform.position.x);

        // Loading another scene must stop and release the camera sound.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level2");
        Host.Frame();
        Assert.False(sound.playing || sound.isValid());
    }

    [Fact]
    public void AWallBetweenTheCameraAndThePlayerBlocksItsView()
    {
        Player();
        // A 3 by 0.5 wall at y = 1.5 lies between the camera at y = 3 and the player at the
        // origin.
        GameObject wall = Make("Wall", 0, 1.5f);
        Box(wall, 3, 0.5f);
        wall.SetActive(true);
        SecurityCamera();
        Host.Run(1f);

        Assert.Equal(0f, player.transform.position.x);
    }

    [Fact]
    public void ASlidingRayTurnsAtItsRangeFlickersAndKillsThePlayer()
    {
        Player(-2, 0);
        GameObject ray = Ray(3);
        MoveRay move = ray.GetComponent<MoveRay>();
        float[] xs = Enumerable.Range(0, 200).Select(_ => { Host.Frame(); return ray.transform.position.x; }).ToArray();

        Assert.InRange(xs.Min(), 1.97f, 2f);
        Assert.InRange(xs.Max(), 4f, 4.03f);
        Assert.Contains(ray.GetComponent<SpriteRenderer>().sprite, move.RayTexture);
        FMOD.Studio.EventInstance sound = RuntimeManager.Instances.Single(i => i.path == "event:/Ray");
        Assert.True(sound.playing);

        // Walking right from x = -2 reaches the ray, and the player is sent back to -10.
        Assert.Equal(-10f, WalkUntilSentBack(2.5f));
        Object.Destroy(ray);
        Host.Frame();
        Assert.False(sound.playing || sound.isValid());
    }

    [Fact]
    public void ARayThatOvershootsItsRangeInASlowFrameTurnsBack()
    {
        GameObject ray = Ray(3);
        Host.Run(0.98f);
        Host.Frame(10);
        // A single long frame carries the ray past its lower limit of 2 to 1.82. The next 0.2 s at
        // speed 1 bring it to 2.02, which shows it turned back instead of going on.
        Assert.Equal(1.82f, ray.transform.position.x, 3);
        Host.Run(0.2f);

        Assert.Equal(2.02f, ray.transform.position.x, 3);
    }

    [Fact]
    public void ARaySparesAnythingTaggedPlayerThatCannotDie()
    {
        GameObject decoy = Make("Decoy", 2.5f, 0);
        decoy.tag = "Player";
        decoy.AddComponent<Rigidbody2D>().linearVelocity = new Vector2(1, 0);
        Box(decoy);
        decoy.SetActive(true);
        Ray(4);
        Host.Run(1f);

        // The decoy moves from 2.5 to 3.5 in 1 s at its own velocity, so passing the ray neither
        // stopped nor moved it.
        Assert.Equal(3.5f, decoy.transform.position.x, 3);
    }
}
