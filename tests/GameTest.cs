using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The host's part, shared by the tests: a fresh scene with a main camera, the game's log and result,
// and short ways to build what the games' fields expect.
public abstract class GameTest
{
    protected readonly List<string> Log = new List<string>();
    protected int? Result;

    protected GameTest()
    {
        // Tests share the static Engine, which is why parallel runs are disabled for the assembly.
        // Each test builds a new instance, so every test starts from a fresh scene.
        Engine.Reset();
        // The fixed seed makes the games' random layouts the same on every run, so the tests can
        // rely on them.
        UnityEngine.Random.InitState(7);
        GameObject cam = Obj("Main Camera");
        // The tag lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // Log collects every message logged during the test, and the asserts check the games' log
        // lines against it.
        Application.logMessageReceived += (text, stack, type) => Log.Add(text);
    }

    protected T Game<T>() where T : MainGameScript
    {
        T game = Obj("game").AddComponent<T>();
        // Result stays null until the game raises GameEnded.
        game.GameEnded += status => Result = status;
        return game;
    }

    /// <summary>
    /// True once GameEnded has fired, with maxSeconds bounding the wait.
    /// </summary>
    protected bool RunToEnd(float maxSeconds = 60) { return Engine.RunUntil(() => Result != null, maxSeconds); }

    // Plays on a task, so that a game that freezes fails the test with `frozen` instead of hanging it.
    protected static void PlayWithin(float seconds, System.Func<bool> play, string frozen)
    {
        var task = System.Threading.Tasks.Task.Run(play);
        // An assert that fails inside play surfaces here as an AggregateException from Wait.
        Xunit.Assert.True(task.Wait(System.TimeSpan.FromSeconds(seconds)), frozen);
        Xunit.Assert.True(task.Result);
    }

    protected static GameObject Obj(string name, float x = 0, float y = 0, Component parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        // The position is set after parenting, so x and y are world coordinates, not local ones.
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    // An object that takes clicks: a unit box.
    protected static GameObject Button(string name, float x = 0, float y = 0, Component parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    // An object that is drawn.
    protected static GameObject Sprite(string name, float x = 0, float y = 0, Component parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    // A drawn object that takes clicks through a PolygonCollider2D.
    protected static GameObject Piece(string name, float x = 0, float y = 0, Component parent = null)
    {
        GameObject go = Sprite(name, x, y, parent);
        go.AddComponent<PolygonCollider2D>();
        return go;
    }

    // A sequence whose variants are named by `names`; `make` builds each variant.
    protected static ObjectSequence Sequence(string name, float x, float y, Component parent, IEnumerable<string> names,
        System.Func<string, float, float, Component, GameObject> make = null)
    {
        var seq = Obj(name, x, y, parent).AddComponent<ObjectSequence>();
        // Each variant becomes a child of the sequence at the sequence's own position. Without
        // make, the variants are plain objects.
        foreach (string variant in names) (make ?? Obj)(variant, x, y, seq);
        return seq;
    }

    protected static IEnumerable<string> Names(string prefix, int count)
    {
        // Names("face", 2) gives "face0" and "face1".
        return Enumerable.Range(0, count).Select(i => prefix + i);
    }

    protected static AudioClip Clip(string name, float seconds = 0.2f)
    {
        // Mono at 1000 samples a second, so 0.2 s gives 200 samples.
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    protected static AudioClip[] Clips(string prefix, int count)
    {
        return Names(prefix, count).Select(n => Clip(n)).ToArray();
    }

    protected static LifeHUD Hearts(int count)
    {
        var hud = Obj("hearts").AddComponent<LifeHUD>();
        for (int i = 0; i < count; i++) Obj("heart" + i, 0, 0, hud);
        return hud;
    }

    /// <summary>
    /// GetComponentsInChildren includes the hud's own Transform, hence the minus one. It skips
    /// inactive children, so a heart that has been hidden no longer counts.
    /// </summary>
    protected static int HeartsLeft(LifeHUD hud) { return hud.GetComponentsInChildren<Transform>().Length - 1; }

    // A particle effect asset that lasts `seconds`.
    protected static ParticleSystemCleaner Effect(float seconds = 0.3f)
    {
        GameObject go = Obj("effect");
        ParticleSystem.MainModule main = go.AddComponent<ParticleSystem>().main;
        main.duration = seconds;
        Engine.Prefab(go);
        return go.AddComponent<ParticleSystemCleaner>();
    }

    // The names of the clips playing now.
    protected static string[] Playing()
    {
        // These are clip names as given to Clip, for example "bad".
        return GameObject.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
    }
}
