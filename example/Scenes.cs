/*
 * Builds the menu and the first stage as object graphs in code. Register makes the shared
 * post-processing profile and hands Engine one builder per build index, and Engine runs a builder
 * only when it loads that index. Each builder starts with Common, which makes the camera, light,
 * loading canvas, player and a tagged GameManager, and then adds its own ground, menu or door.
 * Every helper goes through Child, so the names and parent paths here are what Find and tag
 * lookups later meet.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's scenes hold, with the fields a scene would set: the menu (0) and
/// a first stage (1). The tests build their objects with the same pieces.
/// </summary>
public static class Scenes
{
    // The post-processing profile is an asset: it outlives the scenes.
    public static PostProcessingProfile Profile;

    public static void Register()
    {
        // Made before any scene is loaded, so every builder reads a non-null Profile; calling
        // Register again makes a new profile that only scenes built afterwards get.
        Profile = new PostProcessingProfile();
        // The builders are passed, not run: Engine calls Menu only when LoadScene(0) loads this
        // index.
        Engine.AddScene(0, "Menu", Menu);
        Engine.AddScene(1, "Stage1", Stage1);
    }

    static void Menu()
    {
        // The player's 0.4-tall box is centred on its origin, so at y = 0.25 its bottom sits at
        // 0.05, just above the ground's top at 0, and it starts by falling onto it.
        GameManager Manager = Common(new Vector3(0, 0.25f, 0));
        Manager.SkelAnim = Child(null, "Title", Vector3.zero).AddComponent<SkeletonAnimation>();
        GameObject MenuObject = Child(null, "Menu", Vector3.zero);
        MenuObject.AddComponent<MenuScript>();
        // The buttons are children of Menu, so MenuScript's GetComponentsInChildren finds all
        // three when it disables them.
        foreach (string Name in new[] { "NewGame", "Continue", "Quit" })
        {
            Child(MenuObject, Name, Vector3.zero).AddComponent<Button>();
        }
        Manager.Menu = MenuObject;
        // A 20 by 1 box centred at y = -0.5 spans x from -10 to 10 and y from -1 to 0.
        Box(null, "Ground", new Vector3(0, -0.5f, 0), new Vector2(20, 1), "Untagged");
    }

    static void Stage1()
    {
        GameManager Manager = Common(new Vector3(-3, 0.25f, 0));
        Box(null, "Ground", new Vector3(0, -0.5f, 0), new Vector2(20, 1), "Untagged");
        End(Manager, new Vector3(3, 0.5f, 0));
        // It is 0.4 wide and 1 tall, centred at y = 0.5, so it stands on the ground from y = 0 to
        // 1, between the player's start at x = -3 and the end at x = 3.
        GameObject Door = Box(null, "Door", new Vector3(-0.8f, 0.5f, 0), new Vector2(0.4f, 1), "Untagged");
        // PhysicObject casts with useTriggers off, so a trigger door does not stop the player
        // walking through it.
        Door.GetComponent<BoxCollider2D>().isTrigger = true;
        DoorBehaviour Behaviour = Door.AddComponent<DoorBehaviour>();
        Behaviour.Stage = "Stage1";
        Behaviour.ShowTextPressUp = true;
    }

    // The stage's end: GameManager's own trigger.
    public static void End(GameManager Manager, Vector3 Position)
    {
        // This puts the collider on the object Common returned, so End must run after Common.
        Manager.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        Manager.transform.position = Position;
    }

    // What GameManager needs in every scene: the camera, the light, the loading overlay and the
    // player.
    public static GameManager Common(Vector3 PlayerPosition)
    {
        Camera(new Vector3(0, 1, -3));
        Child(null, "Directional light", Vector3.zero).AddComponent<Light>();
        GameObject Loading = Child(null, "CanvasLoading", Vector3.zero);
        foreach (string Name in new[] { "PanelBlackPanel", "PanelEmpty", "PanelFull" })
        {
            Child(Loading, Name, Vector3.zero).AddComponent<Image>();
        }
        // Inside Engine.Build every Awake waits until the builder returns, so making the player
        // before the GameManager does not matter to either one's Awake.
        Player(PlayerPosition);
        GameObject ManagerObject = Child(null, "GameManager", Vector3.zero);
        ManagerObject.tag = "GameManager";
        GameManager Manager = ManagerObject.AddComponent<GameManager>();
        // This is the same object as the camera's and the player's profile, so a setting written
        // through one is seen by the others.
        Manager._thepostprocessingprofile = Profile;
        Manager.BlackCanvasOriginal = Color.black;
        Manager.FadedBlackCanvas = Color.clear;
        return Manager;
    }

    public static GameObject Camera(Vector3 Position)
    {
        GameObject CameraObject = Child(null, "Main Camera", Position);
        CameraObject.tag = "MainCamera";
        CameraObject.AddComponent<Camera>();
        CameraObject.AddComponent<Animator>().enabled = false;
        CameraObject.AddComponent<PostProcessingBehaviour>().profile = Profile;
        CameraBehaviour Follow = CameraObject.AddComponent<CameraBehaviour>();
        // The clamp matches the 20-unit ground, whose edges are at x = -10 and 10.
        Follow.DistanceDamp = 0.2f;
        Follow.ClampedLeft = -10;
        Follow.ClampedRight = 10;
        return CameraObject;
    }

    // The player P1 with the children and fields that its Awake looks up, standing in IdleAnim.
    public static PlayerPlatformerController Player(Vector3 Position)
    {
        GameObject P1 = Child(null, "P1", Position);
        P1.tag = "Player";
        Rigidbody2D Body = P1.AddComponent<Rigidbody2D>();
        // Kinematic, because PhysicObject moves it by setting rb2d.position after its own casts
        // rather than leaving it to the solver.
        Body.bodyType = RigidbodyType2D.Kinematic;
        Body.constraints = RigidbodyConstraints2D.FreezeRotation;
        P1.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.4f);
        P1.AddComponent<CapsuleCollider2D>().size = new Vector2(0.14f, 0.36f);
        P1.AddComponent<Animator>().Play("IdleAnim");

        GameObject Sprites = Child(P1, "Sprites", Vector3.zero);
        Sprites.AddComponent<SpriteRenderer>();
        Sprites.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.4f, 1);
        // Canvas/Panel/Text is the path that Program and PlayerSetInfoBehaviour follow to read and
        // set the prompt.
        GameObject Panel = Child(Child(P1, "Canvas", new Vector3(0, 0.4f, 0)), "Panel", Vector3.zero);
        Child(Panel, "Text", Vector3.zero).AddComponent<Text>();
        Child(Panel, "Image", Vector3.zero).AddComponent<Image>();
        Child(Child(P1, "DontLookBackBackgroundCanvas", Vector3.zero), "DontLookBlackBackground", Vector3.zero).AddComponent<Image>().color = Color.clear;
        foreach (string Name in new[] { "RunAudioSource", "SlideAudioSource", "DeadAudioSource" })
        {
            Sound(Child(P1, Name, Vector3.zero));
        }
        GameObject BreathCanvas = Child(P1, "CanvasUIHoldBreath", new Vector3(0, 0.3f, 0));

        // The fields below are set after AddComponent; inside Engine.Build, or outside a frame,
        // Awake is held back until later, so it sees them already set.
        PlayerPlatformerController Player = P1.AddComponent<PlayerPlatformerController>();
        // At x = ±0.1 and y = 0.2, the sensors sit on the top corners of the player's 0.2 by 0.4
        // box.
        Player.ColliderHangingRight = Hanging(P1, Player, "ColliderHangingRight", 0.1f, false);
        Player.ColliderHangingLeft = Hanging(P1, Player, "ColliderHangingLeft", -0.1f, true);
        Player.JumpDust = Dust(P1, "JumpDust");
        Player.LandingDust = Dust(P1, "LandingDust");
        Player.RunDust1 = Dust(P1, "RunDust1");
        Player.RunDust2 = Dust(P1, "RunDust2");
        Player.BarBreath = Child(BreathCanvas, "BarBreath", Vector3.zero).AddComponent<Image>();
        Player.CanvasUIHoldBreath = BreathCanvas;
        Player.ThePostProcessingProfile = Profile;
        Player.TimeForHoldBreath = 4;
        Player.CanHoldBreath = true;
        Player.GreenClr = Color.green;
        Player.RedClr = Color.red;
        Player.OrangeClr = new Color(1, 0.5f, 0);
        return Player;
    }

    static GameObject Hanging(GameObject P1, PlayerPlatformerController Player, string Name, float X, bool Left)
    {
        GameObject Sensor = Child(P1, Name, new Vector3(X, 0.2f, 0));
        CircleCollider2D Circle = Sensor.AddComponent<CircleCollider2D>();
        Circle.radius = 0.05f;
        Circle.isTrigger = true;
        Circle.enabled = false;
        ColliderHangingBehaviour Behaviour = Sensor.AddComponent<ColliderHangingBehaviour>();
        Behaviour.LeftPos = Left;
        Behaviour._PlayerPlatformerController = Player;
        return Sensor;
    }

    static GameObject Dust(GameObject P1, string Name)
    {
        // At y = -0.2 it sits at the bottom of the player's box, and it is left inactive.
        GameObject DustObject = Child(P1, Name, new Vector3(0, -0.2f, 0));
        DustObject.AddComponent<SpriteRenderer>();
        DustObject.SetActive(false);
        return DustObject;
    }

    // A sound as a scene holds it: its clip, played when called, not on awake.
    public static AudioSource Sound(GameObject Owner)
    {
        AudioSource Source = Owner.AddComponent<AudioSource>();
        Source.playOnAwake = false;
        Source.clip = Clip(Owner.name);
        return Source;
    }

    // A ten-second clip.
    public static AudioClip Clip(string Name)
    {
        // 441000 samples at 44100 Hz on one channel last 10 s.
        return AudioClip.Create(Name, 441000, 1, 44100, false);
    }

    // A solid box, static unless given a body.
    public static GameObject Box(GameObject Parent, string Name, Vector3 Position, Vector2 Size, string Tag)
    {
        GameObject BoxObject = Child(Parent, Name, Position);
        BoxObject.tag = Tag;
        // With no Rigidbody2D on the object, this collider is static.
        BoxObject.AddComponent<BoxCollider2D>().size = Size;
        return BoxObject;
    }

    public static GameObject Child(GameObject Parent, string Name, Vector3 LocalPosition)
    {
        GameObject ChildObject = new GameObject(Name);
        if (Parent != null)
        {
            // With worldPositionStays false, the parent does not shift the local position, which
            // the next line sets as an offset from the parent, or as the world position of a root
            // object.
            ChildObject.transform.SetParent(Parent.transform, false);
        }
        ChildObject.transform.localPosition = LocalPosition;
        return ChildObject;
    }
}
