using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes, which Unity would load from scene files: each object is built
/// inactive, given its components and serialized fields, then activated.
/// </summary>
public static class Scenes
{
    public static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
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

    public static BoxCollider2D Box(GameObject o, float w = 1, float h = 1, bool trigger = false)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    public static Maskable Masked(GameObject o, MaskColors color)
    {
        Maskable maskable = o.AddComponent<Maskable>();
        Host.Set(maskable, "maskColors", color);
        return maskable;
    }

    /// <summary>
    /// A title-menu button: its image and the Button whose onClick the menu is hooked to.
    /// </summary>
    public static GameObject BuildMenuButton(string name)
    {
        GameObject button = Make(name);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        button.SetActive(true);
        return button;
    }

    /// <summary>
    /// The player with its "Pivot", respawn point, and lens manager with the filter material, the
    /// filter overlay and the lens icons.
    /// </summary>
    public static (GameObject player, GameObject overlay, GameObject icons) BuildPlayer(float x, float y, Material filter)
    {
        GameObject spawn = Make("Respawn", -10, 0);
        spawn.SetActive(true);
        GameObject overlay = Make("MaskFilter"), icons = Make("Icons");
        foreach (string icon in new[] { "White", "Red", "Green", "Blue" })
        {
            Make(icon, parent: icons).AddComponent<Image>().gameObject.SetActive(true);
        }
        icons.SetActive(true);

        GameObject player = Make("Player", x, y);
        player.tag = "Player";
        Make("Pivot", x, y - 0.5f, player).SetActive(true);
        player.AddComponent<Animator>();
        player.AddComponent<Move>().speed = 2f;
        player.AddComponent<PlayerInputController>();
        MaskManager lens = player.AddComponent<MaskManager>();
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
        return (player, overlay, icons);
    }

    /// <summary>
    /// A red enemy with its bounds box, fire point and bullet prefab; facing 0 shoots towards -x.
    /// </summary>
    public static MaskedEnemy BuildEnemy(float x, float y, float facing = 0, float boundsHeight = 4, Sprite shot = null)
    {
        GameObject zone = Make("Bounds", x, y);
        Box(zone, 1, boundsHeight).enabled = false;
        zone.SetActive(true);

        GameObject prefab = Make("Bullet");
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Rigidbody2D>();
        Box(prefab, 0.2f, 0.2f, true);
        Host.Set(prefab.AddComponent<MaskedBullet>(), "redProjectileSprite", shot);

        GameObject enemy = Make("Enemy", x, y);
        GameObject firePoint = Make("FirePoint", x - 0.5f, y, enemy);
        firePoint.transform.rotation = Quaternion.Euler(0, 0, facing);
        firePoint.SetActive(true);
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<Rigidbody2D>();
        Box(enemy);
        MaskedEnemy masked = enemy.AddComponent<MaskedEnemy>();
        Host.Set(masked, "maskColors", MaskColors.Red);
        Host.Set(masked, "movementBounds", zone.GetComponent<BoxCollider2D>());
        Host.Set(masked, "firePoint", firePoint.transform);
        Host.Set(masked, "projectilePrefab", prefab);
        Host.Set(masked, "FireSoundRoute", "event:/Fire");
        enemy.SetActive(true);
        return masked;
    }

    /// <summary>
    /// The computer that ends the level, with its "TypingPosition" one unit above it.
    /// </summary>
    public static void BuildComputer(float x, float h = 1)
    {
        GameObject computer = Make("Computer", x, 0);
        Box(computer, 1, h, true);
        Host.Set(computer.AddComponent<Computer>(), "typingSound", "event:/Typing");
        Make("TypingPosition", x, 1, computer).SetActive(true);
        computer.SetActive(true);
    }
}
