using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene from empty and plays it through the stand-in's frame loop.
public class SceneTest
{
    public SceneTest() { Engine.Reset(); stats.monie = 0; }

    protected static T Make<T>(string name) where T : Component, new() { return new GameObject(name).AddComponent<T>(); }
    protected static Transform Prefab(string name) { return new GameObject(name) { isPrefab = true }.transform; }
    protected static GameObject[] Spawned(string name) { return Engine.objects.Where(o => !o.isPrefab && o.name == name).ToArray(); }
    protected static void Run(int frames, float deltaTime = 0.5f) { for (int i = 0; i < frames; i++) Engine.Frame(deltaTime); }

    protected static SpaceStation Station()
    {
        SpaceStation station = Make<SpaceStation>("station");
        station.transform.position = new Vector3(3, 1, 4);
        station.transform.rotation = Quaternion.Euler(0, 180, 0);
        station.possiblefive = new[] { Prefab("five") };
        station.possibleten = new[] { Prefab("ten") };
        station.possibletwentyfive = new[] { Prefab("twentyfive") };
        return station;
    }

    protected static Sun SolarSystem()
    {
        Sun sun = Make<Sun>("sun");
        sun.transform.position = new Vector3(100, 0, 100);
        sun.possibleLeft = new[] { Prefab("planet") };
        sun.possibleStationLeft = new[] { Prefab("station") };
        sun.Defence = new GameObject("Defence").transform;
        sun.Explosion = Prefab("Explosion");
        sun.extra = new GameObject("extra").transform;
        return sun;
    }

    protected static tutorial Tutorial(out Text text)
    {
        tutorial player = Make<tutorial>("player");
        text = Make<Text>("textbox");
        player.textbox = text.transform;
        player.galaxy = new GameObject("galaxy").transform;
        new GameObject("planet").transform.parent = player.galaxy;
        new GameObject("planet").transform.parent = player.galaxy;
        player.sun = new GameObject("sun").transform;
        player.warp = Prefab("warp");
        return player;
    }

    protected static MoveForward Shot()
    {
        MoveForward shot = Make<MoveForward>("shot");
        shot.gameObject.AddComponent<Rigidbody>();
        shot.Explosion = Prefab("Explosion");
        shot.transform.position = new Vector3(0, 3, 0);
        shot.transform.rotation = Quaternion.Euler(30, 90, 0);
        return shot;
    }
}

public class JobTests : SceneTest
{
    [Fact]
    public void FpsCounterShowsTheMeanRateOnceTheIntervalRunsOut()
    {
        Text text = Make<Text>("fps");
        text.gameObject.AddComponent<FpsCounter>();
        text.text = "-";
        Run(3, 0.125f);
        Assert.Equal("-", text.text);
        Run(1, 0.125f);
        Assert.Equal("8.00", text.text);
    }

    [Fact]
    public void ProjectileFliesFlatAlongItsYawAndExplodesOnCollision()
    {
        MoveForward shot = Shot();
        Run(2);
        Vector3 place = shot.transform.position;
        Assert.Equal(10, place.x, 3);
        Assert.Equal(0.5f, place.y);
        Assert.Equal(0, place.z, 3);
        shot.OnCollisionEnter(new Collision());
        Run(1);
        Assert.False(shot);
        Assert.Equal(place.x, Spawned("Explosion").Single().transform.position.x, 3);
    }

    [Fact]
    public void SignalLineFollowsTheObjectOnceShown()
    {
        Signal signal = Make<Signal>("player");
        LineRenderer line = signal.gameObject.AddComponent<LineRenderer>();
        line.enabled = false;
        signal.show = true;
        signal.transform.position = new Vector3(1, 0, 2);
        Run(1);
        Assert.Equal(new Vector3(1, 0, 2), line.positions[0]);
        Assert.True(line.enabled);
    }

