/*
 * xUnit tests that build scenes with the Program factories, drive them with Engine.Frame, and then
 * check positions, GUI labels in Engine.drawn, Text contents and which objects are live. The
 * SceneTest constructor runs again for every test and clears the engine and the souls count,
 * because both are static. The assembly attribute turns off parallel runs for the same reason.
 * JobTests check each script's main behaviour, and RuleTests check limits, timing and random
 * counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene.
public class SceneTest
{
    /// <summary>
    /// Engine.Reset does not touch stats, so monie is zeroed here; score is set by the one test
    /// that reads it.
    /// </summary>
    public SceneTest() { Engine.Reset(); stats.monie = 0; }

    /// <summary>
    /// Frames are half a second by default, so Run(3) after a reset ends at t = 1.5.
    /// </summary>
    protected static void Run(int frames, float deltaTime = 0.5f) { for (int i = 0; i < frames; i++) Engine.Frame(deltaTime); }
    /// <summary>
    /// Offsets are taken from the screen centre (400, 300), so Click(-50) presses at (400, 250).
    /// </summary>
    protected static void Click(float y) => Engine.Click(Screen.width / 2, Screen.height / 2 + y);
    /// <summary>
    /// Copies the prefab to (3, 1, 4), pitched 30 and yawed 90 degrees, and returns the copy's
    /// matching component.
    /// </summary>
    protected static T Spawn<T>(T prefab) where T : Component => (T) Object.Instantiate(prefab, new Vector3(3, 1, 4), Quaternion.Euler(30, 90, 0));
    protected static tutorial Tutorial(out Text text)
    {
        tutorial player = Player(new GameObject("galaxy").transform, new GameObject("sun").transform);
        text = player.textbox.GetComponent<Text>();
        return player;
    }
}

public class JobTests : SceneTest
{
    [Fact]
    public void FpsCounterShowsTheMeanRateOnceTheIntervalRunsOut()
    {
        Text text = Fps();
        text.text = "-";
        // Three frames of 0.125 s reach t = 0.375 with the text unchanged; the fourth reaches 0.5
        // s and shows 4 frames / 0.5 s = 8.00.
        Run(3, 0.125f);
        Assert.Equal("-", text.text);
        Run(1, 0.125f);
        Assert.Equal("8.00", text.text);
    }

    [Fact]
    public void ProjectileFliesFlatAlongItsYawAndExplodesOnCollision()
    {
        MoveForward shot = Spawn(Projectile());
        Run(2);
        // Two half-second frames move the shot from (3, 1, 4) ten units along +x, the direction of
        // the 90 degree yaw, while the 30 degree pitch is ignored and the height becomes 0.5.
        Assert.Equal("(13.0, 0.5, 4.0)", shot.transform.position.ToString());
        shot.OnCollisionEnter(new Collision());
        Run(1);
        Assert.False(shot);
        Assert.Equal("(13.0, 0.5, 4.0)", Live("Explosion")[0].transform.position.ToString());
    }

    [Fact]
    public void SignalLineFollowsTheObjectOnceShown()
    {
        Signal signal = new GameObject("player").AddComponent<Signal>();
        LineRenderer line = signal.gameObject.AddComponent<LineRenderer>();
        line.enabled = false;
        signal.transform.position = new Vector3(1, 0, 2);
        Run(1);
        Assert.False(line.enabled);
        signal.show = true;
        Run(1);
        Assert.Equal(new Vector3(1, 0, 2), line.positions[0]);
        Assert.True(line.enabled);
    }

    [Fact]
    public void StationSellsATierFivePrefabForFiveSouls()
    {
        stats.monie = 7;
        SpaceStation station = Spawn(Station());
        station.OnMouseUp();
        Run(1);
        Assert.Equal(new[] { "X", "5", "10", "25" }, Engine.drawn.Skip(2));
        // This is the five-soul button: 7 souls minus 5 leaves 2, and the station is gone by the
        // end of the same frame.
        Click(-50);
        Run(1);
        Assert.Equal(2, stats.monie);
        Assert.False(station);
        Transform bought = Live("turret").Single().transform;
        Assert.Equal(new Vector3(3, 1, 4), bought.position);
        Assert.Equal(station.transform.rotation, bought.rotation);
    }

    [Fact]
    public void SunSpawnsItsSystemAndExplodesWhenDefenceIsEmpty()
    {
        Sun sun = SolarSystem();
        sun.transform.position = new Vector3(100, 0, 100);
        Run(3);
        GameObject[] planets = Live("planet");
        Assert.All(planets, p => Assert.Same(sun.Defence, p.transform.parent));
        foreach (Transform t in planets.Concat(Live("station")).Select(o => o.transform))
            Assert.True(System.Math.Abs(t.position.x - 100) <= 50 && System.Math.Abs(t.position.z - 100) <= 50 && t.position.y == 1 && t.forward.z < -0.99f);
        Assert.Equal(3, planets.Length);
        Assert.Empty(Live("Explosion"));
        foreach (GameObject planet in planets) Object.Destroy(planet);
        Run(2);
        Assert.Equal(new Vector3(100, 0, 100), Live("Explosion").Single().transform.position);
        Assert.False(sun);
        Assert.False(sun.extra);
    }

    [Fact]
    public void CameraSitsAboveAndBehindTheTargetLookingAtIt()
    {
        TopDownFollow camera = Camera(new GameObject("player").transform);
        camera.target.position = new Vector3(2, 0, 3);
        Run(1);
        // The camera sits at offset (0, 20, -15) from the target at (2, 0, 3); looking back along
        // (0, -20, 15), which has length 25, gives forward (0, -0.8, 0.6).
        Assert.Equal(new Vector3(2, 20, -12), camera.transform.position);
        Assert.Equal("(0.0, -0.8, 0.6)", camera.transform.forward.ToString());
    }

    [Fact]
    public void GroupWarpsOnceItsLastChildIsGone()
    {
        Wees group = Group(Prefab("warp"));
        group.transform.position = new Vector3(5, 0, 5);
        Run(2);
        Assert.Empty(Live("warp"));
        Object.Destroy(Live("enemy")[0]);
        Run(2);
        // The warp is expected at the origin, not at the group's (5, 0, 5).
        Assert.Equal(new Vector3(0, 0, 0), Live("warp").Single().transform.position);
        Assert.False(group);
    }

    [Fact]
    public void TutorialShowsControlsAfterTwoSecondsAndWarpsWhenThePlanetsAreGone()
    {
        tutorial player = Tutorial(out Text text);
        // Four frames end at t = 2.0; Start runs in the first frame at t = 0.5, so the hint two
        // seconds later comes on the fifth frame at 2.5.
        Run(4);
        Assert.Equal("", text.text);
        Run(1);
        Assert.StartsWith("Hold to move - Tap to shoot", text.text);
        foreach (GameObject planet in Live("planet")) Object.Destroy(planet);
        Run(3);
        Assert.StartsWith("Go back to the sun", text.text);
        Assert.Single(Live("warp"));
        Assert.False(player.enabled);
    }

    [Fact]
    public void WinScreenShowsTheScoreAndGoesBackToTheMenu()
    {
        stats.score = 42;
        new GameObject("win").AddComponent<winscreen>();
        Run(1);
        Assert.EndsWith("Your score is:\n\n42", Engine.drawn[0]);
        Engine.Click(10, 460);
        Run(1);
        Assert.Equal(1, Application.loadedLevel);
    }
}

public class RuleTests : SceneTest
{
    [Fact]
    public void StationDoesNothingWithoutItsMenuOrEnoughSouls()
    {
        SpaceStation station = Spawn(Station());
        int objects = Engine.objects.Count;
        stats.monie = 25;
        Click(-50);
        Run(1);
        Assert.Empty(Engine.drawn);
        station.OnMouseUp();
        // With one soul short of each price, clicks on the rows 50 above, 25 below and 100 below
        // the centre buy nothing and the station stays.
        foreach ((int souls, float y) in new[] { (4, -50f), (9, 25f), (24, 100f) })
        {
            stats.monie = souls;
            Click(y);
            Run(1);
            Assert.Equal(souls, stats.monie);
        }
        Assert.True(station);
        Assert.Equal(objects, Engine.objects.Count);
        Click(-125);
        // The click 125 above the centre closes the menu; the frame that takes the click still
        // draws its buttons, so only the second frame shows drawn empty.
        Run(2);
        Assert.Empty(Engine.drawn);
    }

    [Fact]
    public void SunMakesOneOrTwoStations()
    {
        HashSet<int> counts = new HashSet<int>();
        // Forty fresh systems; the test passes only if both one and two stations turn up and no
        // other count does.
        for (int i = 0; i < 40; i++)
        {
            Engine.Reset();
            SolarSystem();
            Run(3);
            counts.Add(Live("station").Length);
        }
        Assert.Equal(new HashSet<int> { 1, 2 }, counts);
    }

    [Fact]
    public void ProjectileIsGoneTwoSecondsAfterItsFirstFrame()
    {
        MoveForward shot = Spawn(Projectile());
        Run(1);
        // The first frame ends at t = 0.5; fifteen eighth-second frames reach 2.375 with the shot
        // still live, and the next, at 2.5, removes it. Eighths add up exactly in floating point.
        Run(15, 0.125f);
        Assert.True(shot);
        Run(1, 0.125f);
        Assert.False(shot);
    }

    [Fact]
    public void TutorialHintsFollowThePlanetsAndTheStages()
    {
        tutorial player = Tutorial(out Text text);
        player.transform.position = new Vector3(30, 1, -30);
        Run(1);
        Assert.StartsWith("Shoot all", text.text);
        (player.planet1, player.planet2, text.text) = (null, player.planet1, "");
        Run(1);
        Assert.StartsWith("Shoot all", text.text);
        // Live lists planets in creation order, so index 1 is the original planet2, which the
        // player no longer references.
        Object.Destroy(Live("planet")[1]);
        Run(2);
        Assert.StartsWith("Follow the orange glow", text.text);
        player.transform.position = new Vector3(5, 0, 0);
        Run(1);
        Assert.Equal("Destroy all the planets!", text.text);
        player.transform.position = new Vector3(0, 0, -30);
        Run(1);
        Assert.Equal("Destroy all the planets!", text.text);
    }

    [Fact]
    public void GroupWithoutWarpIsStillRemoved()
    {
        Group(null);
        Object.Destroy(Live("enemy")[0]);
        Run(2);
        // Even with no warp prefab, the group and its child leave the scene, so nothing at all is
        // left.
        Assert.Empty(Engine.objects);
    }
}
