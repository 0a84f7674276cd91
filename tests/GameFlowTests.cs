/*
 * Drives GameManager and the objects around it through whole scenes. Each test loads or builds a
 * scene, feeds input and time through Engine and Input, then asserts on PlayerPrefs, the active
 * build index, UI images, the camera and audio. The Stage2 and Memory helpers assemble content
 * that several tests share. Stage2 registers the scene at build index 2, so it has to be called
 * before any LoadScene(2) or Load(2). State passes between steps only through PlayerPrefs keys and
 * the active scene, so each assertion reads those after Engine has advanced frames.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// J15-J27: GameManager and the screens, doors, camera and memories around it.
/// </summary>
public class GameFlowTests : World
{
    /// <summary>
    /// Looks the object up by tag on every access, so after a scene load it returns the new scene's
    /// GameManager. A reference kept across a load still points at the old one.
    /// </summary>
    static GameManager Manager { get { return GameObject.FindWithTag("GameManager").GetComponent<GameManager>(); } }
    /// <summary>
    /// Reads the image fresh from CanvasLoading on each call, so fill and alpha checks always see
    /// the current scene's overlay.
    /// </summary>
    static Image Panel(string Name) { return GameObject.Find("CanvasLoading").transform.Find(Name).GetComponent<Image>(); }
    /// <summary>
    /// Read from the shared post-processing profile. J15 expects it below -9.5 right after the
    /// stage loads and between 0 and 0.1 three seconds later.
    /// </summary>
    static float Exposure { get { return Scenes.Profile.colorGrading.settings.basic.postExposure; } }

    // A third scene, the first stage with more in it.
    static void Stage2(Action More)
    {
        // The builder lambda runs each time index 2 loads, so everything More creates is rebuilt
        // per load. Callers that capture an object in More (Dust, Music) therefore hold the most
        // recently built instance.
        Engine.AddScene(2, "Stage2", () =>
        {
            // The spawn sits at y 0.21 and the end trigger at x 3, three units to the right, which
            // WalkToTheEnd reaches by holding right.
            Scenes.End(Scenes.Common(new Vector3(0, 0.21f, 0)), new Vector3(3, 0.5f, 0));
            // A ground 20 wide under the spawn lets the player walk all the way to the end trigger
            // without falling.
            Scenes.Box(null, "Ground", new Vector3(0, -0.5f, 0), new Vector2(20, 1), "Untagged");
            // Runs after the base objects, so whatever the caller adds joins the same freshly
            // built scene.
            More();
        });
    }

    // A memory video as a scene holds it: its trigger, the video with its clip, the image it
    // fades, and the player's text.
    public static T Memory<T>(GameObject Box, double Length) where T : MemoryBehaviour
    {
        // The video object is a child of the trigger box. J27 expects the memory to switch it on
        // while the clip plays and off afterwards.
        GameObject Video = Scenes.Child(Box, "VideoPlayer", Vector3.zero);
        VideoPlayer Player = Video.AddComponent<VideoPlayer>();
        // Length is the clip's duration in seconds. With 3 s in J27 the player is moving again
        // about 3.6 s after walking in.
        Player.clip = new VideoClip("Memory", Length);
        PlayerSetInfoBehaviour Info = Box.AddComponent<PlayerSetInfoBehaviour>();
        Info.InfoToShow = "A memory";
        // The object is typed dynamic, so every field below binds at runtime on whichever
        // MemoryBehaviour subtype T is. A subtype without one of these members fails with a
        // runtime binder error rather than at compile time.
        dynamic Memory = Box.AddComponent<T>();
        Memory.VideoPlayer = Video;
        Memory.VP = Player;
        Memory.RawImage = Scenes.Child(Video, "RawImage", Vector3.zero);
        Memory.RawImage.AddComponent<RawImage>();
        // The memory gets the same PlayerSetInfoBehaviour added above, so it shows and hides the
        // player's text through it.
        Memory._PSIB = Info;
        // J22 sets this PlayerPrefs key and expects ExitGame to delete it.
        Memory.NameMemory = "Memory1";
        Memory.FadedColor = Color.clear;
        return Memory;
    }

    [Fact]
    public void J15ASceneStartsDarkAndZoomedOutThenFadesIn()
    {
        // Loading the menu alone must not write a Stage key.
        Engine.LoadScene(0);
        Engine.Frame(1 / 60f);
        Assert.False(PlayerPrefs.HasKey("Stage"));

        // The off values (0.2 time scale, visible cursor) are set first, so the checks after
        // loading scene 1 prove that starting a stage restores time scale 1 and hides and locks
        // the cursor.
        Time.timeScale = 0.2f;
        Cursor.visible = true;
        Engine.LoadScene(1);
        Engine.Frame(1 / 60f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Right after loading, the exposure is below -9.5 and the camera is farther back than z
        // -9, meaning the stage starts dark and zoomed out.
        Assert.True(Exposure < -9.5f);
        Assert.True(Camera.main.transform.position.z < -9);

        Engine.Run(3);
        Assert.InRange(Exposure, 0, 0.1f);
        // The precision argument 1 compares after rounding to one decimal place, so z only has to
        // settle near -3.
        Assert.Equal(-3, Camera.main.transform.position.z, 1);
    }

    [Fact]
    public void J16TheMenuStoresTheQualityThatTheNextStartApplies()
    {
        ParticleSystem Dust = null;
        Stage2(() =>
        {
            // The ParticlesSetQuality tag marks this emitter for quality adjustment. Its authored
            // rate of 40 is what the high quality setting keeps.
            GameObject Emitter = new GameObject("Dust") { tag = "ParticlesSetQuality" };
            Dust = Emitter.AddComponent<ParticleSystem>();
            ParticleSystem.EmissionModule Emission = Dust.emission;
            Emission.rateOverTime = 40;
        });
        // Presses left or right in the menu, then starts the stage.
        void Choose(float Axis, int Quality)
        {
            // The menu reads the horizontal axis within one frame. Right (1) stores QualitySetting
            // 1 and left (-1) stores 0.
            Load(0);
            Input.SetAxis("Horizontal", Axis);
            Engine.Frame(1 / 60f);
            Assert.Equal(Quality, PlayerPrefs.GetInt("QualitySetting"));
            // The axis is released before the stage loads so the player does not start walking.
            Input.SetAxis("Horizontal", 0);
            Engine.LoadScene(2);
            Engine.Frame(1 / 60f);
        }

        // Quality 1 keeps post-processing enabled and leaves the emission rate at its authored 40.
        Choose(1, 1);
        Assert.True(Camera.main.GetComponent<PostProcessingBehaviour>().enabled);
        Assert.Equal(40, Dust.emission.rateOverTime.constantMax);

        // Quality 0 disables post-processing and replaces the rate with a random range of 10 to
        // 20.
        Choose(-1, 0);
        Assert.False(Camera.main.GetComponent<PostProcessingBehaviour>().enabled);
        Assert.Equal(10, Dust.emission.rateOverTime.constantMin);
        Assert.Equal(20, Dust.emission.rateOverTime.constantMax);
    }

    [Fact]
    public void J17SoundsStartMutedAndFollowTheFadeButNoAutomaticSoundIsLeftAlone()
    {
        AudioSource Music = null, Radio = null;
        Stage2(() =>
        {
            // Untagged, so it follows the scene fade: 0 on the first frame, still below 0.1 after
            // two seconds, and back to its authored 0.8 by about seven seconds.
            Music = new GameObject("Music").AddComponent<AudioSource>();
            Music.volume = 0.8f;
            // The NoAutomaticSound tag exempts this source, so its 0.5 stays unchanged the whole
            // time.
            GameObject RadioObject = new GameObject("Radio") { tag = "NoAutomaticSound" };
            Radio = RadioObject.AddComponent<AudioSource>();
            Radio.volume = 0.5f;
        });
        Engine.LoadScene(2);
        Engine.Frame(1 / 60f);
        Assert.Equal(0, Music.volume);
        Assert.Equal(0.5f, Radio.volume);
        Engine.Run(2);
        Assert.True(Music.volume < 0.1f);
        Engine.Run(5);
        Assert.Equal(0.8f, Music.volume, 2);
        Assert.Equal(0.5f, Radio.volume);
    }

    [Fact]
    public void J18TheLoadingOverlayFillsAndDarkensWhileDeadOrLoading()
    {
        // After three seconds in the stage the black panel is almost transparent and the empty
        // panel is unfilled.
        Load(1);
        Engine.Run(3);
        Assert.True(Panel("PanelBlackPanel").color.a < 0.02f);
        Assert.Equal(0, Panel("PanelEmpty").fillAmount);

        // With Death set, within one second the empty panel fills to 1 and the black panel passes
        // alpha 0.7. Clearing Death lets both fade back within three seconds.
        Player.Locked = true;
        Player.Death = true;
        Engine.Run(1);
        Assert.Equal(1, Panel("PanelEmpty").fillAmount);
        Assert.True(Panel("PanelBlackPanel").color.a > 0.7f);
        Player.Death = false;
        Engine.Run(3);
        Assert.True(Panel("PanelBlackPanel").color.a < 0.02f);

        // ReloadScene starts an asynchronous load. Three frames later PanelFull must be at least
        // 0.39 full and no more than 0.1 ahead of asyncload.progress, with the black panel no
        // longer transparent.
        Manager.ReloadScene();
        Engine.Frame(1 / 60f);
        Engine.Frame(1 / 60f);
        Engine.Frame(1 / 60f);
        Assert.InRange(Panel("PanelFull").fillAmount, 0.39f, Manager.asyncload.progress + 0.1f);
        Assert.True(Panel("PanelBlackPanel").color.a > 0);
    }

    /// <summary>
    /// Holds right until the build index changes or 300 frames (5 s at 1/60 s) pass, then releases
    /// the axis. A missed trigger then shows up as a failed index assertion instead of an endless
    /// loop.
    /// </summary>
    static void WalkToTheEnd()
    {
        Input.SetAxis("Horizontal", 1);
        // The index is captured before walking, so the loop stops on any scene change, including a
        // change to the menu.
        int From = SceneManager.GetActiveScene().buildIndex;
        for (int Frame = 0; Frame < 300 && SceneManager.GetActiveScene().buildIndex == From; Frame++)
        {
            Engine.Frame(1 / 60f);
        }
        Input.SetAxis("Horizontal", 0);
    }

    [Fact]
    public void J19TheEndTriggerLoadsTheNextSceneAndAfterTheLastTheMenu()
    {
        Stage2(() => { });
        Load(1);
        // A saved checkpoint exists before the walk. Reaching the end trigger must delete it along
        // with loading the next index.
        PlayerPrefs.SetFloat("SpawnPosX", 1);
        WalkToTheEnd();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.False(PlayerPrefs.HasKey("SpawnPosX"));

        Engine.Run(1.5f);
        // After the new stage settles, the player is placed one unit short of the end trigger at x
        // 3. Stage 2 is the highest index registered here, so its end loads the menu (index 0).
        GameObject.FindWithTag("Player").transform.position = new Vector3(2, 0.21f, 0);
        WalkToTheEnd();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void J20NewGamePlaysTheTitleClearsTheSaveAndLoadsSceneOne()
    {
        Load(0);
        foreach (string Key in new[] { "SpawnPosX", "Key1", "Key2", "Key3", "PlayerSetPositionAtDoor" })
        {
            // Every save key holds a value beforehand, so the later loop proves each one is
            // deleted.
            PlayerPrefs.SetString(Key, "saved");
        }
        Manager.StartGame();
        // Passing true includes inactive buttons, so every menu button, hidden or not, must be
        // disabled while the title plays.
        Assert.All(GameObject.Find("Menu").GetComponentsInChildren<Button>(true), Menu => Assert.False(Menu.interactable));
        Assert.Equal("Title", Manager.SkelAnim.AnimationName);
        Assert.Equal(1.35f, Manager.SkelAnim.timeScale);
        // At 3.9 s the keys still exist. They are cleared together with the load of scene 1, which
        // has happened by 4.4 s.
        Engine.Run(3.9f);
        Assert.True(PlayerPrefs.HasKey("Key1"));
        Engine.Run(0.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        foreach (string Key in new[] { "SpawnPosX", "Key1", "Key2", "Key3", "PlayerSetPositionAtDoor" })
        {
            Assert.False(PlayerPrefs.HasKey(Key));
        }
    }

    [Fact]
    public void J21ContinueLoadsTheStageSavedBeforeARestart()
    {
        Load(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Stage"));

        // A restart: a new world that reads the prefs back from their file.
        string File = PlayerPrefs.FilePath;
        // Keeping FilePath across Reset makes the new world read the Stage value saved by Load(1).
        // Scenes.Register has to run again because Reset drops the registered scenes.
        Engine.Reset();
        PlayerPrefs.FilePath = File;
        Scenes.Register();
        Load(0);
        Manager.ContinueGame();
        // Continue disables the first menu button at once, and scene 1 is active within 4.5 s.
        Assert.False(GameObject.Find("Menu").GetComponentInChildren<Button>().interactable);
        Engine.Run(4.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ContinueWithNoSavedStageLoadsTheMenu()
    {
        Load(0);
        GameManager First = Manager;
        First.ContinueGame();
        Engine.Run(4.5f);
        // Unity's overloaded == reports a destroyed object as null. This check shows the menu
        // scene was reloaded, and the following index check shows that continuing with no Stage
        // saved leads back to the menu.
        Assert.True(First == null);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void J22ExitSavesTheStageAndClearsTheMemoryAndQuitClearsTheCheckpoint()
    {
        // The memory trigger at x 5 is never reached. It only supplies a memory named Memory1 that
        // ExitGame must forget.
        Stage2(() => Memory<PhotoLookingBehaviour>(Trigger("MemoryVideo", new Vector3(5, 0.5f, 0), new Vector2(0.4f, 1), "Untagged"), 10));
        Load(2);
        PlayerPrefs.SetInt("Memory1", 1);
        PlayerPrefs.SetFloat("SpawnPosX", 1);
        // Exiting from stage 2 saves Stage 2 and deletes both Memory1 and SpawnPosX before the
        // menu loads within 0.5 s.
        Manager.ExitGame();
        Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
        Assert.False(PlayerPrefs.HasKey("Memory1"));
        Assert.False(PlayerPrefs.HasKey("SpawnPosX"));
        Engine.Run(0.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        Engine.Run(1);
        // Exit from the menu keeps the saved stage.
        Manager.ExitGame();
        Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
        PlayerPrefs.SetFloat("SpawnPosX", 1);
        Manager.QuitGame();
        Assert.True(Engine.HasQuit);
        Assert.False(PlayerPrefs.HasKey("SpawnPosX"));
    }

    [Fact]
    public void J23ADoorTakesThePlayerToItsStageAndPlacesItAtTheMatchingDoor()
    {
        Load(1);
        Walk(1, 0.45f);
        // Pressing up for one frame at the door stores the door's stage name. One second later the
        // new scene has placed the player at x -0.8 and removed the key.
        Input.SetAxis("Vertical", 1);
        Engine.Frame(1 / 60f);
        Input.SetAxis("Vertical", 0);
        Assert.Equal("Stage1", PlayerPrefs.GetString("PlayerSetPositionAtDoor"));
        Engine.Run(1);
        Found();
        Assert.Equal(-0.8f, Player.transform.position.x, 3);
        Assert.False(PlayerPrefs.HasKey("PlayerSetPositionAtDoor"));

        // This door sits 0.6 to the right and 0.3 up. With UsingCollider set, walking into it
        // loads the Menu stage without any button press.
        DoorBehaviour Touch = Trigger("Touch", Player.transform.position + new Vector3(0.6f, 0.3f, 0), new Vector2(0.4f, 1), "Untagged").AddComponent<DoorBehaviour>();
        Touch.UsingCollider = true;
        Touch.Stage = "Menu";
        Engine.Run(1.5f);
        Walk(1, 0.3f);
        Engine.Run(0.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ALockedDoorHoldsThePlayerUntilAButtonAndItsKeyUnlocksIt()
    {
        Bare(0);
        GameObject Door = Trigger("Door", new Vector3(0.3f, 0.5f, 0), new Vector2(0.4f, 1), "Untagged");
        DoorBehaviour Locked = Door.AddComponent<DoorBehaviour>();
        // Pressing up at a locked door shows InfoLockedToShow and stops the player. The player
        // stays stopped until Interact, which frees them and clears the prompt flag.
        Locked.Locked = true;
        Locked.Stage = "Stage2";
        Locked.InfoLockedToShow = "Locked";
        Engine.Run(0.5f);
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.1f);
        Input.SetAxis("Vertical", 0);
        Assert.Equal("Locked", Player.transform.Find("Canvas/Panel/Text").GetComponent<Text>().text);
        Assert.False(Player.PlayerMoving);
        Engine.Run(0.5f);
        Assert.False(Player.PlayerMoving);
        Press("Interact");
        Engine.Run(0.2f);
        Assert.True(Player.PlayerMoving);
        Assert.False(Player.InfoPlayerToPress);

        // Key1 is present for both doors. Open true unlocks a locked door within one frame, and
        // Open false locks an unlocked one.
        PlayerPrefs.SetInt("Key1", 1);
        DoorBehaviour Opened = KeyDoor(true, true);
        DoorBehaviour Closed = KeyDoor(false, false);
        Engine.Frame(1 / 60f);
        Assert.False(Opened.Locked);
        Assert.True(Closed.Locked);
    }

    static DoorBehaviour KeyDoor(bool Locked, bool Open)
    {
        // Both key doors sit at x 5, out of the player's reach. Locked is the starting state, and
        // Open is the state the held key puts the door in.
        DoorBehaviour Door = Trigger("KeyDoor", new Vector3(5, 0.5f, 0), Vector2.one, "Untagged").AddComponent<DoorBehaviour>();
        Door.Locked = Locked;
        OpenAndLockDoorBehaviour Key = Door.gameObject.AddComponent<OpenAndLockDoorBehaviour>();
        Key.Open = Open;
        Key.KeyName = "Key1";
        Key._DoorBehaviour = Door;
        return Door;
    }

    [Fact]
    public void AStage10DoorClearsTheKeys()
    {
        Load(1);
        GameObject Door = GameObject.Find("Door");
        DoorBehaviour Stage10 = Door.GetComponent<DoorBehaviour>();
        // Scene 1's own door is retargeted to Stage10 with key Key4. Within 0.1 s of pressing up,
        // all four keys and the door position key are gone, and the scene named Stage10 loads a
        // second later.
        Stage10.Stage = "Stage10";
        Stage10._OALDB = Door.AddComponent<OpenAndLockDoorBehaviour>();
        Stage10._OALDB.KeyName = "Key4";
        Stage10._OALDB.Open = true;
        Stage10._OALDB._DoorBehaviour = Stage10;
        Engine.AddScene(2, "Stage10", () => Scenes.Common(new Vector3(0, 0.21f, 0)));
        foreach (string Key in new[] { "Key1", "Key2", "Key3", "Key4" })
        {
            PlayerPrefs.SetInt(Key, 1);
        }
        Walk(1, 0.45f);
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.1f);
        foreach (string Key in new[] { "Key1", "Key2", "Key3", "Key4", "PlayerSetPositionAtDoor" })
        {
            Assert.False(PlayerPrefs.HasKey(Key));
        }
        Engine.Run(1);
        Assert.Equal("Stage10", SceneManager.GetActiveScene().name);
    }

    CanvasInfoBehaviour Slides()
    {
        // Image1 is on the root and Image2 to Image6 are children, so destroying the canvas object
        // removes every slide at once.
        GameObject Canvas = new GameObject("CanvasInfo");
        CanvasInfoBehaviour Info = Canvas.AddComponent<CanvasInfoBehaviour>();
        Info.Image1 = Canvas.AddComponent<Image>();
        Info.Image2 = Scenes.Child(Canvas, "2", Vector3.zero).AddComponent<Image>();
        Info.Image3 = Scenes.Child(Canvas, "3", Vector3.zero).AddComponent<Image>();
        Info.Image4 = Scenes.Child(Canvas, "4", Vector3.zero).AddComponent<Image>();
        Info.Image5 = Scenes.Child(Canvas, "5", Vector3.zero).AddComponent<Image>();
        Info.Image6 = Scenes.Child(Canvas, "6", Vector3.zero).AddComponent<Image>();
        Info.PressAnyKey = Canvas.AddComponent<Text>();
        Info.ColorOn = Color.white;
        Info.ColorFade = Color.clear;
        Info.speed = 5;
        return Info;
    }

    [Fact]
    public void J24TheIntroSlidesAdvanceOnAButtonAndRemoveThemselves()
    {
        Bare(0);
        CanvasInfoBehaviour Info = Slides();
        Engine.Run(2);
        Assert.False(Player.PlayerMoving);
        Assert.True(Info.Image2.color.a < 0.01f);
        // Each of four different buttons advances one slide, so Count goes from 1 to 5.
        foreach (string Button in new[] { "Interact", "Jump", "HoldBreath", "DontLook" })
        {
            Press(Button);
            Engine.Frame(1 / 60f);
        }
        Assert.Equal(5, Info.Count);
        Engine.Run(2);
        Assert.True(Info.Image5.color.a > 0.99f);
        Assert.True(Info.Image1.color.a < 0.01f);
        // Pressing past the shown slides removes the canvas within two seconds.
        Press("Jump");
        Engine.Run(2);
        Assert.True(Info == null);

        // With a checkpoint saved, a new intro canvas removes itself within 0.1 s without showing.
        PlayerPrefs.SetFloat("SpawnPosX", 0);
        CanvasInfoBehaviour Again = Slides();
        Engine.Run(0.1f);
        Assert.True(Again == null);
    }

    [Fact]
    public void J25NoticesPopOutAndBackAndThePlayerTextShowsAndHides()
    {
        Bare(0);
        // The Hint child starts at scale zero, grows to one while the player is inside the
        // 0.4-wide trigger at x 0.6, and shrinks back to zero after the player walks on.
        GameObject Notice = Trigger("Notice", new Vector3(0.6f, 0.5f, 0), new Vector2(0.4f, 1), "Untagged");
        Scenes.Child(Notice, "Hint", new Vector3(0, 1, 0));
        Notice.AddComponent<NotifOrInfoBehaviour>().SpeedInfoCanvas = 10;
        Transform Hint = Notice.transform.GetChild(0);
        Engine.Run(0.1f);
        Assert.True(Vector3.zero == Hint.localScale);
        Walk(1, 0.1f);
        Engine.Run(2);
        Assert.True(Vector3.one == Hint.localScale);
        Walk(1, 0.3f);
        Engine.Run(2);
        Assert.True(Vector3.zero == Hint.localScale);

        NextCanvasBehaviour Panel = Scenes.Child(null, "Panel", new Vector3(0, 1, 0)).AddComponent<NextCanvasBehaviour>();
        Panel.Speed = 3;
        Engine.Run(0.1f);
        // Call grows the panel to scale one by 1.9 s, then holds it and shrinks it to zero by 5.6
        // s. FirstCall repeats the cycle, and Calling is false once it ends.
        Panel.Call();
        Engine.Run(1.9f);
        Assert.True(Vector3.one == Panel.transform.localScale);
        // The hold starts once the panel has arrived, at 1.73 s.
        Engine.Run(3.7f);
        Assert.True(Vector3.zero == Panel.transform.localScale);
        Panel.FirstCall();
        Engine.Run(3.9f);
        Assert.True(Vector3.one == Panel.transform.localScale);
        Engine.Run(2);
        Assert.False(Panel.Calling);

        PlayerSetInfoBehaviour Info = new GameObject("Info").AddComponent<PlayerSetInfoBehaviour>();
        Info.InfoToShow = "Remember";
        // One frame lets the new component start before ShowText writes "Remember" to the player's
        // text and raises the prompt flag. HideText lowers the flag.
        Engine.Frame(1 / 60f);
        Info.ShowText();
        Assert.True(Player.InfoPlayerToPress);
        Assert.Equal("Remember", Player.transform.Find("Canvas/Panel/Text").GetComponent<Text>().text);
        Info.HideText();
        Assert.False(Player.InfoPlayerToPress);
    }

    [Fact]
    public void J26TheCameraFollowsWithinItsClampsAndAPointHoldsIt()
    {
        Bare(0);
        CameraBehaviour Follow = Camera.main.GetComponent<CameraBehaviour>();
        // With ClampedRight 1, walking right for 1.5 s stops the camera at x 1. Setting a bottom
        // clamp of 0.5 pulls y up to 0.5.
        Follow.ClampedRight = 1;
        Walk(1, 1.5f);
        Engine.Run(1);
        Assert.Equal(1, Camera.main.transform.position.x, 3);
        Follow.ClampedTop = 3;
        Follow.ClampedBottom = 0.5f;
        Engine.Run(2);
        Assert.Equal(0.5f, Camera.main.transform.position.y, 3);

        // The point trigger sits 0.5 ahead. Yurei is switched off on the first frame, then
        // entering the trigger switches it on, disables follow, and moves the camera exactly to
        // (4, 2, -3) within one second.
        GameObject Point = Trigger("CameraPoint", Player.transform.position + new Vector3(0.5f, 0.3f, 0), new Vector2(0.4f, 1), "Untagged");
        CameraPointBehaviour Hold = Point.AddComponent<CameraPointBehaviour>();
        Hold.MainCamera = Camera.main.transform;
        Hold.CameraPoint = Scenes.Child(null, "Point", new Vector3(4, 2, -3)).transform;
        Hold.speed = 10;
        Hold.Yurei = new GameObject("Yurei");
        Engine.Frame(1 / 60f);
        Assert.False(Hold.Yurei.activeSelf);
        Walk(1, 0.1f);
        Engine.Run(1);
        Assert.True(Hold.Yurei.activeSelf);
        Assert.False(Follow.enabled);
        Assert.True(new Vector3(4, 2, -3) == Camera.main.transform.position);
        // Walking on leaves the trigger, and follow is re-enabled within one frame.
        Walk(1, 0.5f);
        Engine.Frame(1 / 60f);
        Assert.True(Follow.enabled);
    }

    [Fact]
    public void TheStage2DemoIntroPlaysUntilStopAnimation()
    {
        // A scene named Stage2Demo starts with the camera Animator enabled and AnimasiStage2Demo
        // set. StopAnimation disables the Animator at once.
        Engine.AddScene(2, "Stage2Demo", () => Scenes.Common(new Vector3(0, 0.21f, 0)));
        Engine.LoadScene(2);
        Engine.Frame(1 / 60f);
        Found();
        Assert.True(Camera.main.GetComponent<Animator>().enabled);
        Assert.True(Anim.GetBool("AnimasiStage2Demo"));
        Camera.main.GetComponent<CameraBehaviour>().StopAnimation();
        Assert.False(Camera.main.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void J27APhotoFreezesThePlayerForItsVideoAndTheQueueFilmCallsTheQueue()
    {
        Bare(0);
        // A 3 s clip at x 0.5. Walking in stops the player, shows the prompt and sets
        // LookingAtBackground. By 1.1 s the video is active and playing, by 3.6 s the player moves
        // again, and by 5.1 s the video object is off.
        PhotoLookingBehaviour Photo = Memory<PhotoLookingBehaviour>(Trigger("Photo", new Vector3(0.5f, 0.5f, 0), new Vector2(0.4f, 1), "Untagged"), 3);
        Walk(1, 0.2f);
        Assert.False(Player.PlayerMoving);
        Assert.True(Player.InfoPlayerToPress);
        Assert.True(Anim.GetBool("LookingAtBackground"));
        Engine.Run(1.1f);
        Assert.True(Photo.VideoPlayer.activeSelf);
        Assert.True(Photo.VP.isPlaying);
        Engine.Run(2.5f);
        Assert.True(Player.PlayerMoving);
        Assert.False(Player.InfoPlayerToPress);
        Engine.Run(1.5f);
        Assert.False(Photo.VideoPlayer.activeSelf);

        // The film is attached to the queue object itself. Walking into it parents the player to
        // the queue and stops them, and the video starts within 0.2 s.
        CroudsGrupBehaviour Queue = EnemyTests.Queue(Player.transform.position + new Vector3(0.5f, 0, 0));
        CrowdsMovieBehaviour Film = Memory<CrowdsMovieBehaviour>(Queue.gameObject, 5);
        Walk(1, 0.15f);
        Assert.Same(Queue.transform, Player.transform.parent);
        Assert.False(Player.PlayerMoving);
        Engine.Run(0.2f);
        Assert.True(Film.VideoPlayer.activeSelf);
        Engine.Run(9.5f);
        // After 9.7 s the first crowd member's canvas is calling, and the player is the queue's
        // second-to-last child.
        Assert.True(Queue.Crowds[0].transform.GetChild(0).GetComponent<NextCanvasBehaviour>().Calling);
        Assert.Same(Player.transform, Queue.transform.GetChild(Queue.transform.childCount - 2));
    }
}
