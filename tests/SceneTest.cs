using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// The stand-in's scene and time are global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and builds its objects as a scene would (Scenes).
/// </summary>
public abstract class SceneTest
{
    protected readonly Material filter = new Material();
    protected GameObject player, overlay, icons;
    protected PlayerInputController input;
    protected MaskManager lens;

    protected SceneTest() => Host.Reset();

    protected static InputAction.CallbackContext Input(object value = null, bool performed = true) =>
        new InputAction.CallbackContext(value, performed);

    protected void Player(float x = 0, float y = 0)
    {
        (player, overlay, icons) = Scenes.BuildPlayer(x, y, filter);
        input = player.GetComponent<PlayerInputController>();
        lens = player.GetComponent<MaskManager>();
    }

    protected void Walk(float x, float seconds)
    {
        input.OnMove(Input(new Vector2(x, 0)));
        Host.Run(seconds);
    }

    /// <summary>
    /// Walks right until the player is sent back, or for at most the given time; gives where it is.
    /// </summary>
    protected float WalkUntilSentBack(float seconds)
    {
        input.OnMove(Input(new Vector2(1, 0)));
        for (float x = float.MinValue; seconds > 0 && player.transform.position.x >= x; seconds -= 0.02f)
        {
            x = player.transform.position.x;
            Host.Frame();
        }
        return player.transform.position.x;
    }

    /// <summary>
    /// Puts on a lens through the player's input, once the switch cooldown has run out.
    /// </summary>
    protected void Wear(MaskColors color)
    {
        Host.Run(1.1f);
        switch (color)
        {
            case MaskColors.Red: input.OnColorChangeRed(Input()); break;
            case MaskColors.Green: input.OnColorChangeGreen(Input()); break;
            default: input.OnColorClear(Input()); break;
        }
    }
}
