/*
 * Tests the older P1CharacterController and the Spine and post-processing example scripts. Each
 * test builds its objects in code, drives keys, touches, axes, buttons and the mouse through
 * Input, advances Engine time, and asserts on positions, Animator bools, physics state and
 * material values. OldPlayer builds the player and ground shared by the two controller tests. The
 * Spineboy and wheel tests create their own objects. PlayerPrefs is read only for the Restart key
 * after a respawn.
 */
using Spine.Unity;
using Spine.Unity.Examples;
using UnityEngine;
using Xunit;

/// <summary>
/// J44-J46: the older player controller, the Spine examples and the post-processing example.
/// </summary>
public class OtherTests : World
{
    // The older player as a scene holds it, standing on a ground from x -2 to 2 whose top is y = 0
    // and carries a Land trigger.
    static P1CharacterController OldPlayer(Vector3 Position)
    {
        Scenes.Box(null, "Ground", new Vector3(0, -0.5f, 0), new Vector2(4, 1), "Untagged");
        Trigger("Land", Vector3.zero, new Vector2(4, 0.02f), "Land");
        GameObject P1 = Scenes.Child(null, "P1", Position);
        P1.tag = "Player";
        P1.AddComponent<Rigidbody2D>();
        // The box is 0.4 tall, so a player placed at y 0.2 rests with its bottom exactly on the
        // ground top at y 0.
        P1.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.4f);
        P1.AddComponent<CapsuleCollider2D>().size = new Vector2(0.14f, 0.36f);
        // The Animator starts in IdleAnim before the controller runs.
        P1.AddComponent<Animator>().Play("IdleAnim");
        Scenes.Child(P1, "Sprites", Vector3.zero).AddComponent<SpriteRenderer>();
        P1CharacterController Old = P1.AddComponent<P1CharacterController>();
        Old.maxSpeed = 20;
        Old.JumpMax = 100;
        // The footstep source does not play on awake. Title and DontLookBlackImage are bare
        // objects that only fill the controller's references.
        Old.FootStep = P1.AddComponent<AudioSource>();
        Old.FootStep.playOnAwake = false;
        Old.Title = new GameObject("Title");
        Old.DontLookBlackImage = new GameObject("DontLookBlackImage");
        return Old;
    }

    [Fact]
    public void J44TheOldControllerWalksRunsJumpsAndHangs()
    {
        P1CharacterController Old = OldPlayer(new Vector3(0, 0.2f, 0));
        Animator OldAnim = Old.GetComponent<Animator>();
        Engine.Run(0.1f);
        Assert.True(Old.grounded);
        // Walking one second moves about one unit. Holding LeftControl while walking left for half
        // a second covers the same unit back, so running is twice as fast, and the sprite flips to
        // face left.
        Walk(1, 1);
        Assert.Equal(1, Old.transform.position.x, 1);
        Assert.True(OldAnim.GetBool("Walk"));
        Input.SetKey(KeyCode.LeftControl, true);
        Walk(-1, 0.5f);
        Input.SetKey(KeyCode.LeftControl, false);
        Assert.Equal(0, Old.transform.position.x, 1);
        Assert.True(OldAnim.GetBool("Run"));
        Assert.True(Old.transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX);

        // Held touches on the on-screen buttons walk right and back.
        Old.RightButton();
        // One held touch keeps the last on-screen button's direction active. Half a second of
        // RightButton reaches x 0.5 and unflips the sprite, and LeftButton returns to 0.
        Input.SetTouches(1);
        Engine.Run(0.5f);
        Assert.Equal(0.5f, Old.transform.position.x, 1);
        Assert.False(Old.transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX);
        Old.LeftButton();
        Engine.Run(0.5f);
        Input.SetTouches(0);
        Assert.Equal(0, Old.transform.position.x, 1);

        // A 0.05 s tap of space leaves the ground and sets Jump. One second later the player is
        // back at y 0.2 with the box collider enabled.
        Input.SetKey(KeyCode.Space, true);
        Engine.Run(0.05f);
        Input.SetKey(KeyCode.Space, false);
        Assert.False(Old.grounded);
        Assert.True(OldAnim.GetBool("Jump"));
        Assert.True(Old.transform.position.y > 0.2f);
        Engine.Run(1);
        Assert.True(Old.grounded);
        Assert.Equal(0.2f, Old.transform.position.y, 3);
        Assert.True(Old.GetComponent<BoxCollider2D>().enabled);

        // Within 0.2 s of touching a Hanging-tagged ledge at (0.15, 0.45), the controller stores
        // its position in HangingVector3.
        Trigger("Ledge", new Vector3(0.15f, 0.45f, 0), new Vector2(0.1f, 0.1f), "Hanging");
        Engine.Run(0.2f);
        Assert.True(new Vector3(0.15f, 0.45f, 0) == Old.HangingVector3);
        Old.HangingAnimRight();
        Assert.True(OldAnim.GetBool("HangingIdle"));
        OldAnim.Play("HangingIdle");
        Engine.Frame(1 / 60f);
        Assert.Equal(RigidbodyType2D.Kinematic, Old.GetComponent<Rigidbody2D>().bodyType);
        // Playing HangingIdle for one frame makes the body kinematic and places the player at the
        // ledge offset by (-0.07194, -0.026858).
        Assert.True(new Vector3(0.15f - 0.07194f, 0.45f - 0.026858f, 0) == Old.transform.position);
        Input.SetKey(KeyCode.Space, true);
        Engine.Frame(1 / 60f);
        Assert.True(OldAnim.GetBool("Hanging"));
        // After space sets Hanging, SetHangingPosition copies the current position into
        // UpHangingTarget.
        Old.SetHangingPosition();
        Assert.True(Old.UpHangingTarget == Old.transform.position);
    }

    [Fact]
    public void AfterADeathTheOldPlayerRespawnsAndRestartPulses()
    {
        P1CharacterController Old = OldPlayer(new Vector3(0, 0.2f, 0));
        Engine.Run(0.1f);
        // Walking into a Dead-tagged trigger at x 0.5 disables the Animator and box collider, and
        // they are still off 1.5 s later. The loop then waits up to 60 frames for the Animator to
        // come back.
        Trigger("Spikes", new Vector3(0.5f, 0.2f, 0), new Vector2(0.2f, 0.4f), "Dead");
        Walk(1, 0.5f);
        Assert.False(Old.GetComponent<Animator>().enabled);
        Assert.False(Old.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(1.5f);
        Assert.False(Old.GetComponent<Animator>().enabled);
        for (int Frame = 0; Frame < 60 && !Old.GetComponent<Animator>().enabled; Frame++)
        {
            Engine.Frame(1 / 60f);
        }
        Assert.True(new Vector3(0, 0.2f, 0) == Old.transform.position);
        // It comes back at rest, not with the speed of its fall.
        Assert.True(Old.GetComponent<Rigidbody2D>().velocity.y > -1);
        // Restart is 1 right after the respawn and back to 0 within 0.2 s.
        Assert.Equal(1, PlayerPrefs.GetInt("Restart"));
        Engine.Run(0.2f);
        Assert.Equal(0, PlayerPrefs.GetInt("Restart"));
        Assert.Equal(0.2f, Old.transform.position.y, 3);

        // From x 1.5, walking right for 1.5 s passes the ground's right edge at x 2. The player
        // falls below y -1 with the box collider disabled.
        Old.transform.position = new Vector3(1.5f, 0.2f, 0);
        Walk(1, 1.5f);
        Assert.True(Old.transform.position.y < -1);
        Assert.False(Old.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void J45SpineboyMovesJumpsShootsAndAimsAndTheCameraKeepsInBounds()
    {
        GameObject Boy = new GameObject("Spineboy");
        SpineboyBeginnerModel Model = Boy.AddComponent<SpineboyBeginnerModel>();
        Boy.AddComponent<SpineboyBeginnerInput>().model = Model;
        Engine.Run(0.1f);
        // A single frame of left input sets Running, facingLeft and a speed of -maxSpeed. Jump
        // changes the state at once, and the state is Idle again after 0.6 s.
        Input.SetAxis("Horizontal", -1);
        Engine.Frame(1 / 60f);
        Assert.Equal(SpineboyBeginnerModel.BodyState.Running, Model.state);
        Assert.True(Model.facingLeft);
        Assert.Equal(-Model.maxSpeed, Model.speed);
        Input.SetAxis("Horizontal", 0);
        Press("Jump");
        Assert.Equal(SpineboyBeginnerModel.BodyState.Jumping, Model.state);
        Engine.Run(0.6f);
        Assert.Equal(SpineboyBeginnerModel.BodyState.Idle, Model.state);
        Input.SetButton("Fire1", true);
        // Holding Fire1 for half a second yields four or five shots.
        Engine.Run(0.5f);
        Assert.InRange(Model.shots, 4, 5);

        GameObject Aim = Scenes.Child(null, "Aim", new Vector3(1, 0, 0));
        SkeletonAnimation Skeleton = Aim.AddComponent<SkeletonAnimation>();
        Skeleton.skeletonDataAsset = new SkeletonDataAsset();
        Skeleton.skeletonDataAsset.data.Bones.Add("crosshair");
        SpineboyTargetController Target = Aim.AddComponent<SpineboyTargetController>();
        Target.skeletonAnimation = Skeleton;
        Target.boneName = "crosshair";
        Target.camera = Scenes.Camera(new Vector3(0, 0, -10)).GetComponent<Camera>();
        // The mouse is at the right edge and mid height. The expected crosshair X takes the
        // camera's half-width there as 5 × aspect, minus Aim's x of 1, and FlipX mirrors it to 1 -
        // 5 × aspect.
        Input.SetMouse(new Vector3(Screen.width, Screen.height / 2, 10));
        Engine.Frame(1 / 60f);
        Assert.Equal(5 * Target.camera.aspect - 1, Skeleton.Skeleton.FindBone("crosshair").X, 3);
        Skeleton.Skeleton.FlipX = true;
        Engine.Frame(1 / 60f);
        Assert.Equal(1 - 5 * Target.camera.aspect, Skeleton.Skeleton.FindBone("crosshair").X, 3);

        ConstrainedCamera Follow = new GameObject("Follow").AddComponent<ConstrainedCamera>();
        Follow.target = Boy.transform;
        Follow.offset = new Vector3(0, 1, -10);
        Follow.min = new Vector3(-2, 0, -10);
        Follow.max = new Vector3(2, 3, -10);
        // Target plus offset is (1, 1, -10), which lies inside the bounds and is reached within
        // four seconds. From (9, -9) the sum (9, -8, -10) is clamped to (2, 0, -10).
        Boy.transform.position = new Vector3(1, 0, 0);
        Engine.Run(4);
        Assert.True(new Vector3(1, 1, -10) == Follow.transform.position);
        Boy.transform.position = new Vector3(9, -9, 0);
        Engine.Run(4);
        Assert.True(new Vector3(2, 0, -10) == Follow.transform.position);
    }

    [Fact]
    public void J46TheWheelSpinsWithTheArrowsWithinTheMotionClamp()
    {
        GameObject Wheel = new GameObject("Wheel");
        Wheel.AddComponent<Rigidbody>();
        ExampleWheelController Controller = Wheel.AddComponent<ExampleWheelController>();
        Controller.acceleration = 100;
        Controller.motionVectorRenderer = Wheel.AddComponent<MeshRenderer>();
        Material Motion = Controller.motionVectorRenderer.material;
        Engine.Run(0.1f);
        // One frame of UpArrow sets _MotionAmount to 0.02. After another second it holds at 0.25
        // with angular velocity x at -100, and 1.5 s of DownArrow swings it to -0.25.
        Input.SetKey(KeyCode.UpArrow, true);
        Engine.Frame(1 / 60f);
        Assert.Equal(0.02f, Motion.GetFloat("_MotionAmount"), 3);
        Engine.Run(1);
        Assert.Equal(0.25f, Motion.GetFloat("_MotionAmount"));
        Assert.Equal(-100, Wheel.GetComponent<Rigidbody>().angularVelocity.x, 3);
        Assert.True(Quaternion.identity != Wheel.transform.rotation);
        Input.SetKey(KeyCode.UpArrow, false);
        Input.SetKey(KeyCode.DownArrow, true);
        Engine.Run(1.5f);
        Assert.Equal(-0.25f, Motion.GetFloat("_MotionAmount"));
    }
}