    [Fact]
    public void StationSellsATierFivePrefabForFiveSouls()
    {
        stats.monie = 7;
        SpaceStation station = Station();
        station.OnMouseUp();
        Run(1);
        Assert.StartsWith("Welcom to cthulhu's station", Engine.drawn[1]);
        Assert.Equal(new[] { "X", "5", "10", "25" }, Engine.drawn.Skip(2));
        Engine.Click(Screen.width * 0.5f, Screen.height * 0.5f - 50);
        Run(1);
        Assert.Equal(2, stats.monie);
        Assert.False(station);
        Transform bought = Spawned("five").Single().transform;
        Assert.Equal(new Vector3(3, 1, 4), bought.position);
        Assert.Equal(station.transform.rotation, bought.rotation);
    }

    [Fact]
    public void SunSpawnsItsSystemAndExplodesWhenDefenceIsEmpty()
    {
        Sun sun = SolarSystem();
        Run(3);
        GameObject[] planets = Spawned("planet");
        Assert.Equal(3, planets.Length);
        Assert.InRange(Spawned("station").Length, 1, 2);
        foreach (GameObject planet in planets.Concat(Spawned("station")))
        {
            Assert.InRange(planet.transform.position.x, 50, 150);
            Assert.Equal(1, planet.transform.position.y);
            Assert.InRange(planet.transform.position.z, 50, 150);
            Assert.Equal(-1, planet.transform.forward.z, 3);
        }
        Assert.All(planets, p => Assert.Same(sun.Defence, p.transform.parent));
        Assert.Empty(Spawned("Explosion"));
        foreach (GameObject planet in planets) Object.Destroy(planet);
        Run(2);
        Assert.Equal(new Vector3(100, 0, 100), Spawned("Explosion").Single().transform.position);
        Assert.False(sun);
        Assert.False(sun.extra);
    }

    [Fact]
    public void CameraSitsAboveAndBehindTheTargetLookingAtIt()
    {
        TopDownFollow camera = Make<TopDownFollow>("camera");
        camera.target = new GameObject("player").transform;
        camera.target.position = new Vector3(2, 0, 3);
        Run(1);
        Assert.Equal(new Vector3(2, 20, -12), camera.transform.position);
        Vector3 forward = camera.transform.forward;
        Assert.Equal(0, forward.x, 3);
        Assert.Equal(-0.8f, forward.y, 3);
        Assert.Equal(0.6f, forward.z, 3);
    }

    [Fact]
    public void GroupWarpsOnceItsLastChildIsGone()
    {
        Wees group = Make<Wees>("group");
        group.warp = Prefab("warp");
        GameObject enemy = new GameObject("enemy");
        enemy.transform.parent = group.transform;
        group.transform.position = new Vector3(5, 0, 5);
        Object.Destroy(enemy);
        Run(2);
        Assert.Equal(new Vector3(0, 0, 0), Spawned("warp").Single().transform.position);
        Assert.False(group);
    }

    [Fact]
    public void TutorialShowsControlsAfterTwoSecondsAndWarpsWhenThePlanetsAreGone()
    {
        tutorial player = Tutorial(out Text text);
        Run(4);
        Assert.Equal("", text.text);
        Run(1);
        Assert.StartsWith("Hold to move - Tap to shoot", text.text);
        foreach (GameObject planet in Spawned("planet")) Object.Destroy(planet);
        Run(3);
        Assert.Equal("Go back to the sun to finish the tutorial.", text.text);
        Assert.Single(Spawned("warp"));
        Assert.False(player.enabled);
    }

    [Fact]
    public void WinScreenShowsTheScoreAndGoesBackToTheMenu()
    {
        stats.score = 42;
        Make<winscreen>("win");
        Run(1);
        Assert.EndsWith("Your score is:\n\n42", Engine.drawn[0]);
        Engine.Click(10, 460);
        Run(1);
        Assert.Equal(1, Application.loadedLevel);
    }
}
