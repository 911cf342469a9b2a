/*
 * Checks the lens mechanics through the player's input controller: movement, the colour switch and
 * its cooldown, and how scenery, hazards and platforms of the worn colour disappear. Tests build a
 * player, wear or clear a lens, then read the active mask, the shared filter material, the
 * overlay, the icon scales and the FMOD instances. Most assertions follow Wear without running
 * time, because maskable objects are expected to react at once.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;
using static Scenes;

public class LensTests : SceneTest
{
    [Fact]
    public void MoveCarriesThePlayerByInputTimesSpeedEachStep()
    {
        Player();
        input.OnMove(Input(new Vector2(1, 0)));
        Host.Run(0.5f);

        // Half a second at input 1 moves the player 1 unit, a speed of 2 units per second.
        Assert.Equal(1f, player.transform.position.x, 3);
        Assert.Equal(0.0016f, player.GetComponent<Animator>().GetFloat("velocity"), 6);
    }

    [Fact]
    public void NothingMovesOrSwitchesWhileThePlayerIsNotAlive()
    {
        Player();
        Host.Run(1.1f);
        // The 1.1 s run lets the switch cooldown pass first, so the later red switch is refused
        // only because the player is not alive.
        input.PlayerAlive = false;
        input.OnMove(Input(new Vector2(1, 0)));
        input.OnColorChangeRed(Input());
        Host.Run(0.5f);

        Assert.Equal(0f, player.transform.position.x);
        Assert.Equal(MaskColors.None, lens.ActiveMask);
    }

    [Fact]
    public void SwitchingLensTintsFlashesSoundsAndEnlargesItsIcon()
    {
        Player();
        MaskColors seen = MaskColors.None;
        lens.OnMaskChanged += m => seen = m;
        Wear(MaskColors.Green);

        Assert.Equal(MaskColors.Green, lens.ActiveMask);
        Assert.Equal(MaskColors.Green, seen);
        // Green gives a colour filter of (0, 1, 0); clearing the lens restores (1, 1, 1).
        Assert.Equal(new Vector3(0, 1, 0), filter.GetVector("_ColorFilter"));
        Assert.True(overlay.activeSelf);
        FMOD.Studio.EventInstance sound = RuntimeManager.Instances[^1];
        Assert.Equal(("event:/Mask", 2f, true), (sound.path, sound.volume, sound.playing));
        // The previous FMOD instance has stopped by the time the new mask sound plays.
        Assert.False(RuntimeManager.Instances[^2].playing);
        // The worn colour's icon is scaled to 1.5 while the others stay at 1.
        Assert.Equal(1.5f, icons.transform.Find("Green").localScale.x);
        Assert.Equal(1f, icons.transform.Find("White").localScale.x);

        Host.Run(1.1f);
        Assert.False(overlay.activeSelf);
        input.OnColorClear(Input());
        Assert.Equal(new Vector3(1, 1, 1), filter.GetVector("_ColorFilter"));
        Assert.Equal(1.5f, icons.transform.Find("White").localScale.x);
    }

    [Fact]
    public void ASwitchInsideTheCooldownIsIgnored()
    {
        Player();
        // Straight after the player is built the cooldown has not run out, so this red switch is
        // ignored.
        input.OnColorChangeRed(Input());
        Assert.Equal(MaskColors.None, lens.ActiveMask);

        Wear(MaskColors.Red);
        Host.Run(0.5f);
        // Blue, half a second after red, falls inside the cooldown.
        input.OnColorChangeBlue(Input());
        Assert.Equal(MaskColors.Red, lens.ActiveMask);
        Assert.Equal(2, RuntimeManager.Instances.Count);
    }

    [Fact]
    public void SceneryOfTheLensColourHidesAndStopsThenComesBack()
    {
        Player();
        GameObject wall = Make("Wall", 3, 0);
        wall.AddComponent<SpriteRenderer>();
        wall.AddComponent<Light2D>();
        BoxCollider2D wallBox = Box(wall);
        Maskable maskable = Masked(wall, MaskColors.Red);
        wall.SetActive(true);
        bool? solid = null;
        maskable.OnSolidChanged += s => solid = s;

        // The camera and ray are placed far from the player and masked red, so wearing red must
        // disable them and silence their sounds.
        GameObject cam = Make("Camera", 0, -30);
        Host.Set(cam.AddComponent<CameraMovement>(), "CameraSoundRoute", "event:/Camera");
        CameraController watcher = cam.AddComponent<CameraController>();
        Masked(cam, MaskColors.Red);
        cam.SetActive(true);

        GameObject ray = Make("Ray", -30, 30);
        ray.AddComponent<SpriteRenderer>();
        Host.Set(ray.AddComponent<MoveRay>(), "RaySoundRoute", "event:/Ray");
        Masked(ray, MaskColors.Red);
        ray.SetActive(true);

        Wear(MaskColors.Red);
        Assert.False(wall.GetComponent<SpriteRenderer>().enabled);
        Assert.False(wall.GetComponent<Light2D>().enabled);
        Assert.False(wallBox.enabled);
        Assert.False(maskable.IsSolid);
        Assert.False(solid);
        Assert.False(watcher.enabled);
        Assert.DoesNotContain(RuntimeManager.Instances, i => i.playing && i.path != "event:/Mask");

        Wear(MaskColors.None);
        Assert.True(wall.GetComponent<SpriteRenderer>().enabled && wall.GetComponent<Light2D>().enabled && wallBox.enabled);
        Assert.True(maskable.IsSolid && solid.Value && watcher.enabled);
        // Taking the lens off brings everything back, with exactly two non-mask sounds playing
        // again, the camera's and the ray's.
        Assert.Equal(2, RuntimeManager.Instances.FindAll(i => i.playing && i.path != "event:/Mask").Count);
    }

    [Fact]
    public void SceneryThatStaysTangibleOnlyHides()
    {
        Player();
        GameObject wall = Make("Wall", 3, 0);
        wall.AddComponent<SpriteRenderer>();
        BoxCollider2D wallBox = Box(wall);
        // Setting intangibleWhenMatched to false keeps the collider on while the renderer is
        // hidden.
        Host.Set(Masked(wall, MaskColors.Red), "intangibleWhenMatched", false);
        wall.SetActive(true);

        Wear(MaskColors.Red);
        Assert.False(wall.GetComponent<SpriteRenderer>().enabled);
        Assert.True(wallBox.enabled);
    }

    [Fact]
    public void CombinedMasksHideEveryColourWornUntilRemoved()
    {
        Player();
        GameObject red = Make("Red wall"), blue = Make("Blue wall");
        Maskable redWall = Masked(red, MaskColors.Red), blueWall = Masked(blue, MaskColors.Blue);
        red.SetActive(true);
        blue.SetActive(true);

        // AddMask and RemoveMask change the combined mask directly, without going through the
        // input controller.
        lens.AddMask(MaskColors.Red);
        lens.AddMask(MaskColors.Blue);
        Assert.False(redWall.IsSolid || blueWall.IsSolid);

        lens.RemoveMask(MaskColors.Red);
        Assert.True(redWall.IsSolid);
        Assert.False(blueWall.IsSolid);
        // With only blue still worn, the filter is back to (1, 1, 1).
        Assert.Equal(new Vector3(1, 1, 1), filter.GetVector("_ColorFilter"));
    }
}
