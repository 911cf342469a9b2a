/*
 * Checks the title menu: the highlight colours of its two buttons, switching between them with the
 * cross or the stick, confirming, the menu music and the background slideshow. The constructor
 * builds the menu for each test and sets its private fields by name. It also wires the buttons'
 * click handlers and the pad controller, then runs 0.3 s before the test starts.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Lit marks the selected button and Dim the other. Both are given to the menu and compared
    /// with each button's Image colour.
    /// </summary>
    private static readonly Color Lit = new Color(1, 1, 0), Dim = new Color(0.5f, 0.5f, 0.5f);
    private readonly GameObject play, quit;
    private readonly MenuInputController pad;

    public MenuTests()
    {
        play = BuildMenuButton("ButtonPlay");
        quit = BuildMenuButton("ButtonQuit");
        GameObject title = Make("Menu");
        Menu menu = title.AddComponent<Menu>();
        Host.Set(menu, "MenuMusicRoute", "event:/Menu");
        Host.Set(menu, "ButtonPlay", play);
        Host.Set(menu, "ButtonQuit", quit);
        foreach (string field in new[] { "PlaySelected", "QuitSelected" })
        {
            Host.Set(menu, field, Lit);
        }
        foreach (string field in new[] { "PlayUnSelected", "QuitUnSelected" })
        {
            Host.Set(menu, field, Dim);
        }
        pad = title.AddComponent<MenuInputController>();
        // Stick values below 0.5 on the vertical axis are expected to be ignored.
        Host.Set(pad, "DeadZone", 0.5f);
        play.GetComponent<Button>().onClick.AddListener(menu.changeScene);
        quit.GetComponent<Button>().onClick.AddListener(menu.exitGame);
        title.SetActive(true);
        Host.Run(0.3f);
    }

    private Color Shown(GameObject button) => button.GetComponent<Image>().color;

    [Fact]
    public void PlayStartsSelectedTogglesAndLoadsTheFirstLevel()
    {
        Assert.True(RuntimeManager.Instances[0].playing);
        Assert.Equal((Lit, Dim), (Shown(play), Shown(quit)));

        pad.OnUpDownCross(Input());
        Assert.Equal((Dim, Lit), (Shown(play), Shown(quit)));
        Host.Run(0.3f);
        // After 0.3 s, a downward stick push toggles the selection back to Play.
        pad.OnUpDownJoystick(Input(new Vector2(0, -0.8f), false));
        Assert.Equal((Lit, Dim), (Shown(play), Shown(quit)));

        pad.OnButtonPress(Input());
        Assert.Equal(new[] { "Level1" }, Host.ScenesAsked);
        Assert.False(RuntimeManager.Instances[0].playing);
    }

    [Fact]
    public void TheStickTogglesOnlyPastTheDeadZoneAndAtMostOncePerInterval()
    {
        // A value of 0.4 is inside the dead zone, so Play stays lit.
        pad.OnUpDownJoystick(Input(new Vector2(0, 0.4f)));
        Assert.Equal(Lit, Shown(play));

        // Two moves within 0.1 s leave only one toggle in effect, from Play to Quit.
        pad.OnUpDownJoystick(Input(new Vector2(0, 0.6f)));
        Host.Run(0.1f);
        pad.OnUpDownCross(Input());
        Assert.Equal((Dim, Lit), (Shown(play), Shown(quit)));
    }

    [Fact]
    public void PressingQuitStopsTheMusicAndQuits()
    {
        pad.OnUpDownCross(Input());
        pad.OnButtonPress(Input());

        Assert.True(Host.QuitAsked);
        Assert.Empty(Host.ScenesAsked);
        Assert.False(RuntimeManager.Instances[0].playing);
    }

    [Fact]
    public void TheSlideshowShowsEachImageInTurnAndWraps()
    {
        Sprite[] slides = { new Sprite(), new Sprite(), new Sprite() };
        GameObject background = Make("Background");
        Image image = background.AddComponent<Image>();
        background.AddComponent<MenuChange>().Images = slides;
        background.SetActive(true);

        Host.Run(0.5f);
        // The first slide shows after 0.5 s and each later one 1 s apart, wrapping from the third
        // back to the first.
        foreach (Sprite expected in new[] { slides[0], slides[1], slides[2], slides[0] })
        {
            Assert.Same(expected, image.sprite);
            Host.Run(1f);
        }
    }
}
