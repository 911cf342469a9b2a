using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene and time are global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and builds its objects as a scene would: inactive, given
/// their components and serialized fields, then activated.
/// </summary>
public abstract class SceneTest
{
    protected readonly Material filter = new Material();
    protected GameObject player, overlay, icons, spawn;
    protected PlayerInputController input;
    protected MaskManager lens;

    protected SceneTest() => Host.Reset();

    protected static InputAction.CallbackContext Input(object value = null, bool performed = true) =>
        new InputAction.CallbackContext(value, performed);

    protected static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        o.SetActive(false);
        o.transform.position = new Vector3(x, y, 0);
        if (parent != null)
        {
            o.transform.parent = parent.transform;
        }
        return o;
    }

    protected static BoxCollider2D Box(GameObject o, float w = 1, float h = 1, bool trigger = false)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    protected static Maskable Masked(GameObject o, MaskColors color)
    {
        Maskable maskable = o.AddComponent<Maskable>();
        Host.Set(maskable, "maskColors", color);
        return maskable;
    }

    /// <summary>
    /// The player as the levels have it, with its lens manager, filter overlay and lens icons.
    /// </summary>
    protected void Player(float x = 0, float y = 0)
    {
        spawn = Make("Respawn", -10, 0);
        spawn.SetActive(true);
        overlay = Make("MaskFilter");
        icons = Make("Icons");
        foreach (string icon in new[] { "White", "Red", "Green", "Blue" })
        {
            Make(icon, parent: icons).AddComponent<Image>().gameObject.SetActive(true);
        }
        icons.SetActive(true);

        player = Make("Player", x, y);
        player.tag = "Player";
        Make("Pivot", x, y - 0.5f, player).SetActive(true);
        player.AddComponent<Animator>();
        player.AddComponent<Move>().speed = 2f;
        input = player.AddComponent<PlayerInputController>();
        lens = player.AddComponent<MaskManager>();
        Host.Set(lens, "ColorFilterMaterial", filter);
        Host.Set(lens, "RedFilter", new Vector3(1, 0, 0));
        Host.Set(lens, "GreenFilter", new Vector3(0, 1, 0));
        Host.Set(lens, "BlueFilter", new Vector3(0, 0, 1));
        Host.Set(lens, "MaskFilter", overlay);
        Host.Set(lens, "MaskSound", "event:/Mask");
        Host.Set(lens, "colorImagesParent", icons);
        lens.TamImage = 1.5f;
        player.AddComponent<DeathAndRespawn>().RespawnPoint = spawn.transform;
        player.AddComponent<NextLevel>();
        player.AddComponent<InteractComputer>();
        player.AddComponent<Rigidbody2D>();
        Box(player);
        player.SetActive(true);
    }

    protected void Walk(float x, float seconds)
    {
        input.OnMove(Input(new Vector2(x, 0)));
        Host.Run(seconds);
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
