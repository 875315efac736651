/*
 * Tests WaypointPath and FollowRocket on hand-built GameObjects, with no scene loaded. Each test
 * class resets Host in its constructor. The tests then add the component to the objects and check
 * positions or velocity. WaypointPath is checked for how it orders, wraps and searches its points;
 * FollowRocket for how it picks a target and keeps its course across frames.
 */
using System.Linq;
using cyrivan.AVK;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WaypointPathTests
{
    public WaypointPathTests()
    {
        Host.Reset();
    }

    // Awake runs as the component is added to the live object, after its children exist.
    private static WaypointPath MakePath(params string[] names)
    {
        var path = new GameObject("Path");
        foreach (string name in names)
        {
            var child = new GameObject(name);
            child.transform.parent = path.transform;
            // Each x coordinate is the number after "WP", so every waypoint shows which child it
            // came from.
            child.transform.position = new Vector3(int.Parse(name.Substring(2)), 0, 0);
        }
        return path.AddComponent<WaypointPath>();
    }

    [Fact]
    public void WaypointsComeFromChildrenInNameOrderAndTheChildrenGo()
    {
        WaypointPath path = MakePath("WP2", "WP10", "WP1");
        Assert.Equal(3, path.count);
        Assert.Equal(0, path.transform.childCount);
        // Names are ordered as text, so WP10 falls between WP1 and WP2; the children are removed
        // once read.
        Assert.Equal(new[] { 1f, 10f, 2f }, new[] { 0, 1, 2 }.Select(i => path.WaypointAtIndex(i).x));
    }

    [Fact]
    public void WaypointAtIndexWrapsBothWaysAndAnEmptyPathGivesZero()
    {
        WaypointPath path = MakePath("WP1", "WP2", "WP3");
        Assert.Equal(1f, path.WaypointAtIndex(3).x);
        // With three points, 3 wraps to index 0, -1 to index 2 and -5 to index 1, whose x is 2.
        Assert.Equal(3f, path.WaypointAtIndex(-1).x);
        Assert.Equal(2f, path.WaypointAtIndex(-5).x);
        Assert.Equal(Vector3.zero, MakePath().WaypointAtIndex(5));
    }

    [Fact]
    public void IndexClosestToKeepsTheFirstOfEqualsAndIsMinusOneWhenEmpty()
    {
        WaypointPath path = MakePath("WP1", "WP5", "WP9");
        // (6,3,0) is about 3.2 from WP5, 4.2 from WP9 and 5.8 from WP1, so index 1 is returned.
        Assert.Equal(1, path.IndexClosestTo(new Vector3(6, 3, 0)));
        // (3,0,0) is 2 from both WP1 and WP5, and the tie keeps the first, index 0.
        Assert.Equal(0, path.IndexClosestTo(new Vector3(3, 0, 0)));
        Assert.Equal(-1, MakePath().IndexClosestTo(Vector3.zero));
    }
}

public class FollowRocketTests
{
    public FollowRocketTests()
    {
        Host.Reset();
    }

    private static GameObject Car(Vector3 at)
    {
        var car = new GameObject("Car") { tag = "Cars" };
        car.transform.position = at;
        return car;
    }

    // As the homing weapon fires it: Start picks the target, FixedUpdate steers.
    private static Rigidbody Fire()
    {
        var rocket = new GameObject("Rocket");
        var body = rocket.AddComponent<Rigidbody>();
        rocket.AddComponent<FollowRocket>();
        Host.Frame();
        return body;
    }

    [Fact]
    public void FliesAt80TowardTheNearestCar()
    {
        Car(new Vector3(30, 0, 0));
        Car(new Vector3(0, 0, -10));
        Car(new Vector3(0, 0, 10)).SetActive(false);
        // The car at (0,0,-10) is nearest at 10, and the inactive car is skipped, so the rocket
        // flies 80 along -z.
        Assert.Equal(new Vector3(0, 0, -80), Fire().velocity);
    }

    [Fact]
    public void WithoutACarOrOnceItsTargetIsGoneItKeepsItsVelocity()
    {
        Assert.Equal(Vector3.zero, Fire().velocity);

        GameObject car = Car(new Vector3(10, 0, 0));
        Rigidbody body = Fire();
        // After its target is destroyed, the rocket ignores the new car and keeps its (80,0,0).
        Object.Destroy(car);
        Car(new Vector3(-10, 0, 0));
        Host.Frame();
        Assert.Equal(new Vector3(80, 0, 0), body.velocity);
    }
}
