/*
 * Exercises the stage puzzle and trap scripts on a bare stage. Each test assembles only the
 * objects a behaviour reads and assigns its public fields directly, or by reflection where only a
 * name is at hand. It then lets the player walk into a trigger or feeds input, steps time, and
 * checks flags, tags, colours, transforms, animator parameters and clone counts. Paint gives
 * objects a readable SpriteRenderer colour for fades and sprite swaps. EndCollider supplies the
 * GameManager-tagged collider that several scripts switch on or off. Most tests chain several
 * mechanisms, reusing the player's position from the step before.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// J28-J34: the stage puzzles and traps, met by the player in a bare stage.
/// </summary>
public class PuzzleTests : World
{
    /// <summary>
    /// Adds a white SpriteRenderer at the given alpha. Fades are asserted on this colour, so 0
    /// starts hidden and 1 starts fully shown.
    /// </summary>
    static SpriteRenderer Paint(GameObject Owner, float Alpha)
    {
        SpriteRenderer Renderer = Owner.AddComponent<SpriteRenderer>();
        Renderer.color = new Color(1, 1, 1, Alpha);
        return Renderer;
    }

    // What the GameManager-tagged object is to these scripts: its end collider.
    static BoxCollider2D EndCollider()
    {
        // Placed at x = 30, far to the right of where these tests walk, so only scripts change its
        // enabled state.
        GameObject Manager = Trigger("GameManager", new Vector3(30, 0.5f, 0), Vector2.one, "GameManager");
        return Manager.GetComponent<BoxCollider2D>();
    }

    [Fact]
    public void J28ALeverADoorFadeAndAnOpeningDoor()
    {
        Bare(0);
        // The lever trigger sits at x = 0.4, just ahead of the player. Touching it stores Lever1 =
        // 1, swaps in TriggerSprite and activates the Light child.
        GameObject Lever = Trigger("Lever", new Vector3(0.4f, 0.5f, 0), new Vector2(0.2f, 1), "Untagged");
        Paint(Lever, 1);
        Scenes.Child(Lever, "Light", Vector3.zero).SetActive(false);
        ColliderLeverForStage9Door Pull = Lever.AddComponent<ColliderLeverForStage9Door>();
        Pull.NameKey = "Lever1";
        Pull.TriggerSprite = new Sprite();
        BoxCollider2D End = EndCollider();
        DoorStage4Behaviour Fade = new GameObject("Fade").AddComponent<DoorStage4Behaviour>();
        Fade.Door = new GameObject("FadingDoor");
        Paint(Fade.Door, 0);
        Fade.OpenDoorSound = new GameObject("OpenDoorSound");
        Engine.Run(0.1f);
        Walk(1, 0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Lever1"));
        Assert.Same(Pull.TriggerSprite, Lever.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Lever.transform.GetChild(0).gameObject.activeSelf);
        // Loaded again, the pulled lever shows its child.
        GameObject Again = Scenes.Child(null, "Lever", new Vector3(-5, 0.5f, 0));
        Paint(Again, 1);
        Scenes.Child(Again, "Light", Vector3.zero).SetActive(false);
        Again.AddComponent<ColliderLeverForStage9Door>().NameKey = "Lever1";
        Engine.Frame(1 / 60f);
        Assert.True(Again.transform.GetChild(0).gameObject.activeSelf);

        // While the exit collider is enabled the faded door rises above 0.95 alpha and its sound
        // shows. After disabling, it drops below 0.05 within 1.2 s.
        Engine.Run(1.2f);
        Assert.True(Fade.OpenDoorSound.activeSelf);
        Assert.True(Fade.Door.GetComponent<SpriteRenderer>().color.a > 0.95f);
        End.enabled = false;
        Engine.Run(1.2f);
        Assert.True(Fade.Door.GetComponent<SpriteRenderer>().color.a < 0.05f);

        // On contact the door's Animator is paused at speed 0, the enemy is hidden and the
        // player's prompt reads Press Up to open. Up input resumes speed 1 and shows the enemy.
        GameObject Door = Trigger("OpenDoor", Player.transform.position + new Vector3(0.3f, 0.3f, 0), new Vector2(0.4f, 1), "Untagged");
        Door.AddComponent<Animator>();
        OpenDoorBehaviour Open = Door.AddComponent<OpenDoorBehaviour>();
        Open.Enemy = new GameObject("Enemy");
        Open.ShowInfo = true;
        Engine.Run(0.5f);
        Assert.Equal(0, Open.Anim.speed);
        Assert.False(Open.Enemy.activeSelf);
        Assert.Equal("Press Up to open", Player.transform.Find("Canvas/Panel/Text").GetComponent<Text>().text);
        Input.SetAxis("Vertical", 1);
        Engine.Frame(1 / 60f);
        Assert.Equal(1, Open.Anim.speed);
        Assert.True(Open.Enemy.activeSelf);
    }

    GameObject Painting(string ButtonToPress)
    {
        // The Picture child is created first, so GetChild(0) reaches it. The separate Background
        // renderer is looked up by name.
        GameObject Frame = Trigger("Painting", new Vector3(0.4f, 0.5f, 0), new Vector2(0.4f, 1), "Untagged");
        Paint(Scenes.Child(Frame, "Picture", new Vector3(0, 0.5f, 1)), 1);
        Scenes.Child(Frame, "Canvas", new Vector3(0, 1, 0)).AddComponent<Canvas>();
        Paint(new GameObject("Background"), 1);
        PaintingBehaviour Behaviour = Frame.AddComponent<PaintingBehaviour>();
        Behaviour.ButtonToPress = ButtonToPress;
        Behaviour.SpeedInfoCanvas = 5;
        return Frame;
    }

    [Fact]
    public void J29APaintingZoomsAndTurnsAndThreeMatchesOpenTheExit()
    {
        Bare(0);
        GameObject Frame = Painting("Interact");
        Transform Picture = Frame.transform.GetChild(0);
        Engine.Run(0.1f);
        Walk(1, 0.1f);
        Input.SetButton("Interact", true);
        // Holding Interact for 2 s locks the player, zooms the picture past 4.85× onto the
        // camera's x and raises it to sorting order 10.
        Engine.Run(2);
        Assert.False(Player.PlayerMoving);
        Assert.True(Picture.localScale.x > 4.85f);
        Assert.Equal(Camera.main.transform.position.x, Picture.position.x, 1);
        Assert.Equal(10, Picture.GetComponent<SpriteRenderer>().sortingOrder);
        // One frame of right input starts a turn, and after 2 s the picture rests at 270 degrees.
        Input.SetAxis("Horizontal", 1);
        Engine.Frame(1 / 60f);
        Input.SetAxis("Horizontal", 0);
        Engine.Run(2);
        Assert.Equal(270, Picture.eulerAngles.z, 1);
        // Releasing Interact gives movement back and shrinks the picture to about 1×.
        Input.SetButton("Interact", false);
        Engine.Run(3);
        Assert.True(Player.PlayerMoving);
        Assert.True(Picture.localScale.x < 1.01f);

        BoxCollider2D End = EndCollider();
        PaintingOpenDoorBehaviour Exit = new GameObject("Exit").AddComponent<PaintingOpenDoorBehaviour>();
        Exit.Door = new GameObject("ExitDoor");
        Paint(Exit.Door, 0);
        Exit.OpenDoorSound = new GameObject("ExitSound");
        // Each painter is a kinematic trigger that copies Picture's rotation. Pictures 0 and 1
        // overlap painters 0 and 1, while picture 2 starts 2 units above its painter.
        GameObject[] Painters = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            Painters[i] = Trigger("Painter" + i, new Vector3(10 + i, 3, 0), new Vector2(0.2f, 0.2f), "Untagged");
            Painters[i].AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Painters[i].AddComponent<ChildGameobjectPainting>().Paintings = Picture;
        }
        Exit.Painters1 = Painters[0];
        Exit.Painters2 = Painters[1];
        Exit.Painters3 = Painters[2];
        Trigger("Picture0", new Vector3(10, 3, 0), new Vector2(0.2f, 0.2f), "Picture");
        Trigger("Picture1", new Vector3(11, 3, 0), new Vector2(0.2f, 0.2f), "Picture");
        GameObject Third = Trigger("Picture2", new Vector3(12, 5, 0), new Vector2(0.2f, 0.2f), "Picture");
        Engine.Run(0.5f);
        Assert.True(Painters[0].GetComponent<ChildGameobjectPainting>().ThePaintingsBool);
        Assert.True(Painters[0].transform.rotation == Picture.rotation);
        // With two of three matches the exit stays off and no door sound plays.
        Assert.False(End.enabled);
        Assert.False(Exit.OpenDoorSound.activeSelf);

        // Moving the third picture onto painter 2 completes the set: the exit is enabled, the
        // sound shows and the door fades in.
        Third.transform.position = new Vector3(12, 3, 0);
        Engine.Run(1.2f);
        Assert.True(End.enabled);
        Assert.True(Exit.OpenDoorSound.activeSelf);
        Assert.True(Exit.Door.GetComponent<SpriteRenderer>().color.a > 0.95f);
    }

    [Fact]
    public void J29TheMouthBitesUnlessTheEyesAreClosedAndTheYureiPaintingOpensTheExit()
    {
        Bare(0);
        GameObject Mouth = Trigger("Mouth", new Vector3(0.3f, 0.5f, 0), new Vector2(0.4f, 1), "Untagged");
        Animator Bite = Mouth.AddComponent<Animator>();
        Scenes.Child(Mouth, "BloodSprays", Vector3.zero).SetActive(false);
        PaintingMouthBehaviour Painting = Mouth.AddComponent<PaintingMouthBehaviour>();
        Input.SetButton("DontLook", true);
        // With the eyes closed for 0.5 s the mouth does not bite. Opening them sets Bite within
        // 0.1 s.
        Engine.Run(0.5f);
        Assert.False(Bite.GetBool("Bite"));
        Input.SetButton("DontLook", false);
        Engine.Run(0.1f);
        Assert.True(Bite.GetBool("Bite"));
        // Called directly, TriggerDeadPlayer sets Death, shows BloodSprays and hides the player's
        // sprite.
        Painting.TriggerDeadPlayer();
        Assert.True(Anim.GetBool("Death"));
        Assert.True(Mouth.transform.Find("BloodSprays").gameObject.activeSelf);
        Assert.False(Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled);

        BoxCollider2D End = EndCollider();
        GameObject Frame = Trigger("YureiPainting", new Vector3(10, 3, 0), new Vector2(0.4f, 0.4f), "Untagged");
        Frame.AddComponent<Animator>();
        PaintingYureiBehaviour Yurei = Frame.AddComponent<PaintingYureiBehaviour>();
        Yurei.GameManager = End.gameObject;
        Yurei.Door = new GameObject("ExitDoor");
        Yurei.DoorSound = new GameObject("DoorSound");
        Yurei.DoorIsLocked = new GameObject("DoorIsLocked");
        Yurei.SpriteChild = Scenes.Child(Frame, "Glow", Vector3.zero);
        Paint(Yurei.SpriteChild, 1);
        GameObject Ghost = new GameObject("Ghost");
        Ghost.SetActive(false);
        Yurei._YureiBehaviour = Ghost.AddComponent<YureiBehaviour>();
        Engine.Run(0.1f);
        // Before the yurei sprite arrives, the painting keeps the exit collider off and the door
        // hidden.
        Assert.False(End.enabled);
        Assert.False(Yurei.Door.activeSelf);
        // A kinematic box 0.3 above the frame enters its trigger. DoorIsLocked goes off within 0.1
        // s, and within a further 3.5 s the exit collider and the door come on.
        GameObject Sprite2 = Scenes.Box(null, "YureiSprite", new Vector3(10, 3.3f, 0), new Vector2(0.2f, 0.2f), "Untagged");
        Sprite2.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Engine.Run(0.1f);
        Assert.False(Yurei.DoorIsLocked.activeSelf);
        Engine.Run(3.5f);
        Assert.True(End.enabled);
        Assert.True(Yurei.Door.activeSelf);
    }

    [Fact]
    public void J29TheEyesOfPicture1FollowThePlayerWithinTheirClamps()
    {
        Bare(0);
        GameObject Frame = Trigger("Picture1", new Vector3(0.6f, 0.5f, 0), new Vector2(1, 1), "Untagged");
        Picture1Behaviour Picture = Frame.AddComponent<Picture1Behaviour>();
        Picture.Eyes = Scenes.Child(Frame, "Eyes", Vector3.zero);
        // The eyes may move at most 0.1 local units from the frame centre in each direction.
        Picture.ClampedLeft = -0.1f;
        Picture.ClampedRight = 0.1f;
        Picture.ClampedTop = 0.1f;
        Picture.ClampedBottom = -0.1f;
        Picture.SA = Frame.AddComponent<SkeletonAnimation>();
        // timeScale 0 holds the skeleton still, so only the animation names are read. It must
        // still be 0 at the end.
        Picture.SA.timeScale = 0;
        Picture.Painting1 = true;
        Picture.NameAnimationOpenEyes = "Open";
        Picture.NameAnimation = "Idle";
        Picture.NameAnimationCloseEyes = "Close";
        Engine.Run(0.1f);
        Walk(1, 0.05f);
        // Touching the frame plays Open, then Idle after a second. With the player left of the
        // frame's x = 0.6, the eyes sit at the left clamp, -0.1.
        Assert.Equal("Open", Picture.SA.AnimationName);
        Engine.Run(1);
        Assert.Equal("Idle", Picture.SA.AnimationName);
        Assert.True(Picture.Eyes.transform.localPosition.x < 0);
        Assert.Equal(-0.1f, Picture.Eyes.transform.localPosition.x, 1);
        // Walking half a second further takes the player past the 1-wide frame, and 0.3 s later
        // Close plays.
        Walk(1, 0.5f);
        Engine.Run(0.3f);
        Assert.Equal("Close", Picture.SA.AnimationName);
        Assert.Equal(0, Picture.SA.timeScale);
    }

    [Fact]
    public void J30ButtonsDriveTheCraneWhichDropsTheTomatoAndTheRopeRaisesTheTrap()
    {
        Bare(0);
        GameObject Panel = new GameObject("Buttons");
        Scenes.Sound(Panel);
        var Buttons = new ButtonChildStage8Behaviour[4];
        for (int i = 0; i < 4; i++)
        {
            // Four buttons at x = 3, 4, 5 and 6 share one panel. Each has a Pressed child that
            // shows while something rests on it.
            GameObject Button = Scenes.Box(Panel, "Button" + i, new Vector3(3 + i, 0.02f, 0), new Vector2(0.3f, 0.04f), "Untagged");
            Paint(Button, 1);
            Scenes.Child(Button, "Pressed", Vector3.zero);
            Buttons[i] = Button.AddComponent<ButtonChildStage8Behaviour>();
        }
        ButtonParentStage8Behaviour Parent = Panel.AddComponent<ButtonParentStage8Behaviour>();
        GameObject CraneObject = Scenes.Child(null, "Crane", new Vector3(0, 5, 0));
        // The crane's first child is the hook, later used as the tomato drop point.
        Scenes.Child(CraneObject, "Hook", new Vector3(0, -1, 0));
        CraneObject.AddComponent<Animator>().Play("IdleCrane");
        CraneStage8Behaviour Crane = CraneObject.AddComponent<CraneStage8Behaviour>();
        Crane._BPS8B = Parent;
        Crane.ClampLeft = -1;
        Crane.ClampRight = 1;
        Crane.ClampBottom = 3;
        Crane.ClampTop = 5;
        Crane.Speed = 2;
        Crane.Tomato = new GameObject("Tomato");
        Engine.Run(0.1f);
        Assert.False(Buttons[0].transform.GetChild(0).gameObject.activeSelf);

        // A kinematic box is the weight. Resting on button 0 at x = 3 for 1.5 s, it sets hit and
        // Button1Hit, plays the panel sound, shows Pressed and drives the crane to the right
        // clamp, (1, 5).
        GameObject Box = Scenes.Box(null, "Box2D", new Vector3(3, 0.2f, 0), new Vector2(0.3f, 0.3f), "Untagged");
        Box.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Engine.Run(1.5f);
        Assert.True(Buttons[0].hit);
        Assert.True(Parent.Button1Hit);
        Assert.True(Panel.GetComponent<AudioSource>().isPlaying);
        Assert.True(Buttons[0].transform.GetChild(0).gameObject.activeSelf);
        Assert.True(new Vector3(1, 5, 0) == CraneObject.transform.position);

        // At x = 4, button 0 clears and the crane goes to the left clamp (-1, 5). At x = 5
        // TakeApple is set, and it clears itself within a second while the animator keeps
        // GetApple.
        Box.transform.position = new Vector3(4, 0.2f, 0);
        Engine.Run(1.5f);
        Assert.False(Buttons[0].hit);
        Assert.True(Parent.Button2Hit);
        Assert.True(new Vector3(-1, 5, 0) == CraneObject.transform.position);
        Box.transform.position = new Vector3(5, 0.2f, 0);
        Engine.Run(0.3f);
        Assert.True(Crane.TakeApple);
        Engine.Run(1);
        Assert.False(Crane.TakeApple);
        Assert.True(Crane.Anim.GetBool("GetApple"));

        // Back to x = 3, then x = 6 with IdleAppleCrane forced. The drop spawns one Tomato(Clone)
        // 0.03 right of and 0.5 below the hook, and clears GetApple.
        Box.transform.position = new Vector3(3, 0.2f, 0);
        Engine.Run(1.5f);
        Crane.Anim.Play("IdleAppleCrane");
        Box.transform.position = new Vector3(6, 0.2f, 0);
        Engine.Run(0.1f);
        GameObject Tomato = GameObject.Find("Tomato(Clone)");
        Assert.NotNull(Tomato);
        // The animator still reports IdleAppleCrane, as while it blends: one tomato all the same.
        Assert.Equal(1, Clones("Tomato"));
        Assert.True(CraneObject.transform.GetChild(0).position + new Vector3(0.03f, -0.5f, 0) == Tomato.transform.position);
        Assert.False(Crane.Anim.GetBool("GetApple"));

        // While the player is in the rope switch, SwitchOn holds. The trap rises at speed 5 from y
        // = 1 to the SwitchOnPos height 3, plays its sound and disables its edge collider.
        GameObject Rope = Trigger("RopeSwitch", Player.transform.position + new Vector3(0.5f, 0.3f, 0), new Vector2(0.3f, 1), "Untagged");
        RopesCatrolBehaviour Switch = Rope.AddComponent<RopesCatrolBehaviour>();
        GameObject Trap = Scenes.Child(null, "TrapDoor", new Vector3(-5, 1, 0));
        Scenes.Child(Trap, "Edge", Vector3.zero).AddComponent<EdgeCollider2D>();
        Trap.AddComponent<AudioSource>().playOnAwake = false;
        DoorTrapRopes Ropes = Trap.AddComponent<DoorTrapRopes>();
        Ropes._RCB = Switch;
        Ropes.SwitchOnPos = new Vector3(-5, 3, 0);
        Ropes.Speed = 5;
        Ropes.SoundUp = Scenes.Clip("SoundUp");
        Ropes.SoundDown = Scenes.Clip("SoundDown");
        Engine.Run(0.1f);
        Walk(1, 0.1f);
        Assert.True(Switch.SwitchOn);
        Engine.Run(0.2f);
        Assert.True(Trap.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.5f);
        Assert.Equal(3, Trap.transform.position.y);
        Assert.False(Trap.GetComponentInChildren<EdgeCollider2D>().enabled);
        // Leaving the switch clears SwitchOn. Within 2.5 s the trap is back at y = 1 with its edge
        // collider enabled.
        Walk(1, 0.3f);
        Assert.False(Switch.SwitchOn);
        Engine.Run(2.5f);
        Assert.Equal(1, Trap.transform.position.y);
        Assert.True(Trap.GetComponentInChildren<EdgeCollider2D>().enabled);
    }

    [Fact]
    public void TheCraneNeverLeavesItsRectangle()
    {
        Bare(0);
        GameObject Panel = new GameObject("Buttons");
        for (int i = 0; i < 4; i++)
        {
            Scenes.Child(Panel, "Button" + i, Vector3.zero).AddComponent<ButtonChildStage8Behaviour>();
            Scenes.Child(Panel.transform.GetChild(i).gameObject, "Pressed", Vector3.zero);
        }
        // Started at (9, -9), outside the rectangle x -1..1, y 3..5, the crane is clamped to the
        // nearest corner (1, 3) within two frames. Moved to (-9, 9), it snaps to (-1, 5) in one
        // frame.
        GameObject CraneObject = Scenes.Child(null, "Crane", new Vector3(9, -9, 0));
        CraneObject.AddComponent<Animator>();
        CraneStage8Behaviour Crane = CraneObject.AddComponent<CraneStage8Behaviour>();
        Crane._BPS8B = Panel.AddComponent<ButtonParentStage8Behaviour>();
        Crane.ClampLeft = -1;
        Crane.ClampRight = 1;
        Crane.ClampBottom = 3;
        Crane.ClampTop = 5;
        Engine.Frame(1 / 60f);
        Engine.Frame(1 / 60f);
        Assert.True(new Vector3(1, 3, 0) == CraneObject.transform.position);
        CraneObject.transform.position = new Vector3(-9, 9, 0);
        Engine.Frame(1 / 60f);
        Assert.True(new Vector3(-1, 5, 0) == CraneObject.transform.position);
    }

    [Fact]
    public void J31TheLiftCarriesThePlayerThePulleyMovesAndTheWheelTurnsDeadly()
    {
        Bare(0);
        GameObject LiftObject = Scenes.Box(null, "Lift", new Vector3(0, -0.05f, 0), new Vector2(1, 0.1f), "Untagged");
        LiftObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        ElevatorSirkusBehaviour Lift = LiftObject.AddComponent<ElevatorSirkusBehaviour>();
        // At speed 1 the lift covers the 1-unit travel from -0.05 to 0.95 in one second, so 1.2 s
        // is enough.
        Lift.speed = 1;
        Lift.PosYMin = -0.05f;
        Lift.PosYMax = 0.95f;
        Lift.PillarGreen = new GameObject("PillarGreen");
        Paint(Lift.PillarGreen, 1);
        Lift.Sound = new GameObject("LiftSound");
        Lift.MovingSound = new GameObject("MovingSound");
        Engine.Run(0.2f);
        Assert.True(Lift.PlayerOnCollision);
        Assert.Same(LiftObject.transform, Player.transform.parent);
        // Interact while riding starts the move and freezes the player until the lift stops.
        Press("Interact");
        Assert.True(Lift.Move);
        Assert.False(Player.PlayerMoving);
        Engine.Run(1.2f);
        Assert.False(Lift.Move);
        Assert.True(Player.PlayerMoving);
        Assert.Equal(0.95f, LiftObject.transform.position.y, 3);
        // The player stands 0.21 above the lift's top surface: 0.95 + 0.05 half-height + 0.21 =
        // 1.21.
        Assert.Equal(1.21f, Player.transform.position.y, 1);

        GameObject Catrol = Scenes.Child(null, "Catrol", new Vector3(5, 1, 0));
        GameObject Button = Trigger("Pulley", new Vector3(Player.transform.position.x, 1.5f, 0), new Vector2(0.4f, 1), "Untagged");
        ButtonCatrolShipBehaviour Pulley = Button.AddComponent<ButtonCatrolShipBehaviour>();
        Pulley.Catrol = Catrol;
        Pulley.Speed = 2;
        Pulley.ClampedTop = 2;
        Pulley.ClampedBottom = 0.5f;
        // At speed 2, Up for 1 s reaches the top clamp 2 in local y, and Down for 1 s reaches the
        // bottom clamp 0.5.
        Input.SetAxis("Vertical", 1);
        Engine.Run(1);
        Assert.Equal(2, Catrol.transform.localPosition.y, 3);
        Input.SetAxis("Vertical", -1);
        Engine.Run(1);
        Assert.Equal(0.5f, Catrol.transform.localPosition.y, 3);
        Input.SetAxis("Vertical", 0);

        GameObject Wheel = Trigger("FerrisWheel", new Vector3(10, 0.5f, 0), Vector2.one, "Untagged");
        Paint(Wheel, 1);
        FerrisWheelBehaviour Ferris = Wheel.AddComponent<FerrisWheelBehaviour>();
        // With timer 0.5, after 0.6 s counter is 2, collider 2 is Dead-tagged and collider 1 is
        // Land. Half a second later collider 3 is Dead too.
        Ferris.timer = 0.5f;
        Ferris.Stand_A = new Sprite();
        Ferris.Stand_B = new Sprite();
        Ferris.Stand_C = new Sprite();
        Ferris.Stand_On_A = new Sprite();
        Ferris.Stand_On_B = new Sprite();
        foreach (string Name in new[] { "Collider1", "Collider2", "Collider3", "ElectricParticles1", "ElectricParticles2", "ElectricParticles3", "ChainSound1", "ChainSound2", "ChainSound3", "UpperChains", "Sound" })
        {
            // These public GameObject fields are set by name through reflection, each to a child 3
            // above the wheel.
            typeof(FerrisWheelBehaviour).GetField(Name).SetValue(Ferris, Scenes.Child(Wheel, Name, new Vector3(0, 3, 0)));
        }
        Ferris.SkelAnim = Wheel.AddComponent<SkeletonAnimation>();
        GameObject Chain = Scenes.Child(Wheel, "Chain", new Vector3(0, 3, 0));
        Chain.tag = "Chains";
        Chain.AddComponent<Rigidbody2D>().gravityScale = 0;
        Chain.AddComponent<HingeJoint2D>();
        Engine.Run(0.6f);
        Assert.Equal(2, Ferris.counter);
        Assert.Equal("Dead", Ferris.Collider2.tag);
        Assert.Equal("Land", Ferris.Collider1.tag);
        Assert.Same(Ferris.Stand_B, Wheel.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(0.5f);
        Assert.Equal("Dead", Ferris.Collider3.tag);

        // Switching the wheel on makes colliders 1 and 2 deadly and drops the Chains-tagged chain:
        // it is unparented, its gravity scale becomes 1, its hinge is disabled and UpperChains is
        // hidden.
        Ferris.TurnOnFerrisWheel();
        Engine.Run(0.3f);
        Assert.Equal("Dead", Ferris.Collider1.tag);
        Assert.Equal("Dead", Ferris.Collider2.tag);
        Assert.Null(Chain.transform.parent);
        Assert.Equal(1, Chain.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(Chain.GetComponent<HingeJoint2D>().enabled);
        Assert.False(Ferris.UpperChains.activeSelf);

        GameObject TrapWheel = new GameObject("WheelTrap");
        Animator Turning = TrapWheel.AddComponent<Animator>();
        for (int i = 0; i < 3; i++)
        {
            Scenes.Child(TrapWheel, "Part" + i, Vector3.zero).SetActive(false);
        }
        // Touching the trap button sets WhellTrapPlay, activates wheel parts 1 and 2, shows the
        // button sound and swaps the button sprite.
        GameObject ButtonObject = Trigger("TrapButton", Player.transform.position + new Vector3(0.4f, 0, 0), new Vector2(0.2f, 1), "Untagged");
        Paint(ButtonObject, 1);
        ButtonTrapWheel Trap = ButtonObject.AddComponent<ButtonTrapWheel>();
        Trap.ButtonPress = new Sprite();
        Trap.WheelTrapGameobjet = TrapWheel;
        Trap.ButtonsSound = new GameObject("ButtonsSound");
        Engine.Run(0.1f);
        Walk(1, 0.1f);
        Assert.True(Turning.GetBool("WhellTrapPlay"));
        Assert.True(TrapWheel.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(TrapWheel.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(Trap.ButtonsSound.activeSelf);
        Assert.Same(Trap.ButtonPress, ButtonObject.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void J32BridgesBreakAndThePlankDrops()
    {
        Bare(0);
        GameObject Dust = new GameObject("Dust");
        GameObject Bridges = Trigger("Bridges", new Vector3(0.4f, 0.5f, 0), new Vector2(0.2f, 1), "Untagged");
        BridgesTrapBehaviourBetweenStage5_6 Trap = Bridges.AddComponent<BridgesTrapBehaviourBetweenStage5_6>();
        Trap.LeftBridge = new GameObject("LeftBridge");
        Trap.LeftBridge.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Trap.RightBridge = new GameObject("RightBridge");
        Trap.RightBridge.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Trap.DustParticle = Dust;
        Trap._AS = Scenes.Sound(Bridges);
        // With timer 1, walking in drops the plank at once and then starts the sound and dust
        // clones. About 1.5 s later the left bridge is dynamic and below y = -1, and the right one
        // has turned between 1 and 180 degrees.
        Trap.timer = 1;
        Animator Plank = Trigger("Plank", new Vector3(0.5f, 0.5f, 0), new Vector2(0.2f, 1), "Untagged").AddComponent<Animator>();
        Plank.gameObject.AddComponent<PlankScript>();
        Engine.Run(0.1f);
        Walk(1, 0.1f);
        Assert.True(Plank.GetBool("PlankDrop"));
        Engine.Run(0.1f);
        Assert.True(Trap._AS.isPlaying);
        Assert.True(Clones("Dust") > 0);
        Engine.Run(1.5f);
        Assert.Equal(RigidbodyType2D.Dynamic, Trap.LeftBridge.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(Trap.LeftBridge.transform.position.y < -1);
        Assert.InRange(Trap.RightBridge.transform.eulerAngles.z, 1, 180);

        GameObject Bridge = Scenes.Box(null, "Bridge", new Vector3(5, -0.05f, 0), new Vector2(1, 0.1f), "Untagged");
        Paint(Bridge, 1);
        Paint(Scenes.Child(Bridge, "bridge (1)", Vector3.zero), 1);
        BridgeStage4Behaviour Breaking = Bridge.AddComponent<BridgeStage4Behaviour>();
        Breaking.BrokenBridge = new Sprite();
        Breaking.BrokenFence = new Sprite();
        Breaking.DustParticle = Dust;
        Breaking.FirstCrackSound = new GameObject("Crack");
        Breaking.PlayerGO = Player.gameObject;
        Breaking.TroleyGO = new GameObject("Troley");
        foreach (string Piece in new[] { "LeftBridge", "RightBridge", "LeftHandle", "RightHandle" })
        {
            // The four piece fields are public GameObjects assigned by reflection.
            typeof(BridgeStage4Behaviour).GetField(Piece).SetValue(Breaking, new GameObject(Piece));
        }
        // Standing the player on the bridge sets timer to 2 within 0.5 s. The trolley at x = 5.2
        // then cracks it, swapping in the broken sprite and showing the crack sound.
        Player.transform.position = new Vector3(5, 0.21f, 0);
        Engine.Run(0.5f);
        Assert.Equal(2, Breaking.timer);
        Breaking.TroleyGO.transform.position = new Vector3(5.2f, 0, 0);
        Engine.Run(0.5f);
        Assert.Same(Breaking.BrokenBridge, Bridge.GetComponent<SpriteRenderer>().sprite);
        Assert.True(Breaking.FirstCrackSound.activeSelf);
        // 1.6 s later the bridge collider is off and one LeftHandle clone exists. After 10 s more
        // both the bridge and the clone are destroyed.
        Engine.Run(1.6f);
        Assert.False(Bridge.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1, Clones("LeftHandle"));
        Engine.Run(10);
        Assert.True(Bridge == null);
        Assert.Equal(0, Clones("LeftHandle"));
    }

    [Fact]
    public void PillarsAreSolidOnlyFromAbove()
    {
        Bare(0);
        GameObject Pillar = Scenes.Box(null, "Pillar", new Vector3(3, 0.3f, 0), new Vector2(0.2f, 0.2f), "Untagged");
        Pillar.AddComponent<ColliderPillarBehaviour>();
        GameObject Falling = Trigger("FallingPillar", new Vector3(6, 0.3f, 0), new Vector2(0.2f, 0.2f), "Untagged");
        Paint(Falling, 1);
        Animator Down = Falling.AddComponent<Animator>();
        Falling.AddComponent<PillarAnimTrigger>();
        // With the player below, the pillar is a trigger and the falling pillar's collider is off.
        Engine.Run(0.1f);
        Assert.True(Pillar.GetComponent<BoxCollider2D>().isTrigger);
        Assert.False(Falling.GetComponent<BoxCollider2D>().enabled);

        // Dropped from above, the player makes the pillar solid and lands on its top: 0.3 + 0.1
        // half-height + 0.21 = 0.61.
        Player.transform.position = new Vector3(3, 0.8f, 0);
        Engine.Run(0.5f);
        Assert.False(Pillar.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal(0.61f, Player.transform.position.y, 2);

        // Above the falling pillar, the player sets PillarDown and raises its sorting order to 7.
        Player.transform.position = new Vector3(6, 0.9f, 0);
        Engine.Run(0.5f);
        Assert.True(Down.GetBool("PillarDown"));
        Assert.Equal(7, Falling.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void J32TheBigTreeShakesAndDropsTheAppleOnTheThirdHit()
    {
        Bare(0);
        GameObject Tree = Scenes.Box(null, "BigTree", new Vector3(0.6f, 0.5f, 0), new Vector2(0.2f, 1), "Untagged");
        SkeletonAnimation Shake = Tree.AddComponent<SkeletonAnimation>();
        Shake.skeletonDataAsset = new SkeletonDataAsset();
        // The Getar animation is given a 10 s duration in the skeleton data.
        Shake.skeletonDataAsset.data.Durations["Getar"] = 10;
        Shake.AnimationName = "Normal";
        BigTreeBehaviour Behaviour = Tree.AddComponent<BigTreeBehaviour>();
        Behaviour.SoundGO = new GameObject("TreeSound");
        GameObject AppleObject = Scenes.Child(null, "apple", new Vector3(0.6f, 2, 0));
        AppleObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Animator Wobble = AppleObject.AddComponent<Animator>();
        AppleObject.AddComponent<AppleBehaviour>();
        // Each pass walks into the tree and back. Getar plays with its sound. The apple wobbles at
        // speed 10 on the first two hits and, on the third, turns dynamic with wobble speed 1.
        // After a second the tree is back to Normal.
        for (int Hit = 1; Hit <= 3; Hit++)
        {
            Engine.Run(0.2f);
            Walk(1, 0.3f);
            Assert.Equal("Getar", Shake.AnimationName);
            Assert.True(Behaviour.SoundGO.activeSelf);
            Assert.Equal(Hit < 3 ? 10 : 1, Wobble.speed);
            Assert.Equal(Hit < 3 ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic, AppleObject.GetComponent<Rigidbody2D>().bodyType);
            Walk(-1, 0.2f);
            Assert.False(Behaviour.SoundGO.activeSelf);
            Engine.Run(1);
            Assert.Equal("Normal", Shake.AnimationName);
        }
        Assert.Equal(1, Wobble.speed);
        // The freed apple has fallen from y = 2 to below 1.
        Assert.True(AppleObject.transform.position.y < 1);
    }

    [Fact]
    public void J33MirrorsMoveThePlayerAndTheMirrorRopeFollowsWhileThePlayerIsOnTheRope()
    {
        Bare(0);
        GameObject Mirror = Trigger("Mirror", new Vector3(0.5f, 0.5f, 0), new Vector2(0.4f, 1), "Untagged");
        // Walking into the mirror moves the player to the other mirror at x = 8, within 0.3. The
        // flash shows at the player's height and is gone within 1.5 s.
        MirrorTransformPosToAnotherMirrorBehaviour Pass = Mirror.AddComponent<MirrorTransformPosToAnotherMirrorBehaviour>();
        Pass.TransformOtherMirror = Scenes.Child(null, "OtherMirror", new Vector3(8, 0.5f, 0));
        Pass.Light = new GameObject("Flash");
        Engine.Run(0.1f);
        Assert.False(Pass.Light.activeSelf);
        Walk(1, 0.15f);
        Assert.InRange(Player.transform.position.x, 8, 8.3f);
        Assert.True(Pass.Light.activeSelf);
        Assert.Equal(Player.transform.position.y, Pass.Light.transform.position.y, 3);
        Engine.Run(1.5f);
        Assert.False(Pass.Light.activeSelf);

        GameObject Rope = Trigger("Rope", Player.transform.position + new Vector3(0.5f, 0.3f, 0), new Vector2(0.3f, 1), "Untagged");
        MirrorRopeBehaviour Mirrored = new GameObject("MirrorRope").AddComponent<MirrorRopeBehaviour>();
        Mirrored.OriginalRope = Rope.transform;
        Rope.AddComponent<OriginalRopeBehaviour>()._MRB = Mirrored;
        // With the player on the rope, the copy takes the negated angle, 20 → 340. Once the player
        // walks off, Move is false and a new angle of 30 is no longer copied.
        Rope.transform.rotation = Quaternion.Euler(0, 0, 20);
        Engine.Run(0.1f);
        Walk(1, 0.1f);
        Assert.True(Mirrored.Move);
        Assert.Equal(340, Mirrored.transform.eulerAngles.z, 1);
        Walk(1, 0.3f);
        Assert.False(Mirrored.Move);
        Rope.transform.rotation = Quaternion.Euler(0, 0, 30);
        Engine.Run(0.1f);
        Assert.Equal(340, Mirrored.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void J34RoomsSpawnsTrapDoorsKeysAndTheWoman()
    {
        Bare(0);
        GameObject Room = Trigger("Room", new Vector3(0.5f, 0.5f, 0), new Vector2(0.4f, 1), "Untagged");
        Paint(Room, 1);
        FadeHiddenRoom Hidden = Room.AddComponent<FadeHiddenRoom>();
        // With speed 10 and a clear FadeColor, the room fades out while the player is outside and
        // turns opaque while the player is inside. Inside, the player's sprite shows only within
        // masks.
        Hidden.speed = 10;
        Hidden.FadeColor = Color.clear;
        GameObject Spawner = Trigger("Spawner", new Vector3(0.5f, 0.5f, 0), new Vector2(0.4f, 1), "Untagged");
        GameObjectInstantiateBehaviour Spawn = Spawner.AddComponent<GameObjectInstantiateBehaviour>();
        // The Player's touch spawns one Crow clone and destroys the spawner. That clone is gone 7
        // s later.
        Spawn.Collider = true;
        Spawn.DestroyAfterInstantiate = true;
        Spawn.GameobjectTagToBeTrigger = "Player";
        Spawn.GBToInstantiate = new GameObject("Crow");
        Engine.Run(1);
        Assert.True(Room.GetComponent<SpriteRenderer>().color.a < 0.01f);
        Walk(1, 0.1f);
        Engine.Run(1);
        Assert.True(Room.GetComponent<SpriteRenderer>().color.a > 0.99f);
        Assert.Equal(SpriteMaskInteraction.VisibleInsideMask, Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().maskInteraction);
        Assert.Equal(1, Clones("Crow"));
        Assert.True(Spawner == null);
        Walk(1, 0.3f);
        Engine.Run(1);
        Assert.True(Room.GetComponent<SpriteRenderer>().color.a < 0.01f);
        Assert.Equal(SpriteMaskInteraction.None, Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().maskInteraction);
        Engine.Run(7);
        Assert.Equal(0, Clones("Crow"));

        GameObject Ship = Trigger("Ship", Player.transform.position + new Vector3(0.5f, 0.3f, 0), new Vector2(0.3f, 1), "Untagged");
        Ship.AddComponent<AudioSource>().enabled = false;
        DoorTrapShipBehaviour Trap = Ship.AddComponent<DoorTrapShipBehaviour>();
        // The trap door is a solid box child of the ship trigger. Touching the ship sets
        // TrapActive and disables the ship's collider. After 0.6 s the door collider, dust and
        // ship audio are on.
        Trap.TrapDoor = Scenes.Box(Ship, "TrapDoor", Vector3.zero, new Vector2(0.1f, 1), "Untagged");
        Trap.OpenLocalPos = new Vector3(0, 2, 0);
        Trap.OriginalLocalPos = Vector3.zero;
        Trap.speed = 4;
        Trap.DustParticles = new GameObject("ShipDust");
        Engine.Run(0.1f);
        Assert.False(Trap.TrapDoor.GetComponent<BoxCollider2D>().enabled);
        Walk(1, 0.1f);
        Assert.True(Trap.TrapActive);
        Assert.False(Ship.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.6f);
        Assert.True(Trap.TrapDoor.GetComponent<BoxCollider2D>().enabled);
        Assert.True(Trap.DustParticles.activeSelf);
        Assert.True(Ship.GetComponent<AudioSource>().enabled);

        GameObject Background = new GameObject("Stage9DBackground");
        SpriteRenderer Shown = Paint(Background, 1);
        // The key image follows the background: opaque while the background alpha is 1, faded out
        // once it drops to 0.4.
        ColorKeyStage9D Key = new GameObject("Key").AddComponent<ColorKeyStage9D>();
        Key.gameObject.AddComponent<Image>();
        Key.Background = Background;
        Key.OriColor = Color.white;
        Key.FadeColor = Color.clear;
        Key.speed = 10;
        Engine.Run(1);
        Assert.True(Key.GetComponent<Image>().color.a > 0.99f);
        Shown.color = new Color(1, 1, 1, 0.4f);
        Engine.Run(1);
        Assert.True(Key.GetComponent<Image>().color.a < 0.01f);

        MysteriousWomanBehaviour Woman = new GameObject("Woman").AddComponent<MysteriousWomanBehaviour>();
        Paint(Woman.gameObject, 1);
        // The woman stays fully visible while the dialogue object exists. Once it is destroyed she
        // fades to clear.
        Woman.AlphaColor = Color.clear;
        Woman.Speed = 10;
        Woman.DialougeCanvas = new GameObject("Dialogue");
        Engine.Run(1);
        Assert.Equal(1, Woman.GetComponent<SpriteRenderer>().color.a);
        Object.Destroy(Woman.DialougeCanvas);
        Engine.Run(1);
        Assert.True(Woman.GetComponent<SpriteRenderer>().color.a < 0.01f);
    }
}
