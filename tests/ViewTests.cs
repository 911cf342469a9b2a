/*
 * Checks the camera-follow and depth-sorting components by building scene objects, stepping frames
 * through Host.Frame, and asserting on the resulting positions and sorting orders. Each test
 * configures its components before activating their objects, then moves transforms between frames
 * to see how the components respond.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;
using static Scenes;

public class ViewTests : SceneTest
{
    [Fact]
    public void TheCameraFollowsThePlayerInsideItsBox()
    {
        GameObject target = Make("Player", 2, 1);
        target.SetActive(true);
        GameObject view = Make("Main Camera");
        view.transform.position = new Vector3(0, 0, -10);
        CameraFollow follow = view.AddComponent<CameraFollow>();
        follow.playerPosition = target.transform;
        (follow.minX, follow.maxX, follow.minY, follow.maxY) = (-5, 5, -3, 3);
        view.SetActive(true);

        Host.Frame();
        Assert.Equal((2f, 1f, -10f), (view.transform.position.x, view.transform.position.y, view.transform.position.z));
        target.transform.position = new Vector3(9, -7, 0);
        Host.Frame();
        // The player at (9, -7) is outside the box, so x clamps to 5 and y clamps to -3.
        Assert.Equal((5f, -3f, -10f), (view.transform.position.x, view.transform.position.y, view.transform.position.z));
    }

    [Fact]
    public void SpritesAndGroupsSortByTheirHeightEachFrame()
    {
        GameObject sprite = Make("Crate", 0, 1.23f);
        SpriteRenderer renderer = sprite.AddComponent<SpriteRenderer>();
        Host.Set(sprite.AddComponent<DepthSortByY>(), "baseSortingOrder", 10);
        sprite.SetActive(true);
        GameObject group = Make("Guard", 0, -0.5f);
        SortingGroup sorting = group.AddComponent<SortingGroup>();
        group.AddComponent<DepthSortGroupByY>();
        group.SetActive(true);

        Host.Frame();
        // Expected orders fit base minus 100 times y: 10 - 123 = -113 for the crate, and 0 + 50 =
        // 50 for the guard.
        Assert.Equal((-113, 50), (renderer.sortingOrder, sorting.sortingOrder));
        sprite.transform.position = new Vector3(0, -0.5f, 0);
        group.transform.position = new Vector3(0, 2, 0);
        Host.Frame();
        Assert.Equal((60, -200), (renderer.sortingOrder, sorting.sortingOrder));
    }

    [Fact]
    public void OneTimeSortingIsSetOnceOnly()
    {
        GameObject sprite = Make("Wall", 0, 2);
        SpriteRenderer renderer = sprite.AddComponent<SpriteRenderer>();
        Host.Set(sprite.AddComponent<DepthSortByY>(), "oneTime", true);
        sprite.SetActive(true);

        Host.Frame();
        sprite.transform.position = new Vector3(0, 5, 0);
        Host.Frame();
        // Sorting every frame would give -500 at y 5, but oneTime keeps the -200 set at y 2.
        Assert.Equal(-200, renderer.sortingOrder);
    }
}
