// The host's part: builds a scene from the nine scripts, plays it through the stand-in's frame loop
// and prints what a player would see. The tests build their scenes from the same pieces.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a scene by hand and then alternates two kinds of step. The scene holds prefab objects
/// that stay out of the frame loop and live objects wired into each script's fields. Play runs
/// frames of 0.25 s each. Between calls to Play, Main acts directly: it moves the player, fires a
/// copy of the projectile, destroys objects and clicks. After each frame, Play compares the scene
/// and the GUI with the previous frame and prints only what changed, keeping that history in the
/// static fields seen, drawn and shown, so seen must be filled before the first Play.
/// </summary>
public static class Program
{
    /// <summary>
    /// Holds the last text printed for each Text; a Text missing here counts as empty, so empty
    /// texts are never printed.
    /// </summary>
    static Dictionary<Text, string> shown = new Dictionary<Text, string>();
    /// <summary>
    /// Holds the scene as it stood after the previous frame; Play compares against it to report
    /// what spawned and what was removed.
    /// </summary>
    static List<GameObject> seen;
    static string drawn = "";

    static void Main()
    {
        Sun sun = SolarSystem();
        sun.amound = 2;
        tutorial player = Player(sun.Defence, sun.transform);
        player.transform.position = new Vector3(0, 0.5f, 30);
        player.gameObject.AddComponent<Signal>().show = true;
        LineRenderer line = player.gameObject.AddComponent<LineRenderer>();
        TopDownFollow camera = Camera(player.transform);
        Fps();
        Group(player.warp);
        MoveForward projectile = Projectile();
        // Taken after building, so the first report lists only what the frames spawn; Play's
        // Except would throw if this list were still null.
        seen = Engine.objects.ToList();

        // Ten frames of 0.25 s end at t = 2.5.
        Play(10);
        player.transform.position = new Vector3(40, 0.5f, -30);
        Play(1);
        Say($"camera at {camera.transform.position}, signal line from {line.positions[0]}");
        // Instantiate returns the copy's component at the same index as the prefab's component, so
        // this is the new shot's MoveForward, not the prefab's.
        MoveForward shot = (MoveForward) Object.Instantiate(projectile, player.transform.position, player.transform.rotation);
        Play(2);
        shot.OnCollisionEnter(new Collision());
        Object.Destroy(Live("enemy")[0]);
        Play(2);

        stats.monie = 7;
        Live("station")[0].transform.GetComponent<SpaceStation>().OnMouseUp();
        Play(1);
        // The click lands at (400, 250), 50 px above the centre, where the station tests find the
        // five-soul button: 7 souls minus 5 leaves 2.
        Engine.Click(Screen.width / 2, Screen.height / 2 - 50);
        Play(1);
        Say($"souls left: {stats.monie}");
        // Live keeps creation order, so player.planet1 comes first and survives until the Destroy
        // call further down.
        foreach (GameObject planet in Live("planet").Skip(1)) Object.Destroy(planet);
        Play(2);
        player.transform.position = new Vector3(0, 0.5f, 5);
        Play(1);
        Object.Destroy(player.planet1.gameObject);
        Play(2);

        stats.score = 42;
        new GameObject("win").AddComponent<winscreen>();
        Play(1);
        Engine.Click(10, 460);
        Play(1);
        Say($"level loaded: {Application.loadedLevel}");
    }

    public static Transform Prefab(string name) => new GameObject(name) { isPrefab = true }.transform;

    /// <summary>
    /// Objects passed to Destroy stay listed until the frame in which their removal comes due.
    /// </summary>
    public static GameObject[] Live(string name) => Engine.objects.Where(o => !o.isPrefab && o.name == name).ToArray();

    public static Sun SolarSystem()
    {
        Sun sun = new GameObject("sun").AddComponent<Sun>();
        sun.possibleLeft = new[] { Prefab("planet") };
        sun.possibleStationLeft = new[] { Station().transform };
        sun.Defence = new GameObject("Defence").transform;
        sun.Explosion = Prefab("Explosion");
        sun.extra = new GameObject("extra").transform;
        return sun;
    }

    public static SpaceStation Station()
    {
        SpaceStation station = Prefab("station").gameObject.AddComponent<SpaceStation>();
        station.possiblefive = new[] { Prefab("turret") };
        station.possibleten = new[] { Prefab("cannon") };
        station.possibletwentyfive = new[] { Prefab("fleet") };
        return station;
    }

    public static tutorial Player(Transform galaxy, Transform sun)
    {
        tutorial player = new GameObject("player").AddComponent<tutorial>();
        player.textbox = new GameObject("textbox").AddComponent<Text>().transform;
        player.galaxy = galaxy;
        player.planet1 = new GameObject("planet").transform;
        player.planet2 = new GameObject("planet").transform;
        // Both planets get galaxy as parent; the setter also adds each one to galaxy's children
        // list.
        player.planet1.parent = player.planet2.parent = galaxy;
        player.planet1.position = new Vector3(40, 1, -40);
        player.planet2.position = new Vector3(-40, 1, 40);
        player.sun = sun;
        player.warp = Prefab("warp");
        return player;
    }

    public static TopDownFollow Camera(Transform target)
    {
        TopDownFollow camera = new GameObject("camera").AddComponent<TopDownFollow>();
        camera.target = target;
        return camera;
    }

    public static Text Fps()
    {
        Text text = new GameObject("fps").AddComponent<Text>();
        text.gameObject.AddComponent<FpsCounter>();
        return text;
    }

    public static MoveForward Projectile()
    {
        MoveForward projectile = Prefab("projectile").gameObject.AddComponent<MoveForward>();
        projectile.gameObject.AddComponent<Rigidbody>();
        projectile.Explosion = Prefab("Explosion");
        return projectile;
    }

    public static Wees Group(Transform warp)
    {
        Wees group = new GameObject("enemies").AddComponent<Wees>();
        group.warp = warp;
        new GameObject("enemy").transform.parent = group.transform;
        return group;
    }

    static void Say(string line) => System.Console.WriteLine($"{Time.time:F2}s {line}");

    static void Play(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(0.25f);
            foreach (GameObject o in Engine.objects.Except(seen)) Say($"spawned {o.name} at {o.transform.position}");
            foreach (GameObject o in seen.Except(Engine.objects)) Say($"removed {o.name}");
            seen = Engine.objects.ToList();
            // The old labels are read before the assignment, so this prints only when a frame
            // draws something new and nonempty.
            if (drawn != (drawn = string.Join(" | ", Engine.drawn)) && drawn != "") Say($"GUI: {drawn}");
            // Prints each Text whose content differs from what was last printed for it, and
            // records the new content as it prints.
            foreach (Text text in Engine.objects.Select(o => o.transform.GetComponent<Text>()).Where(t => t != null && shown.GetValueOrDefault(t, "") != t.text))
                Say($"{text.gameObject.name} text: {shown[text] = text.text}");
        }
    }
}
