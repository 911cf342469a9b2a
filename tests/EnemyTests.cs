/*
 * Checks the masked enemy in whole scenes: it stays hidden and silent until the player wears its
 * colour, then follows the player, fires bullets with a sound, and kills on touch or by bullet.
 * Each test builds a player and enemies, runs time, and reads positions, components and the
 * recorded FMOD instances. A death shows up as the player being moved back to x = -10.
 */
using FMODUnity;
using UnityEngine;
using Xunit;
using static Scenes;

public class EnemyTests : SceneTest
{
    /// <summary>
    /// One sprite shared by every enemy built here, so a bullet's sprite can be compared by
    /// reference with Assert.Same.
    /// </summary>
    private readonly Sprite redShot = new Sprite();

    private MaskedEnemy Enemy(float x, float y, float facing = 0, float boundsHeight = 4) =>
        Scenes.BuildEnemy(x, y, facing, boundsHeight, redShot);

    [Fact]
    public void AnEnemyAppearsInItsColourFollowsThePlayerShootsAndKillsOnTouch()
    {
        Player();
        MaskedEnemy enemy = Enemy(3, 0.5f, facing: 180);
        Host.Run(1f);
        // With no lens worn, the enemy's renderer and collider are both off, so it can be neither
        // seen nor touched.
        Assert.False(enemy.GetComponent<SpriteRenderer>().enabled || enemy.GetComponent<BoxCollider2D>().enabled);
        Assert.DoesNotContain(RuntimeManager.Instances, i => i.path == "event:/Fire");

        Wear(MaskColors.Red);
        Host.Run(2f);
        Assert.True(enemy.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(-0.5f, enemy.transform.position.y, 1);
        FMOD.Studio.EventInstance shot = Assert.Single(RuntimeManager.Instances, i => i.path == "event:/Fire");
        Assert.Equal((0.5f, true), (shot.volume, shot.playing));
        Assert.Equal(5f, Object.FindFirstObjectByType<MaskedBullet>().GetComponent<Rigidbody2D>().linearVelocity.x);

        // Walking right into the enemy kills the player, which WalkUntilSentBack reports as the
        // respawn x of -10.
        Assert.Equal(-10f, WalkUntilSentBack(1.5f));
    }

    [Fact]
    public void ABulletOfTheLensColourFliesAtThePlayerAndKillsIt()
    {
        Player();
        Enemy(6, 0);
        Wear(MaskColors.Red);
        Host.Run(0.3f);
        MaskedBullet bullet = Object.FindFirstObjectByType<MaskedBullet>();
        Assert.Same(redShot, bullet.GetComponent<SpriteRenderer>().sprite);
        // The enemy is at x = 6 and the player at x = 0, so the bullet flies left at speed 5.
        Assert.Equal(-5f, bullet.GetComponent<Rigidbody2D>().linearVelocity.x);
        Assert.True(bullet.GetComponent<SpriteRenderer>().enabled);

        Host.Run(1.5f);
        Assert.Equal(-10f, player.transform.position.x);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the bullet
        // was destroyed when it hit.
        Assert.True(bullet == null);
    }

    [Fact]
    public void ABulletIsHarmlessOnceItsColourIsTakenOff()
    {
        Player();
        Enemy(6, 0);
        Wear(MaskColors.Red);
        Host.Run(0.3f);
        MaskedBullet bullet = Object.FindFirstObjectByType<MaskedBullet>();
        input.OnColorClear(Input());
        Host.Run(0.7f);
        input.OnColorClear(Input());
        Host.Run(0.5f);

        // The bullet is invisible, the player is still at x = 0 and the bullet is already past it,
        // so an unmatched bullet goes through harmlessly.
        Assert.False(bullet.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(0f, player.transform.position.x);
        Assert.True(bullet.transform.position.x < -0.5f);
    }

    [Fact]
    public void ABulletPassesItsShooterAndTriggersThenEndsOnAWallOrAfterItsLifetime()
    {
        Player(0, 5);
        // The shooter is wide enough to overlap its bullets and stands under a group object.
        GameObject group = Make("Enemies");
        group.SetActive(true);
        MaskedEnemy enemy = Enemy(6, 0, boundsHeight: 0.2f);
        enemy.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
        enemy.transform.parent = group.transform;
        // The wall at x = 1 lies beyond the checkpoint trigger at x = 3, so the first bullet must
        // pass both the shooter's wide collider and the trigger and end only at the wall.
        GameObject checkpoint = Make("Checkpoint", 3, 0), wall = Make("Wall", 1, 0);
        Box(checkpoint, 1, 1, true);
        Box(wall);
        checkpoint.SetActive(true);
        wall.SetActive(true);
        Wear(MaskColors.Red);
        Host.Run(0.3f);
        MaskedBullet first = Object.FindFirstObjectByType<MaskedBullet>();
        Host.Run(0.6f);
        Assert.True(first.transform.position.x < 3);
        Host.Run(0.4f);
        Assert.True(first == null);

        wall.SetActive(false);
        Host.Run(1f);
        MaskedBullet second = Object.FindFirstObjectByType<MaskedBullet>();
        Host.Run(4.8f);
        Assert.True(second != null);
        Host.Run(0.3f);
        Assert.True(second == null);
    }

    [Fact]
    public void AnEnemyStaysInsideItsBoundsAndHoldsFireBeyondFireDistance()
    {
        Player(0, -8);
        // The player is 8 units below, beyond the 5 unit FireDistance, so no Fire event may
        // appear. The enemy still follows downward but stops near y = -1.95, inside its bounds.
        Host.Set(Enemy(3, 0), "FireDistance", 5f);
        Wear(MaskColors.Red);
        Host.Run(3f);

        Assert.InRange(Object.FindFirstObjectByType<MaskedEnemy>().transform.position.y, -1.951f, -1.9f);
        Assert.DoesNotContain(RuntimeManager.Instances, i => i.path == "event:/Fire");
    }
}
