using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, the example's scenes registered, and an empty prefs file
/// of its own.
/// </summary>
public abstract class World : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    protected PlayerPlatformerController Player;
    protected Animator Anim;

    protected World()
    {
        Fresh();
    }

    protected void Fresh()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = prefs;
        PlayerPrefs.DeleteAll();
        Scenes.Register();
    }

    // A job that ends in a script's throw does not work: the test fails on it.
    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Engine.Errors);
    }

    // Loads a registered scene and plays past the player's one-second input lock.
    protected void Load(int Scene)
    {
        Engine.LoadScene(Scene);
        Engine.Frame(1 / 60f);
        Found();
        Engine.Run(1.5f);
    }

    // The camera, the light, a ground whose top is y = 0 and the player at x, with no GameManager.
    protected void Bare(float X)
    {
        Scenes.Camera(new Vector3(0, 1, -3));
        new GameObject("Directional light").AddComponent<Light>();
        Scenes.Box(null, "Ground", new Vector3(0, -0.5f, 0), new Vector2(40, 1), "Untagged");
        Player = Scenes.Player(new Vector3(X, 0.21f, 0));
        Anim = Player.GetComponent<Animator>();
        Engine.Run(1.5f);
    }

    protected void Found()
    {
        Player = GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>();
        Anim = Player.GetComponent<Animator>();
    }

    protected static GameObject Trigger(string Name, Vector3 Position, Vector2 Size, string Tag)
    {
        GameObject Box = Scenes.Box(null, Name, Position, Size, Tag);
        Box.GetComponent<BoxCollider2D>().isTrigger = true;
        return Box;
    }

    // How many copies of a prefab Instantiate has made that still live.
    protected static int Clones(string Name)
    {
        return Resources.FindObjectsOfTypeAll<GameObject>().Count(Clone => Clone.name == Name + "(Clone)");
    }

    // How many handlers a skeleton's End event holds.
    protected static int EndHandlers(Spine.Unity.SkeletonAnimation Skeleton)
    {
        Delegate End = (Delegate)typeof(Spine.AnimationState).GetField("End", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Skeleton.AnimationState);
        return End == null ? 0 : End.GetInvocationList().Length;
    }

    protected static Vector2 Velocity(PhysicObject Body)
    {
        return (Vector2)typeof(PhysicObject).GetField("velocity", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Body);
    }

    protected static void Walk(float Axis, float Seconds)
    {
        Input.SetAxis("Horizontal", Axis);
        Engine.Run(Seconds);
        Input.SetAxis("Horizontal", 0);
    }

    protected static void Press(string Button)
    {
        Input.SetButton(Button, true);
        Engine.Frame(1 / 60f);
        Input.SetButton(Button, false);
    }
}
