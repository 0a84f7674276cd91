/*
 * Drives the player controller through a simulated engine. Each test builds a stage with Load or
 * Bare and adds triggers and boxes whose tags select the player's reaction. It then feeds buttons
 * and axes through Input, steps time with Engine.Frame or Engine.Run, and reads the player's
 * fields, Animator parameters, PlayerPrefs entries and transforms. Expected speeds are written as
 * arithmetic on the base figure 7, divided by 1.5 for walking or 1.75 for jumping, so each factor
 * stays visible. Many tests call Anim.Play first to put the Animator in the state the controller
 * checks before the next step.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// J1-J14: the player, PlayerPlatformerController on PhysicObject, with what it meets.
/// </summary>
public class PlayerTests : World
{
    /// <summary>
    /// Re-resolved through Player on every access, so it reads the renderer of whichever player
    /// object is current. flipX and sortingOrder live on this Sprites child, not on the player
    /// root.
    /// </summary>
    SpriteRenderer Sprite { get { return Player.transform.Find("Sprites").GetComponent<SpriteRenderer>(); } }

    [Fact]
    public void J1J2WalksFlipsJumpsAndLandsOnTheGround()
    {
        // The starting height is saved so the landing at the end can be compared against the same
        // ground.
        Load(1);
        float Ground = Player.transform.position.y;
        Assert.True(Player.InfoGrounded);

        Walk(1, 0.5f);
        // Half a second at 7/1.5 ≈ 4.667 units per second from x = -3 moves about 2.333. The range
        // allows 0.45 to 0.55 s of travel, roughly -0.90 to -0.43.
        Assert.InRange(Player.transform.position.x, -3 + 7 / 1.5f * 0.45f, -3 + 7 / 1.5f * 0.55f);
        // The animator gets the normalized horizontal speed, 1/1.5 ≈ 0.667, not the world speed.
        Assert.Equal(1 / 1.5f, Anim.GetFloat("velocityX"), 3);
        Assert.False(Sprite.flipX);
        // A tenth of a second of leftward input is already enough to flip the sprite.
        Walk(-1, 0.1f);
        Assert.True(Sprite.flipX);

        Input.SetButton("Jump", true);
        Engine.Frame(1 / 60f);
        // One frame after pressing Jump the vertical speed equals the take-off speed 7/1.75 = 4,
        // and the jump dust is shown.
        Assert.Equal(7 / 1.75f, Velocity(Player).y, 3);
        Assert.True(Player.JumpDust.activeSelf);
        Engine.Run(0.3f);
        Assert.False(Player.InfoGrounded);
        Assert.True(Player.transform.position.y > Ground + 0.5f);

        Input.SetButton("Jump", false);
        // With Jump released, a full second of falling brings the player back to the saved ground
        // height, to three decimals.
        Engine.Run(1);
        Assert.True(Player.InfoGrounded);
        Assert.Equal(Ground, Player.transform.position.y, 3);
    }

    [Fact]
    public void ReleasingJumpWhileRisingHalvesTheSpeed()
    {
        Bare(0);
        Input.SetButton("Jump", true);
        Engine.Frame(0.02f);
        float Rising = Velocity(Player).y;
        Input.SetButton("Jump", false);
        Engine.Frame(0.02f);
        // One frame of gravity, 9.81 × 0.02 = 0.1962, is taken off before the halving. A take-off
        // of 4 gives (4 − 0.1962) × 0.5 ≈ 1.902.
        Assert.Equal((Rising - 9.81f * 0.02f) * 0.5f, Velocity(Player).y, 3);
    }

    [Fact]
    public void SpeedIsAQuarterMoreUnderAParentAndAThirdCrawlingOrPushing()
    {
        Bare(0);
        Input.SetAxis("Horizontal", 1);
        // Any parent transform gives the quarter bonus, not only a tagged platform: 7 × 1.25 / 1.5
        // ≈ 5.833.
        Player.transform.parent = new GameObject("Platform").transform;
        Engine.Run(0.04f, 0.02f);
        Assert.Equal(7 * 1.25f / 1.5f, Velocity(Player).x, 3);

        Player.transform.parent = null;
        // The CrawlMove state divides the speed by 3: 7 / 3 / 1.5 ≈ 1.556.
        Anim.Play("CrawlMove");
        Engine.Run(0.04f, 0.02f);
        Assert.Equal(7 / 3f / 1.5f, Velocity(Player).x, 3);

        // Pushing needs both the PushAnim state and Interact held, and it gives the same third
        // speed as crawling.
        Anim.Play("PushAnim");
        Input.SetButton("Interact", true);
        Engine.Run(0.04f, 0.02f);
        Assert.Equal(7 / 3f / 1.5f, Velocity(Player).x, 3);
    }

    [Fact]
    public void J3ACheckpointIsWhereTheNextLoadPutsThePlayer()
    {
        Load(1);
        // A Checkpoint-tagged trigger at x = -2 lies in the walk from x = -3. The stored SpawnPosX
        // must land within 0.3 of it.
        Trigger("Checkpoint", new Vector3(-2, 0.5f, 0), new Vector2(0.2f, 1), "Checkpoint");
        Walk(1, 0.3f);
        float X = PlayerPrefs.GetFloat("SpawnPosX");
        Assert.InRange(X, -2.3f, -1.7f);

        // After the reload, Found is called before Player is read again.
        Engine.LoadScene(1);
        Engine.Frame(1 / 60f);
        Found();
        Assert.Equal(X, Player.transform.position.x, 3);
        // The spawn height is the stored Y plus 0.05, checked to one decimal only.
        Assert.Equal(PlayerPrefs.GetFloat("SpawnPosY") + 0.05f, Player.transform.position.y, 1);
        // Spawning from a checkpoint skips the wake-up animation that a fresh scene 1 sets.
        Assert.False(Anim.GetBool("WakeUp"));
    }

    [Fact]
    public void WithoutACheckpointSceneOneWakesUpAndSceneFiveCrawls()
    {
        Load(1);
        Assert.True(Anim.GetBool("WakeUp"));

        // Scene 5 is registered here with the common layout at y = 0.21, the height a player
        // stands above ground in these tests.
        Engine.AddScene(5, "Stage5", () => Scenes.Common(new Vector3(0, 0.21f, 0)));
        Engine.LoadScene(5);
        Engine.Frame(1 / 60f);
        Found();
        Assert.True(Anim.GetBool("Crawl"));
        Assert.False(Player.PlayerMoving);
        // For the first 4.6 s of scene 5 the player crawls without control. The intro then ends in
        // CrawlUp and movement is handed back.
        Engine.Run(4.6f);
        Assert.True(Anim.GetBool("CrawlUp"));
        Assert.True(Player.PlayerMoving);
    }

    [Fact]
    public void J4AHazardKillsAndGameManagerReloadsTheScene()
    {
        Load(1);
        // Dead-tagged spikes lie across the walk from x = -3.
        Scenes.Box(null, "Spikes", new Vector3(-2, 0.2f, 0), new Vector2(0.2f, 0.4f), "Dead");
        GameObject Before = Player.gameObject;
        Walk(1, 0.5f);
        Assert.True(Anim.GetBool("Death"));
        Assert.False(Player.PlayerMoving);
        // Dying also writes 1 into the CollideWithStair preference.
        Assert.True(PlayerPrefs.GetInt("CollideWithStair") == 1);

        // The reload is flagged after about 3 s. After a further 5 s, Unity's overloaded ==
        // reports the old player object as destroyed, and a new Player-tagged object exists.
        Engine.Run(3.1f);
        Assert.True(Player.SceneLoaded);
        Engine.Run(5);
        Assert.True(Before == null);
        Assert.NotNull(GameObject.FindWithTag("Player"));
    }

    [Fact]
    public void AFallOfOverNineTenthsKillsAndAShorterOneDoesNot()
    {
        Bare(0);
        Anim.Play("Jumping");
        // A 0.5 lift in the Jumping state lands without DeadFall. A 1.5 lift exceeds the
        // nine-tenths threshold and sets it.
        Player.transform.position += new Vector3(0, 0.5f, 0);
        Engine.Run(1);
        Assert.True(Player.InfoGrounded);
        Assert.False(Anim.GetBool("DeadFall"));

        Player.transform.position += new Vector3(0, 1.5f, 0);
        Engine.Run(1);
        Assert.True(Anim.GetBool("DeadFall"));
    }

    [Fact]
    public void GodModeSurvivesFallsAndHazards()
    {
        Bare(0);
        // With GodMode set, neither the 1.5 fall nor the Dead-tagged spikes stop the player.
        Player.GodMode = true;
        Scenes.Box(null, "Spikes", new Vector3(0.5f, 0.2f, 0), new Vector2(0.2f, 0.4f), "Dead");
        Anim.Play("Jumping");
        Player.transform.position += new Vector3(0, 1.5f, 0);
        Engine.Run(1);
        Walk(1, 0.5f);
        Assert.False(Anim.GetBool("DeadFall"));
        Assert.False(Anim.GetBool("Death"));
        Assert.True(Player.PlayerMoving);
    }

    [Theory]
    [InlineData("Below")]
    [InlineData("Water")]
    [InlineData("HideAndSeek")]
    [InlineData("Tilting")]
    [InlineData("Ball")]
    public void EveryOtherDeathSchedulesTheReload(string Way)
    {
        Bare(0);
        // Each case reaches death by a different route. Every one must flag the reload within 3.2
        // s and play the DeadAudioSource child.
        switch (Way)
        {
            case "Below":
                // Placing the player at y = -9.9 is the Below case.
                Player.transform.position = new Vector3(30, -9.9f, 0);
                break;
            case "Water":
                GameObject Water = Trigger("Water", new Vector3(0.5f, 0.2f, 0), new Vector2(0.4f, 0.4f), "Water");
                Scenes.Child(Water, "SplashDrown", Vector3.zero).SetActive(false);
                Walk(1, 0.3f);
                break;
            case "HideAndSeek":
                Player.DeathByHideAndSeekGhost();
                break;
            case "Tilting":
                Player.DeathByTiltingGhost();
                break;
            case "Ball":
                Player.DeathByBall(Scenes.Box(null, "Ball", new Vector3(5, 0.2f, 0), Vector2.one, "Untagged").transform);
                break;
        }
        Engine.Run(3.2f);
        Assert.True(Player.SceneLoaded);
        Assert.True(Player.transform.Find("DeadAudioSource").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void J5HoldingBreathDrainsTheBarAndClosesTheDepthOfFieldThenRefills()
    {
        Bare(0);
        Input.SetButton("HoldBreath", true);
        Engine.Frame(1 / 60f);
        Assert.True(Anim.GetBool("HoldBreath"));
        Anim.Play("HoldBreathIdle");
        Engine.Run(3.5f);
        // After 3.5 s of HoldBreathIdle the bar sits between 0.1 and 0.15, the breath canvas is
        // shown, and the depth-of-field aperture has narrowed to 20–23.
        Assert.InRange(Player.BarBreath.fillAmount, 0.1f, 0.15f);
        Assert.True(Player.CanvasUIHoldBreath.activeSelf);
        float Closed = Scenes.Profile.depthOfField.settings.aperture;
        Assert.InRange(Closed, 20, 23);

        Input.SetButton("HoldBreath", false);
        Anim.Play("IdleAnim");
        // Two seconds back in IdleAnim refill the bar to 0.3–0.4 and widen the aperture past its
        // closed value.
        Engine.Run(2);
        Assert.InRange(Player.BarBreath.fillAmount, 0.3f, 0.4f);
        Assert.True(Scenes.Profile.depthOfField.settings.aperture > Closed);
    }

    [Fact]
    public void J6ClosingTheEyesFadesInTheOverlayAndOpeningThemUndoesIt()
    {
        Bare(0);
        Image Overlay = Player.transform.Find("DontLookBackBackgroundCanvas/DontLookBlackBackground").GetComponent<Image>();
        Input.SetButton("DontLook", true);
        Engine.Run(0.6f);
        Assert.True(Player.DontLook);
        Assert.True(Anim.GetBool("CloseEyes"));
        // After 0.6 s the overlay alpha is exactly 0.925. The sprite moves to the Front layer at
        // order 10, and the directional light is switched on.
        Assert.Equal(0.925f, Overlay.color.a);
        Assert.Equal(10, Sprite.sortingOrder);
        Assert.Equal("Front", Sprite.sortingLayerName);
        Assert.True(GameObject.Find("Directional light").GetComponent<Light>().enabled);

        Input.SetButton("DontLook", false);
        Engine.Run(0.6f);
        Assert.False(Player.DontLook);
        Assert.Equal(0, Overlay.color.a);
        // Opening the eyes restores the order saved in OriginalOrderLayer and switches the light
        // off again.
        Assert.Equal(Player.OriginalOrderLayer, Sprite.sortingOrder);
        Assert.False(GameObject.Find("Directional light").GetComponent<Light>().enabled);
    }

    [Fact]
    public void J7ALedgeHangsThePlayerWhoClimbsUpOntoIt()
    {
        Bare(0.5f);
        // A Hanging-tagged trigger at (0.65, 1) is reached by jumping from Bare(0.5). Grabbing it
        // stores the ledge and writes CollideWithStair = 1.
        GameObject Ledge = Trigger("Ledge", new Vector3(0.65f, 1, 0), new Vector2(0.1f, 0.1f), "Hanging");
        Anim.Play("Jumping");
        Input.SetButton("Jump", true);
        Engine.Run(0.4f);
        Assert.True(Anim.GetBool("HangingIdle"));
        Assert.Same(Ledge, Player.HangingGameObject);
        Assert.Equal(1, PlayerPrefs.GetInt("CollideWithStair"));

        Input.SetButton("Jump", false);
        Anim.Play("HangingIdle");
        Engine.Frame(1 / 60f);
        // The hang snaps the player to a fixed offset of (-0.07194, -0.026858) from the ledge.
        // Vector3 == compares within Unity's small tolerance, so these float sums can match.
        Assert.True(new Vector3(0.65f - 0.07194f, 1 - 0.026858f, 0) == Player.transform.position);
        Input.SetAxis("Vertical", 1);
        Engine.Frame(1 / 60f);
        Assert.True(Anim.GetBool("Hanging"));
        // After Up sets Hanging, SetHangingPosition places the player 0.15 right and 0.165 above
        // the ledge, at (0.8, 1.165), and clears CollideWithStair to 0.
        Player.SetHangingPosition();
        Assert.True(new Vector3(0.65f + 0.15f, 1 + 0.165f, 0) == Player.transform.position);
        Assert.Equal(0, PlayerPrefs.GetInt("CollideWithStair"));
    }

    // A rope of six links under its PivotPoint, each link the child of the one above.
    static GameObject[] Rope(float X, float Top)
    {
        // Each link is offset 0.3 below its parent. From Top = 2.95 the lowest link, Links[5], is
        // at 2.95 − 6 × 0.3 = 1.15.
        GameObject Pivot = Scenes.Child(null, "PivotPoint", new Vector3(X, Top, 0));
        Pivot.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var Links = new GameObject[6];
        GameObject Above = Pivot;
        for (int i = 0; i < Links.Length; i++)
        {
            Links[i] = Scenes.Box(Above, "Chain" + i, new Vector3(0, -0.3f, 0), new Vector2(0.1f, 0.3f), "Chains");
            Links[i].GetComponent<BoxCollider2D>().isTrigger = true;
            // Kinematic bodies keep the links in place under gravity while their triggers still
            // report contact with the player.
            Links[i].AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Above = Links[i];
        }
        return Links;
    }

    [Fact]
    public void J8ARopeIsGrabbedSwungClimbedAndLetGo()
    {
        Bare(1);
        GameObject[] Links = Rope(1, 2.95f);
        Anim.Play("Jumping");
        Input.SetButton("Jump", true);
        Engine.Run(0.3f);
        Input.SetButton("Jump", false);
        Assert.NotNull(Player.GetComponent<HingeJoint2D>());
        // The player grabs the lowest link, takes all six Chains-tagged links, and turns its
        // capsule into a trigger.
        Assert.Same(Links[5], Player.PivotPoint);
        Assert.Equal(6, Player.Chains.Length);
        Assert.True(Player.GetComponent<CapsuleCollider2D>().isTrigger);
        // Without joint simulation the hinge does not hold the player; no gravity and no speed
        // stand in for it.
        Player.gravityModifier = 0;
        Player.GetComponent<Rigidbody2D>().gravityScale = 0;
        // velocity is a non-public field of PhysicObject, so it is zeroed by reflection.
        typeof(PhysicObject).GetField("velocity", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Player, Vector2.zero);
        Engine.Run(0.5f);
        // While hanging, the sprite child shifts to local x = -0.29 and the player is parented to
        // the held link.
        Assert.True(new Vector3(-0.29f, 0, 0) == Sprite.transform.localPosition);
        Assert.Same(Links[5].transform, Player.transform.parent);

        Input.SetAxis("Horizontal", 1);
        Engine.Frame(1 / 60f);
        // Horizontal input sets the body's x velocity to exactly 8, not a walk speed.
        Assert.Equal(8, Player.GetComponent<Rigidbody2D>().velocity.x);
        Input.SetAxis("Horizontal", 0);
        // With no hinge, the swing would never die out.
        Player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Engine.Run(0.2f);
        Input.SetAxis("Vertical", 1);
        Engine.Frame(1 / 60f);
        // Up input moves the grip one link higher, to Links[4].
        Assert.Same(Links[4], Player.PivotPoint);
        Input.SetAxis("Vertical", 0);

        Press("Jump");
        Assert.Null(Player.PivotPoint);
        Assert.Null(Player.transform.parent);
        // Jumping off clears the grip and the parent and gives the normal take-off speed 7/1.75 =
        // 4.
        Assert.Equal(7 / 1.75f, Velocity(Player).y, 3);
        // Moved well away from the links, the player has lost its HingeJoint2D within 0.4 s.
        Player.transform.position = new Vector3(3, 1, 0);
        Engine.Run(0.4f);
        Assert.Null(Player.GetComponent<HingeJoint2D>());
    }

    [Fact]
    public void J9AStairIsGrabbedClimbedAndReleasedAndItsLandingLetsThePlayerPass()
    {
        Bare(0.9f);
        GameObject Stair = Trigger("Stair", new Vector3(1, 1, 0), new Vector2(0.4f, 2), "StairsRight");
        Scenes.Child(Stair, "UpStairPath", new Vector3(0, 0.8f, 0)).AddComponent<BoxCollider2D>().isTrigger = true;
        Scenes.Child(Stair, "DownStairPath", new Vector3(0, -0.5f, 0));
        GameObject Landing = Scenes.Box(null, "Landing", new Vector3(2, 1.2f, 0), new Vector2(1, 0.1f), "Land");
        // The Land-tagged landing starts solid. ColliderLandDisableForStair turns it into a
        // trigger during the climb, and back to solid once the player is released and above it.
        Landing.AddComponent<ColliderLandDisableForStair>();
        Engine.Frame(1 / 60f);

        Input.SetAxis("Vertical", 1);
        Engine.Run(0.05f);
        Assert.True(Player.CollideWithStair);
        Assert.True(Anim.GetBool("StartClimbStair"));
        // Starting the climb snaps the player to the stair's x = 1.
        Assert.Equal(1, Player.transform.position.x);

        // The climb animation lifts the player off the ground and holds it there.
        Anim.Play("ClimbStair");
        Player.gravityModifier = 0;
        Player.transform.position += new Vector3(0, 0.1f, 0);
        Engine.Run(0.6f);
        float Climbed = Player.transform.position.y;
        Assert.True(Climbed > 0.31f + 0.15f);
        Assert.True(Landing.GetComponent<BoxCollider2D>().isTrigger);
        Input.SetAxis("Vertical", -1);
        Engine.Run(0.3f);
        // Down input lowers the player by more than 0.05 within 0.3 s.
        Assert.True(Player.transform.position.y < Climbed - 0.05f);

        Input.SetAxis("Vertical", 0);
        // Releasing from the stair clears CollideWithStair and sets the Jump flag.
        Player.ReleaseFromStair();
        Assert.False(Player.CollideWithStair);
        Assert.True(Anim.GetBool("Jump"));
        Player.transform.position = new Vector3(1, 1.5f, 0);
        Engine.Frame(1 / 60f);
        Assert.False(Landing.GetComponent<BoxCollider2D>().isTrigger);
    }

    [Fact]
    public void J10CrawlHideAndSlideZonesPutThePlayerInAndOut()
    {
        Bare(0);
        Trigger("Crawl", new Vector3(0.6f, 0.2f, 0), new Vector2(0.4f, 0.4f), "ColliderCrawl");
        // Entering the ColliderCrawl trigger sets Crawl. Walking on out of it, in the Crawls
        // state, sets CrawlUp.
        Walk(1, 0.15f);
        Assert.True(Anim.GetBool("Crawl"));
        Anim.Play("Crawls");
        Walk(1, 0.6f);
        Assert.True(Anim.GetBool("CrawlUp"));

        Anim.Play("IdleAnim");
        // The hide point is 0.1 ahead of the player. Up for 0.05 s enters it, and 0.2 s in InHide
        // centres the player on its x.
        GameObject Hide = Trigger("Hide", new Vector3(Player.transform.position.x + 0.1f, 0.2f, 0), new Vector2(0.4f, 0.4f), "HidePoint");
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.05f);
        Assert.True(Anim.GetBool("InHideNow"));
        Anim.Play("InHide");
        Engine.Run(0.2f);
        Assert.Equal(Hide.transform.position.x, Player.transform.position.x, 3);
        Sprite.color = Color.clear;
        Input.SetAxis("Vertical", -1);
        Engine.Run(0.05f);
        Assert.True(Anim.GetBool("OutHideNow"));
        Input.SetAxis("Vertical", 0);

        Anim.Play("IdleAnim");
        // Walking into an Effector-tagged trigger sets Slide. Idle is reset first so that only the
        // disabled slide zone can set it again.
        GameObject Slide = Trigger("EffectorSliding", Player.transform.position + new Vector3(0.5f, 0, 0), new Vector2(0.4f, 0.4f), "Effector");
        Walk(1, 0.15f);
        Assert.True(Anim.GetBool("Slide"));
        Anim.Play("Slide");
        Anim.ResetTrigger("Idle");
        Slide.SetActive(false);
        Engine.Run(0.1f);
        Assert.True(Anim.GetBool("Idle"));
    }

    [Fact]
    public void J11APlatformCarriesThePlayerAndABoatRowsAndLetsGoOnAJump()
    {
        Bare(0);
        // The wheel plat tag parents the player to the platform within 0.1 s. Moving the platform
        // 0.3 then moves the player's world x from 0 to 0.3.
        GameObject Platform = Scenes.Box(null, "Platform", new Vector3(0, -0.05f, 0), new Vector2(1, 0.1f), "wheel plat");
        Platform.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Engine.Run(0.1f);
        Assert.Same(Platform.transform, Player.transform.parent);
        Platform.transform.position += new Vector3(0.3f, 0, 0);
        Assert.Equal(0.3f, Player.transform.position.x, 3);
        // Disabling the collider ends contact, and the player is unparented.
        Platform.GetComponent<BoxCollider2D>().enabled = false;
        Engine.Run(0.1f);
        Assert.Null(Player.transform.parent);

        GameObject Boat = Scenes.Box(null, "Boat", new Vector3(Player.transform.position.x, -0.05f, 0), new Vector2(1, 0.1f), "Untagged");
        BoatBehaviour Rowing = Boat.AddComponent<BoatBehaviour>();
        Rowing.Splash = Scenes.Child(null, "Splash", Vector3.zero);
        Rowing.Splash.AddComponent<SpriteRenderer>();
        // The boat is clamped to -5..5. One second of walking moves it 0.3 right, to one decimal,
        // while the player stays at the boat's x.
        Rowing.ClampedLeft = -5;
        Rowing.ClampedRight = 5;
        Engine.Run(0.1f);
        Assert.True(Player.OnBoat);
        Assert.Same(Boat.transform, Player.transform.parent);
        float Start = Boat.transform.position.x;
        Walk(1, 1);
        Assert.Equal(Start + 0.3f, Boat.transform.position.x, 1);
        Assert.Equal(Boat.transform.position.x, Player.transform.position.x, 3);

        Anim.Play("Jumping");
        // Entering the Jumping state leaves the boat within one frame.
        Engine.Frame(1 / 60f);
        Assert.False(Player.OnBoat);
        Assert.Null(Player.transform.parent);
    }

    [Fact]
    public void J12ThePromptEasesInAndOut()
    {
        Bare(0);
        Transform Prompt = Player.transform.Find("Canvas");
        // The prompt canvas starts at zero scale. Setting InfoPlayerToPress eases it to its saved
        // scale and position within 2 s, and clearing it shrinks it back to zero.
        Assert.True(Vector3.zero == Prompt.localScale);
        Player.InfoPlayerToPress = true;
        Engine.Run(2);
        Assert.True(Player.OriginalScaleCanvasInfoButtonToPress == Prompt.localScale);
        Assert.True(Player.OriginalPositionCanvasInfoButtonToPress == Prompt.localPosition);
        Player.InfoPlayerToPress = false;
        Engine.Run(2);
        Assert.True(Vector3.zero == Prompt.localScale);
    }

    // A crate as a scene holds it: a solid box that the player passes through (as the layers
    // would have it), its grab trigger as first child, and its sound.
    PhysicObjectMoveable Crate(string Name, Vector3 Position)
    {
        // Collisions between the box and each of the player's colliders are ignored, so contact
        // with the player comes only through the ColliderObjectMove trigger child.
        GameObject Box = Scenes.Box(null, Name, Position, new Vector2(0.3f, 0.3f), "Untagged");
        Box.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Trigger("Collider", Vector3.zero, new Vector2(0.5f, 0.3f), "ColliderObjectMove").transform.SetParent(Box.transform, false);
        Scenes.Sound(Scenes.Child(Box, "MoveAudioSource", Vector3.zero));
        foreach (Collider2D Own in Player.GetComponents<Collider2D>())
        {
            Physics2D.IgnoreCollision(Own, Box.GetComponent<BoxCollider2D>());
        }
        // The component is added last, so its Awake, which Unity runs inside AddComponent, already
        // finds the trigger child and MoveAudioSource.
        return Box.AddComponent<PhysicObjectMoveable>();
    }

    [Fact]
    public void J13ACrateFollowsThePlayerWhoPushesIt()
    {
        Bare(0);
        PhysicObjectMoveable Box = Crate("Crate", new Vector3(0.25f, 0.16f, 0));
        Input.SetButton("Interact", true);
        Engine.Run(0.05f);
        // Interact next to the crate sets PushAnimIdle.
        Assert.True(Anim.GetBool("PushAnimIdle"));
        Anim.Play("PushAnim");
        Walk(1, 1);
        // One second at push speed 7/3/1.5 ≈ 1.556 from x = 0, allowing a 10% shortfall.
        Assert.InRange(Player.transform.position.x, 7 / 3f / 1.5f * 0.9f, 7 / 3f / 1.5f);
        // The crate stays 0.22 ahead of the player, to two decimals, and plays its move sound.
        Assert.Equal(Player.transform.position.x + 0.22f, Box.transform.position.x, 2);
        Assert.True(Box.transform.Find("MoveAudioSource").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ACrateStopsAtALedgeAndFreezesUnderAnotherCrate()
    {
        Bare(0);
        PhysicObjectMoveable Box = Crate("Crate", new Vector3(0.25f, 0.16f, 0));
        // A Land-tagged trigger at x = 0.9 marks the edge. The crate stops at ClampedX, between
        // 0.4 and 0.5, while the player walks on past x = 1.
        Trigger("Ledge", new Vector3(0.9f, 0.1f, 0), new Vector2(0.4f, 0.2f), "Land");
        Input.SetButton("Interact", true);
        Engine.Run(0.05f);
        Anim.Play("PushAnim");
        Walk(1, 1);
        Assert.True(Player.transform.position.x > 1);
        Assert.Equal(Box.ClampedX, Box.transform.position.x, 3);
        Assert.InRange(Box.ClampedX, 0.4f, 0.5f);

        PhysicObjectMoveable Under = Crate("Under", Player.transform.position + new Vector3(0.22f, -0.05f, 0));
        Crate("Top", Under.transform.position + new Vector3(0, 0.31f, 0));
        Engine.Run(0.1f);
        // A crate with another one 0.31 above it sets Stop, and pushing then leaves its x
        // unchanged.
        Assert.True(Under.Stop);
        float Stuck = Under.transform.position.x;
        Walk(1, 0.5f);
        Assert.True(Player.transform.position.x > Stuck);
        Assert.Equal(Stuck, Under.transform.position.x, 3);
    }

    [Fact]
    public void J14TheLevelEndLocksThePlayerAndClearsTheCheckpoint()
    {
        Load(1);
        PlayerPrefs.SetFloat("SpawnPosX", -3);
        GameObject Spikes = Scenes.Box(null, "Spikes", new Vector3(8, 0.2f, 0), new Vector2(0.2f, 0.4f), "Dead");
        Input.SetAxis("Horizontal", 1);
        // Up to 120 frames, two seconds at 60 fps, of walking right until Locked. Reaching the
        // level end must lock the player, delete SpawnPosX and disable the Dead spikes at x = 8.
        for (int Frame = 0; Frame < 120 && !Player.Locked; Frame++)
        {
            Engine.Frame(1 / 60f);
        }
        Assert.True(Player.Locked);
        Assert.False(Player.PlayerMoving);
        Assert.False(PlayerPrefs.HasKey("SpawnPosX"));
        Assert.False(Spikes.GetComponent<BoxCollider2D>().enabled);
    }
}
