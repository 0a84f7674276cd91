/*
 * Builds a small scene for each enemy or hazard out of GameObjects, components and hand-set
 * fields, advances the engine clock with Engine.Run and Engine.Frame, and checks each game
 * behaviour's flags, animation names and effect on the player. The builder methods (Queue, Dog,
 * Seeker, Clown, Queued) create the children and fields that a behaviour reads by name or by
 * field, so the child names and the child order matter. Player, Anim and the helpers Bare, Fresh,
 * Trigger, Walk, Press, Clones and EndHandlers come from the World base class. Tests that check a
 * second scene call Fresh and then Bare again before building it.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// J35-J43: the enemies and hazards.
/// </summary>
public class EnemyTests : World
{
    // The queue as a scene holds it: the front person with the call sign, three people, and the
    // person behind; each can turn into its attack.
    public static CroudsGrupBehaviour Queue(Vector3 Position)
    {
        GameObject Group = Trigger("Queue", Position, new Vector2(0.4f, 1), "Untagged");
        for (int i = 0; i < 5; i++)
        {
            // The people are placed 0.2 apart from right to left, at x = 0.6, 0.4, 0.2, 0 and -0.2
            // for Person0 to Person4, so the front of the queue is on the right. That 0.2 gap is
            // the step J41 expects the player and the person behind to move.
            GameObject Person = Scenes.Child(Group, "Person" + i, new Vector3(0.6f - 0.2f * i, 0, 0));
            Person.AddComponent<SkeletonAnimation>();
            Person.AddComponent<MeshRenderer>();
            // The first child of each person is either its CallSign (Person0 only) or its Attack.
            // J41 reaches the call sign's NextCanvasBehaviour through
            // Crowds[0].transform.GetChild(0), so this child must be created before any other.
            GameObject First = Scenes.Child(Person, i == 0 ? "CallSign" : "Attack", Vector3.zero);
            if (i == 0)
            {
                First.AddComponent<NextCanvasBehaviour>().Speed = 3;
                for (int Sign = 0; Sign < 3; Sign++)
                {
                    Scenes.Child(First, "Sign" + Sign, Vector3.zero);
                }
            }
            else
            {
                First.AddComponent<SkeletonAnimation>();
                // Each Attack starts inactive and has its own SkeletonAnimation, apart from the
                // person's.
                First.SetActive(false);
            }
        }
        CroudsGrupBehaviour Queue = Group.AddComponent<CroudsGrupBehaviour>();
        Queue.CallingMaxPerMinute = 6;
        Queue.Speed = 1;
        Queue.Cracks = new GameObject("Cracks");
        Queue.Colliders = new GameObject("Colliders");
        // Blood is the name that Clones counts in AnEarlyLeftOrLatePressKillsThePlayer, where
        // exactly one Blood clone is expected after a death.
        Queue.BloodParticles = new GameObject("Blood");
        return Queue;
    }

    DogBehaviour Dog(float X)
    {
        // The dog sits at (X, 0.2) inside a 3-wide trigger area, with a kinematic body and a small
        // circle collider for the bite.
        GameObject DogObject = Trigger("Dog", new Vector3(X, 0.2f, 0), new Vector2(3, 0.4f), "Untagged");
        DogObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        DogObject.AddComponent<CircleCollider2D>().radius = 0.1f;
        Scenes.Sound(DogObject);
        GameObject Sprites = Scenes.Child(DogObject, "DogSprites", Vector3.zero);
        Sprites.AddComponent<SpriteRenderer>();
        // The sprite Animator starts in dogidle. The tests switch it to dogrun themselves before
        // they expect a chase or a bite.
        Sprites.AddComponent<Animator>().Play("dogidle");
        DogBehaviour Behaviour = DogObject.AddComponent<DogBehaviour>();
        Behaviour.AnimationDogBite = new GameObject("DogBite");
        Behaviour.Speed = 2;
        // OnlyXAxis keeps the chase horizontal. J35 expects the dog back at its starting x of 3
        // once it gives up.
        Behaviour.OnlyXAxis = true;
        return Behaviour;
    }

    [Fact]
    public void J35TheDogWakesChasesBitesAndGoesHomeToSleep()
    {
        Bare(0);
        DogBehaviour Behaviour = Dog(3);
        Engine.Run(0.1f);
        // Walking right for 0.35 s brings the player into the area of the dog at x 3. The dog is
        // expected to follow, its WakeUp flag is expected to be set and its sound is expected to
        // play.
        Walk(1, 0.35f);
        Assert.True(Behaviour.follow);
        Assert.True(Behaviour.Anim.GetBool("WakeUp"));
        Assert.True(Behaviour.GetComponent<AudioSource>().isPlaying);
        Behaviour.Anim.Play("dogrun");
        // After 1.5 s in dogrun the bite animation is expected to be shown and the sprite on the
        // player's first child to be hidden.
        Engine.Run(1.5f);
        Assert.True(Behaviour.AnimationDogBite.activeSelf);
        Assert.False(Player.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);

        // Placing the player at x -5 takes them out of reach. Within 0.1 s the dog should stop
        // following, and after 3 more seconds it should be asleep, silent and back at x 3 to one
        // decimal.
        Player.transform.position = new Vector3(-5, 0.21f, 0);
        Engine.Run(0.1f);
        Assert.False(Behaviour.follow);
        Engine.Run(3);
        Assert.True(Behaviour.Anim.GetBool("Sleep"));
        Assert.False(Behaviour.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(3, Behaviour.transform.position.x, 1);
    }

    [Fact]
    public void TheDogDoesNotBiteAHangingPlayer()
    {
        Bare(0);
        DogBehaviour Behaviour = Dog(1);
        Engine.Run(0.1f);
        Behaviour.Anim.Play("dogrun");
        // The player's Animator is put in HangingIdle. The dog still follows, but no bite may
        // happen and the player's sprite stays visible.
        Anim.Play("HangingIdle");
        Engine.Run(1.5f);
        Assert.True(Behaviour.follow);
        Assert.False(Behaviour.AnimationDogBite.activeSelf);
        Assert.True(Player.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void J36TheZombieAndThePocongChaseAndGoHomeOnRestart()
    {
        Bare(0);
        GameObject ZombieObject = Scenes.Box(null, "Zombie", new Vector3(3, 0.2f, 0), new Vector2(0.2f, 0.4f), "Untagged");
        ZombieObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        ZombieObject.AddComponent<SkeletonAnimation>().AnimationName = "Jalan";
        Scenes.Child(ZombieObject, "Dead", Vector3.zero).AddComponent<CircleCollider2D>().isTrigger = true;
        ZombieBehaviour Zombie = ZombieObject.AddComponent<ZombieBehaviour>();
        Zombie.Speed = 1;
        Zombie.OnlyXAxis = true;
        // The zombie is set to follow from the start, so the only thing that stops it is the box
        // placed next.
        Zombie.follow = true;
        // The box at x 2.5 stands between the zombie at x 3 and the player. Within 0.6 s the
        // zombie is expected to stop following and switch to Idle.
        GameObject Box = Scenes.Box(null, "Box2D", new Vector3(2.5f, 0.2f, 0), new Vector2(0.2f, 0.2f), "Untagged");
        Engine.Run(0.6f);
        Assert.False(Zombie.follow);
        Assert.Equal("Idle", Zombie.SkelAnim.AnimationName);
        float Paused = ZombieObject.transform.position.x;
        // Removing the box should let the zombie chase again within 5.1 s: it is back in Jalan and
        // has moved more than 0.1 to the left of where it paused.
        Object.Destroy(Box);
        Engine.Run(5.1f);
        Assert.True(Zombie.follow);
        Assert.Equal("Jalan", Zombie.SkelAnim.AnimationName);
        Assert.True(ZombieObject.transform.position.x < Paused - 0.1f);

        GameObject Pocong = Trigger("Pocong", new Vector3(-3, 0.2f, 0), new Vector2(2, 0.4f), "Untagged");
        // The pocong's kill area is a child box tagged Dead and set as a trigger.
        Scenes.Box(Pocong, "DeadTriggerPocong", Vector3.zero, new Vector2(0.1f, 0.4f), "Dead").GetComponent<BoxCollider2D>().isTrigger = true;
        EnemiesFollowPlayerBehaviour Follow = Pocong.AddComponent<EnemiesFollowPlayerBehaviour>();
        Follow.PocongSprite = Scenes.Child(Pocong, "PocongSprite", Vector3.zero);
        Follow.PocongSprite.AddComponent<SpriteRenderer>();
        Animator Hop = Follow.PocongSprite.AddComponent<Animator>();
        Follow.HeavyDustParticles = new GameObject("HeavyDust");
        Follow.Stopper = new GameObject("Stopper");
        // The Stopper at x -8 is where the pocong's chase ends; the final part of the test drives
        // the pocong past it.
        Follow.Stopper.transform.position = new Vector3(-8, 0, 0);
        Follow.Speed = 1;
        Follow.OnlyXAxis = true;
        // The zombie's chase is switched off so that only the pocong moves from here on.
        Zombie.follow = false;
        Engine.Run(0.1f);
        Assert.False(Follow.follow);
        // Walking left for 0.45 s takes the player into the pocong's 2-wide area around x -3. The
        // chase and its Jump flag are expected to start, and the pocong moves right toward the
        // player.
        Walk(-1, 0.45f);
        Assert.True(Follow.follow);
        Assert.True(Hop.GetBool("Jump"));
        Engine.Run(0.5f);
        Assert.True(Pocong.transform.position.x > -3);

        // Restart is set to 1 for one frame only. Both enemies are expected back at their start x
        // (3 and -3) with the pocong no longer following. The flag is set back to 0 so that later
        // frames do not restart again.
        PlayerPrefs.SetInt("Restart", 1);
        Engine.Frame(1 / 60f);
        Assert.Equal(3, ZombieObject.transform.position.x, 3);
        Assert.Equal(-3, Pocong.transform.position.x, 3);
        Assert.False(Follow.follow);
        PlayerPrefs.SetInt("Restart", 0);

        Follow.follow = true;
        // With the player at x -12, beyond the Stopper at -8, and Speed 10, the pocong reaches the
        // stopper within 1 s. It is then expected to go inactive, leaving exactly one HeavyDust
        // clone.
        Player.transform.position = new Vector3(-12, 0.21f, 0);
        Follow.Speed = 10;
        Engine.Run(1);
        Assert.False(Pocong.activeSelf);
        Assert.Equal(1, Clones("HeavyDust"));
    }

    [Fact]
    public void J37TheYureiChasesKillsAndLeavesItsCorpseToTheCamera()
    {
        // The yurei stands before the player in the scene, so it hears of their touch first.
        new GameObject("Pathfinder").AddComponent<AstarPath>();
        // The ghost child carries the behaviour and a 1.8-radius trigger. The Yurei parent is what
        // a kill is expected to destroy.
        GameObject Yurei = Scenes.Child(null, "Yurei", new Vector3(2, 0.5f, 0));
        GameObject Ghost = Scenes.Child(Yurei, "YureiGhost", Vector3.zero);
        Ghost.AddComponent<SpriteRenderer>();
        Scenes.Child(Ghost, "Shadow", Vector3.zero).AddComponent<SpriteRenderer>();
        Ghost.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        CircleCollider2D Reach = Ghost.AddComponent<CircleCollider2D>();
        Reach.radius = 1.8f;
        Reach.isTrigger = true;
        YureiBehaviour Behaviour = Ghost.AddComponent<YureiBehaviour>();
        Behaviour.SmokeParticles = new GameObject("Smoke");
        Behaviour.YureiDead = new GameObject("YureiDead");
        Bare(0);
        Engine.Run(0.1f);
        // The pathfinder stays disabled until a chase begins, and the ghost keeps its Untagged
        // tag.
        Assert.False(AstarPath.active.enabled);
        Assert.Equal("Untagged", Ghost.tag);

        // A 0.1 s walk right brings the player within the 1.8 reach of the ghost at x 2. This
        // starts the chase and enables the pathfinder.
        Walk(1, 0.1f);
        Assert.True(Behaviour.Follow);
        Assert.True(AstarPath.active.enabled);
        // After 0.6 s of chase the ghost is expected to be tagged Dead, its collider to be solid,
        // and the pathfinder to have scanned at least once.
        Engine.Run(0.6f);
        Assert.Equal("Dead", Ghost.tag);
        Assert.False(Reach.isTrigger);
        Assert.True(AstarPath.active.scans > 0);

        // Putting the ghost 0.3 to the right of the player causes the kill. The player's Sprites
        // are hidden, a YureiDead clone becomes the camera's P1 target, and the player's Death
        // flag is set.
        Ghost.transform.position = Player.transform.position + new Vector3(0.3f, 0, 0);
        Engine.Run(0.1f);
        Assert.False(Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled);
        GameObject Corpse = GameObject.Find("YureiDead(Clone)");
        Assert.Same(Corpse, Camera.main.GetComponent<CameraBehaviour>().P1);
        // The comparison with null goes through UnityEngine.Object equality, which reports a
        // destroyed object as null.
        Assert.True(Yurei == null);
        Assert.True(Anim.GetBool("Death"));
    }

    [Fact]
    public void J37TheYureiParticlesAreDrawnInAndAButtonStartsTheChase()
    {
        Bare(0);
        new GameObject("Pathfinder").AddComponent<AstarPath>();
        // At x 8, far from the player, the ghost's collider cannot start the chase. The button
        // below is what must start it.
        GameObject Yurei = Scenes.Child(null, "Yurei", new Vector3(8, 0.5f, 0));
        GameObject Ghost = Scenes.Child(Yurei, "YureiGhost", Vector3.zero);
        Ghost.AddComponent<SpriteRenderer>();
        Scenes.Child(Ghost, "Shadow", Vector3.zero).AddComponent<SpriteRenderer>();
        Ghost.AddComponent<CircleCollider2D>().radius = 2;
        YureiBehaviour Chase = Ghost.AddComponent<YureiBehaviour>();
        // The button box lies just under the player, who is placed at (0, 0.5). With
        // YureiFollowPlayer set, touching it is expected to start the chase and enable the
        // pathfinder within 0.5 s.
        GameObject Button = Scenes.Box(null, "Button", new Vector3(0, 0.02f, 0), new Vector2(0.4f, 0.04f), "Untagged");
        Button.AddComponent<SpriteRenderer>();
        Scenes.Child(Button, "Pressed", Vector3.zero);
        Button.AddComponent<AudioSource>().playOnAwake = false;
        Button.AddComponent<ButtonChildStage8Behaviour>().YureiFollowPlayer = true;
        Player.transform.position = new Vector3(0, 0.5f, 0);
        Engine.Run(0.5f);
        Assert.True(Chase.Follow);
        Assert.True(AstarPath.active.enabled);

        // The emitter starts at (20, 5) with start speed 0, so its particles only come near the
        // player if the pull moves them.
        GameObject Particles = Scenes.Child(null, "YureiParticles", new Vector3(20, 5, 0));
        ParticleSystem Emitter = Particles.AddComponent<ParticleSystem>();
        ParticleSystem.MainModule Main = Emitter.main;
        Main.startSpeed = 0;
        YureiParticlesBehaviour Pull = Ghost.AddComponent<YureiParticlesBehaviour>();
        // The particle object serves both as PS and as SmokeParticles. GetParticles on PS below
        // therefore reads the same emitter.
        Pull.PS = Particles;
        Pull.Target = Player.transform;
        Pull.followSpeed = 5;
        Pull.timer = 0.5f;
        Pull.SmokeParticles = Particles;
        Engine.Run(0.1f);
        // IntantiateParticles is called directly, with the spelling the behaviour uses. After
        // about 2.3 s the first particle is expected to lie within 0.5 of the player.
        Pull.IntantiateParticles();
        Engine.Run(0.3f);
        Engine.Run(2);
        var After = new ParticleSystem.Particle[100];
        int Count = Pull.PS.GetComponent<ParticleSystem>().GetParticles(After);
        Assert.True(Count > 0);
        Assert.True(Vector3.Distance(After[0].position, Player.transform.position) < 0.5f);

        // For the last part the player is moved to x -3. The ghost then gets a Dead child, a
        // Picture-tagged trigger at its own position, a kinematic body and an Animator, and
        // Pull.Anim is pointed at that Animator by hand.
        Player.transform.position = new Vector3(-3, 0.21f, 0);
        Engine.Run(0.1f);
        Scenes.Child(Ghost, "Dead", Vector3.zero);
        Trigger("Picture", Ghost.transform.position, Vector2.one, "Picture");
        Ghost.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Ghost.AddComponent<Animator>();
        Pull.Anim = Ghost.GetComponent<Animator>();
        Engine.Run(0.1f);
        // Within 0.1 s the WhiteYurei flag is expected, the pathfinder is turned off and the
        // emitter has stopped.
        Assert.True(Pull.Anim.GetBool("WhiteYurei"));
        Assert.False(AstarPath.active.enabled);
        Assert.False(Emitter.isPlaying);
    }

    [Fact]
    public void J38TheCeilingGhostFollowsAndItsHairKillsThePlayer()
    {
        Bare(0);
        GameObject Ghost = Scenes.Child(null, "CeilingGhost", new Vector3(4, 2, 0));
        // The sound starts muted. After 1 s of walking its volume is expected to be above 0.2.
        Ghost.AddComponent<AudioSource>().volume = 0;
        CeilingghostBehaviour Ceiling = Ghost.AddComponent<CeilingghostBehaviour>();
        Ceiling.SkelAnim = Ghost.AddComponent<SkeletonAnimation>();
        Ceiling.Player = Player.gameObject;
        Ceiling.Speed = 2;
        Ceiling.Distance = 0.1f;
        GameObject Hair = Scenes.Child(Ghost, "ParticleHair", new Vector3(-0.2f, 0, 0));
        // A 90° turn about x points the emitter's local forward, +z, straight down. With start
        // speed 3 the hair therefore falls from the ghost toward the ground.
        Hair.transform.rotation = Quaternion.Euler(90, 0, 0);
        ParticleSystem Falling = Hair.AddComponent<ParticleSystem>();
        ParticleSystem.MainModule Main = Falling.main;
        Main.startSpeed = 3;
        Ceiling.ParticleHair = Hair;
        ParticleCollisionScript Strands = Hair.AddComponent<ParticleCollisionScript>();
        Strands.timesUp = 10;
        Strands.followSpeed = 1;
        Strands.DeadByHairSprites = new GameObject("DeadByHair");
        Strands.DeadByHairSprites.AddComponent<SpriteRenderer>();
        Engine.Run(1);
        Assert.Equal("Walk", Ceiling.SkelAnim.AnimationName);
        Assert.True(Ghost.GetComponent<AudioSource>().volume > 0.2f);
        Engine.Run(1.5f);
        // After 2.5 s at Speed 2 the ghost should stop with x between 0.2 and 0.3. It then idles
        // in Idle2 with move cleared.
        Assert.InRange(Ghost.transform.position.x, 0.2f, 0.3f);
        Assert.Equal("Idle2", Ceiling.SkelAnim.AnimationName);
        Assert.False(Ceiling.move);
        Engine.Run(1);
        // One second later the hair has hit. The player is dead, the scene is loaded again, and
        // the DeadByHair sprites are shown at the player's x to three decimals.
        Assert.True(Strands.FirstHit);
        Assert.True(Player.SceneLoaded);
        Assert.False(Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled);
        Assert.True(Strands.DeadByHairSprites.activeSelf);
        Assert.Equal(Player.transform.position.x, Strands.DeadByHairSprites.transform.position.x, 3);
    }

    CountingHideAndSeekGhostBehaviour Seeker(float X, float Width)
    {
        // The ghost sits at (X, 0.5) inside a trigger area that is Width wide.
        GameObject Ghost = Trigger("HideAndSeek", new Vector3(X, 0.5f, 0), new Vector2(Width, 1), "Untagged");
        Ghost.AddComponent<Animator>();
        Scenes.Child(Ghost, "Sprites", Vector3.zero).AddComponent<SpriteRenderer>();
        CountingHideAndSeekGhostBehaviour Ghostly = Ghost.AddComponent<CountingHideAndSeekGhostBehaviour>();
        Ghostly.CanvasPanel = Scenes.Child(Ghost, "CanvasPanel", new Vector3(0, 1, 0));
        // The chat panel holds children named Text and Text (1), and the counting panel holds
        // Text. The tests and Shown find these by name, so the names must stay.
        Ghostly.PanelChat = Scenes.Child(Ghostly.CanvasPanel, "PanelChat", Vector3.zero);
        Ghostly.PanelChat.AddComponent<Image>();
        Scenes.Child(Ghostly.PanelChat, "Text", Vector3.zero).AddComponent<Text>();
        GameObject Second = Scenes.Child(Ghostly.PanelChat, "Text (1)", Vector3.zero);
        Second.AddComponent<Text>();
        Scenes.Child(Second, "Image", Vector3.zero).AddComponent<Image>();
        Ghostly.PanelCounting = Scenes.Child(Ghostly.CanvasPanel, "PanelCounting", Vector3.zero);
        Scenes.Child(Ghostly.PanelCounting, "Text", Vector3.zero).AddComponent<Text>();
        Ghostly.DustParticles = new GameObject("GhostDust");
        Ghostly.Smoke = new GameObject("Smoke");
        // Smoke has a Puff child with a particle system and renderer. J39 expects a Smoke clone to
        // be parented to the caught player.
        GameObject Puff = Scenes.Child(Ghostly.Smoke, "Puff", Vector3.zero);
        Puff.AddComponent<ParticleSystem>();
        Puff.AddComponent<ParticleSystemRenderer>();
        Ghostly.Smoke1 = new GameObject("Smoke1");
        Ghostly.SpeedBaloonDialouge = 5;
        Ghostly.StartPlayingFirst = true;
        // The fade target is fully transparent. The slipped-past case expects the sprite alpha to
        // reach 0.01 or less within 4 s.
        Ghostly.TransparentColor = Color.clear;
        return Ghostly;
    }

    static string Shown(CountingHideAndSeekGhostBehaviour Ghost)
    {
        // This returns the countdown digit as shown, read through Transform.Find by child name.
        return Ghost.PanelCounting.transform.Find("Text").GetComponent<Text>().text;
    }

    [Fact]
    public void J39TheGhostCountsDownAndCatchesAPlayerWhoMovesOnZero()
    {
        Bare(0);
        CountingHideAndSeekGhostBehaviour Ghost = Seeker(3.5f, 6);
        Engine.Run(0.1f);
        // Entering the 6-wide area around x 3.5 is expected to stop the player and open the chat.
        // Pressing Interact starts the game and lets the player move again.
        Walk(1, 0.2f);
        Assert.False(Player.PlayerMoving);
        Assert.True(Ghost.PanelChat.activeSelf);
        Press("Interact");
        Assert.True(Ghost.StartPlaying);
        Assert.True(Player.PlayerMoving);
        string Counted = "";
        // The loop runs for at most 600 frames, 10 s at 60 fps, until the display reads 0. It
        // appends a value only when that value differs from the last one kept, so a display of
        // 3,3,2,2,2,1,0 over successive frames gives 3210. An empty display is never appended,
        // because every string ends with "".
        for (int Frame = 0; Frame < 600 && Shown(Ghost) != "0"; Frame++)
        {
            Engine.Frame(1 / 60f);
            if (!Counted.EndsWith(Shown(Ghost)))
            {
                Counted += Shown(Ghost);
            }
        }
        Assert.Equal("3210", Counted);
        // Moving once the count has reached zero is expected to end the game with Got You !!!! and
        // the DeadHideAndSeek flag. Five seconds later the ghost should be destroyed, which Unity
        // equality reports as null.
        Walk(1, 0.1f);
        Assert.False(Ghost.StartPlaying);
        Assert.Equal("Got You !!!!", Ghost.PanelChat.transform.Find("Text").GetComponent<Text>().text);
        Assert.True(Anim.GetBool("DeadHideAndSeek"));
        Assert.Same(Player.transform, GameObject.Find("Smoke(Clone)").transform.parent);
        Engine.Run(5);
        Assert.True(Ghost == null);
    }

    [Fact]
    public void TheCountSpeedsUpNearTheGhostAndSlippingPastMakesItFade()
    {
        Bare(0);
        CountingHideAndSeekGhostBehaviour Ghost = Seeker(3.5f, 6);
        Engine.Run(0.1f);
        Walk(1, 0.1f);
        Press("Interact");
        Engine.Run(0.6f);
        Assert.InRange(Ghost.Timer, 0.4f, 1);
        // The player is put at x 3.3, 0.2 from the ghost. The loop waits at most 2 s for Timer to
        // reach 0.3, then Timer is reset to 0 so that one frame's gain can be measured.
        Player.transform.position = new Vector3(3.3f, 0.21f, 0);
        for (int Frame = 0; Frame < 120 && Ghost.Timer < 0.3f; Frame++)
        {
            Engine.Frame(1 / 60f);
        }
        Ghost.Timer = 0;
        Engine.Frame(1 / 60f);
        // A 1/60 s frame, about 0.017 s, must add between 0.1 and 0.25 to Timer. Near the ghost
        // the count therefore runs at least six times faster than real time.
        Assert.InRange(Ghost.Timer, 0.1f, 0.25f);

        Fresh();
        Bare(0);
        // This ghost's area is only 1.6 wide around x 0.6. After Interact, a 0.5 s walk takes the
        // player out past it, which is expected to give Nooo.... !!!! and end the game.
        CountingHideAndSeekGhostBehaviour Passed = Seeker(0.6f, 1.6f);
        Engine.Run(0.1f);
        Walk(1, 0.05f);
        Press("Interact");
        Engine.Run(0.1f);
        Walk(1, 0.5f);
        Assert.False(Passed.StartPlaying);
        Assert.Equal("Nooo.... !!!!", Passed.PanelChat.transform.Find("Text").GetComponent<Text>().text);
        Engine.Run(4);
        Assert.True(Passed.transform.Find("Sprites").GetComponent<SpriteRenderer>().color.a <= 0.01f);
        Assert.False(Passed.CanvasPanel.activeSelf);
        Assert.True(Player.PlayerMoving);
    }

    BigClownBehaviour Clown()
    {
        GameObject ClownObject = Trigger("BigClown", new Vector3(3, 0.5f, 0), Vector2.one, "Untagged");
        ClownObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        SkeletonAnimation Upper = Scenes.Child(ClownObject, "UpperBody", Vector3.zero).AddComponent<SkeletonAnimation>();
        // The SkeletonDataAsset gives the Kena hit animation a duration of 4 in its Durations
        // table.
        Upper.skeletonDataAsset = new SkeletonDataAsset();
        Upper.skeletonDataAsset.data.Durations["Kena hit"] = 4;
        Upper.AnimationName = "Atas2";
        Scenes.Child(ClownObject, "Body", Vector3.zero);
        BigClownBehaviour Boss = ClownObject.AddComponent<BigClownBehaviour>();
        Boss.LeftHand = Scenes.Child(ClownObject, "LeftHand", Vector3.zero).AddComponent<SkeletonAnimation>();
        Boss.RightHand = Scenes.Child(ClownObject, "RightHand", Vector3.zero).AddComponent<SkeletonAnimation>();
        Boss.ClownDoll = new GameObject("ClownDoll");
        // There are six dust objects. J40 expects index 5 active after landing and index 2 active
        // after the kill.
        Boss.DustParticles = Enumerable.Range(0, 6).Select(i => new GameObject("ClownDust" + i)).ToArray();
        Boss.Audio1 = Scenes.Sound(ClownObject);
        // Audio1 is on the clown itself and Audio2 is on its Body child.
        Boss.Audio2 = Scenes.Sound(ClownObject.transform.Find("Body").gameObject);
        return Boss;
    }

    [Fact]
    public void J40TheClownDropsInAndKillsOnTouch()
    {
        Bare(0);
        BigClownBehaviour Boss = Clown();
        Engine.Run(0.1f);
        // At 0.1 s the clown is expected at y 1.5, one above where it was built. After 4.5 s more
        // it has landed at y 0.5, with dust 5 shown, Audio1 playing and the left hand slowed to
        // timeScale 0.25.
        Assert.Equal(1.5f, Boss.transform.position.y, 3);
        Engine.Run(4.5f);
        Assert.Equal(0.5f, Boss.transform.position.y, 3);
        Assert.True(Boss.DustParticles[5].activeSelf);
        Assert.True(Boss.Audio1.isPlaying);
        Assert.Equal(0.25f, Boss.LeftHand.timeScale);

        // A 0.6 s walk toward the clown at x 3 is expected to trigger its Injek kaki stomp. Within
        // 0.3 s the player is dead and the scene is loaded again.
        Walk(1, 0.6f);
        Assert.Equal("Injek kaki", Boss.UpperBody.AnimationName);
        Engine.Run(0.3f);
        Assert.True(Anim.GetBool("Death"));
        Assert.True(Player.SceneLoaded);
        Assert.True(Boss.DustParticles[2].activeSelf);
    }

    [Fact]
    public void TwoTomatoesDefeatTheClownAndItKillsAfterItsTime()
    {
        Bare(0);
        BigClownBehaviour Boss = Clown();
        // This Dead-tagged box far to the upper left is expected to go inactive once the clown is
        // defeated.
        GameObject Ghost = Scenes.Box(null, "Ghost", new Vector3(-8, 3, 0), Vector2.one, "Dead");
        Engine.Run(5);
        Vector3 Scale = Boss.transform.localScale;
        for (int Hit = 1; Hit <= 2; Hit++)
        {
            // Each tomato is a Tomatoes-tagged trigger with a kinematic body, placed on the clown.
            // After 0.1 s it is removed, so that each tomato counts as exactly one hit.
            GameObject Tomato = Trigger("Tomato", Boss.transform.position, new Vector2(0.1f, 0.1f), "Tomatoes");
            Tomato.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Engine.Run(0.1f);
            Object.Destroy(Tomato);
            Assert.Equal(Hit, Boss.Hit);
            Assert.Equal("Kena hit", Boss.UpperBody.AnimationName);
            Assert.False(Boss.Dead);
            // After 0.2 s more the upper body is back in Atas2. Dead becomes true only with the
            // second hit.
            Engine.Run(0.2f);
            Assert.Equal("Atas2", Boss.UpperBody.AnimationName);
            Assert.Equal(Hit == 2, Boss.Dead);
        }
        // After the second hit the upper body's timeScale is expected to be 0.
        Assert.Equal(0, Boss.UpperBody.timeScale);
        Engine.Run(5);
        // One defeat sequence runs to its end, and the End handlers are not added again.
        Assert.Equal(0, Boss.CounterLight);
        Assert.Equal(2, EndHandlers(Boss.UpperBody));
        Assert.False(Boss.transform.Find("Body").gameObject.activeSelf);
        Assert.True(Boss.ClownDoll.activeSelf);
        Assert.False(Boss.GetComponent<BoxCollider2D>().enabled);
        Assert.False(Ghost.activeSelf);
        // After defeat the Body is hidden, the doll shown, the box collider off, the scale
        // unchanged and the player alive.
        Assert.Equal(Scale, Boss.transform.localScale);
        Assert.False(Player.SceneLoaded);

        Fresh();
        Bare(0);
        Clown();
        // A clown that is never hit is expected to kill the player by 134.5 s.
        Engine.Run(134.5f);
        Assert.True(Player.SceneLoaded);
    }

    [Fact]
    public void J41TheQueueCallsAndARightPressInTheWindowMovesThePlayerOn()
    {
        Bare(0);
        CroudsGrupBehaviour Line = Queued();
        // Frames run until TempCallingPerMinute drops below -0.1, for at most 600 frames (10 s at
        // 60 fps). At that point the front person's call sign is expected to be Calling.
        for (int Frame = 0; Frame < 600 && !(Line.TempCallingPerMinute < -0.1f); Frame++)
        {
            Engine.Frame(1 / 60f);
        }
        Assert.True(Line.Crowds[0].transform.GetChild(0).GetComponent<NextCanvasBehaviour>().Calling);
        Transform Behind = Line.Crowds[Line.Crowds.Length - 1].transform;
        // These are the stored x positions of the last two places, the player's and the one
        // behind. The person behind must be to the player's left.
        float PlayerX = Line.TempPositionX[Line.Crowds.Length - 2], BehindX = Line.TempPositionX[Line.Crowds.Length - 1];
        Assert.True(BehindX < PlayerX);
        // Right is held for exactly one frame and then released. In the call window this is
        // expected to start CrowdWalk, reset TempCallingPerMinute into 2.9 to 6, and leave
        // DeadAlreadyCalled clear.
        Input.SetAxis("Horizontal", 1);
        Engine.Frame(1 / 60f);
        Input.SetAxis("Horizontal", 0);
        Assert.True(Anim.GetBool("CrowdWalk"));
        Assert.InRange(Line.TempCallingPerMinute, 2.9f, 6);
        Assert.False(Line.DeadAlreadyCalled);
        Engine.Run(1);
        // After 1 s the player and the person behind have each moved one 0.2 place to the right,
        // to three decimals. Three more seconds pass without a death.
        Assert.Equal(PlayerX + 0.2f, Player.transform.localPosition.x, 3);
        Assert.Equal(BehindX + 0.2f, Behind.localPosition.x, 3);
        Engine.Run(3);
        Assert.False(Player.SceneLoaded);
    }

    // The queue with the player standing in it, as the film leaves it, and called.
    CroudsGrupBehaviour Queued()
    {
        // The queue is placed at (0, 0.21). The player is parented to it and stopped before
        // FirstCall.
        CroudsGrupBehaviour Line = Queue(new Vector3(0, 0.21f, 0));
        Engine.Run(0.1f);
        Player.transform.parent = Line.transform;
        Player.PlayerMoving = false;
        Line.FirstCall();
        Engine.Run(5.1f);
        Assert.True(Line.StartCallingTheChild);
        // After 5.1 s the queue should be calling, with the player as the second-to-last entry of
        // Crowds.
        Assert.Same(Player.gameObject, Line.Crowds[Line.Crowds.Length - 2]);
        return Line;
    }

    [Theory]
    [InlineData("Early")]
    [InlineData("Left")]
    [InlineData("Late")]
    public void AnEarlyLeftOrLatePressKillsThePlayer(string Press)
    {
        Bare(0);
        CroudsGrupBehaviour Line = Queued();
        if (Press == "Late")
        {
            // A late press means waiting TempCallingPerMinute plus 0.6 seconds with no input. For
            // example, a value of 3 waits 3.6 s.
            Engine.Run(Line.TempCallingPerMinute + 0.6f);
        }
        else
        {
            // Early presses right before any call, and Left presses left. Each is held for one
            // frame.
            Input.SetAxis("Horizontal", Press == "Early" ? 1 : -1);
            Engine.Frame(1 / 60f);
            Input.SetAxis("Horizontal", 0);
        }
        Assert.True(Line.DeadAlreadyCalled);
        // Early is expected to bump into the front, and Left and Late into the back. Either way,
        // 3.5 s later the player is dead with one Blood clone, and 3 s after that both crash flags
        // are clear.
        Assert.True(Anim.GetBool(Press == "Early" ? "CrowdBumpFront" : "CrowdBumpBack"));
        Engine.Run(3.5f);
        Assert.True(Player.SceneLoaded);
        Assert.False(Player.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, Clones("Blood"));
        Engine.Run(3);
        Assert.False(Line.AnimationCrashFront || Line.AnimationCrashBack);
    }

    [Fact]
    public void J42WoodThornsKillWithBlood()
    {
        Bare(0);
        GameObject Thorn = Scenes.Box(null, "Thorn", new Vector3(0.5f, 0.2f, 0), new Vector2(0.2f, 0.4f), "Untagged");
        DeadByWoodThorn Thorns = Thorn.AddComponent<DeadByWoodThorn>();
        Thorns.Blood = new GameObject("ThornBlood");
        // The Player field is not the player at all, but an Impaled object at (0.5, 0.3). It is
        // expected to stay hidden until the touch, then to show at y 0 next to one ThornBlood
        // clone.
        Thorns.Player = Scenes.Child(null, "Impaled", new Vector3(0.5f, 0.3f, 0));
        Engine.Run(0.1f);
        Assert.False(Thorns.Player.activeSelf);
        Walk(1, 0.2f);
        Assert.True(Thorns.Player.activeSelf);
        Assert.Equal(0, Thorns.Player.transform.position.y);
        Assert.Equal(1, Clones("ThornBlood"));
        Assert.True(Player.SceneLoaded);
        Assert.False(Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void J42TheBigHeadAppearsIdlesAndDisappears()
    {
        Bare(0);
        GameObject Head = new GameObject("BigHead");
        Head.AddComponent<SkeletonAnimation>();
        // TiltingGhost is set on no field here. The test still expects it to be inactive once the
        // big head has shown up.
        GameObject Tilting = new GameObject("TiltingGhost");
        BigHeadShowUp Show = Trigger("ShowUp", new Vector3(0.4f, 0.5f, 0), new Vector2(0.2f, 1), "Untagged").AddComponent<BigHeadShowUp>();
        Show.BigHead = Head;
        Engine.Run(0.1f);
        Assert.False(Head.activeSelf);
        Walk(1, 0.1f);
        Assert.True(Head.activeSelf);
        Assert.False(Tilting.activeSelf);
        Assert.Equal("Appear", Show.SkelAnim.AnimationName);
        // The head is expected to stay in Appear for 2.1 s, then Idle, and after 3 s more go to
        // Dissapear (spelled as the animation name) without looping.
        Engine.Run(2.1f);
        Assert.Equal("Idle", Show.SkelAnim.AnimationName);
        Engine.Run(3);
        Assert.Equal("Dissapear", Show.SkelAnim.AnimationName);
        Assert.False(Show.SkelAnim.loop);
    }

    [Fact]
    public void J42TheBucketLiftsThePlayer()
    {
        Bare(0);
        GameObject Well = Trigger("Well", new Vector3(0.4f, 0.5f, 0), new Vector2(0.2f, 1), "Untagged");
        EmberStageDemoBehaviour Bucket = Well.AddComponent<EmberStageDemoBehaviour>();
        Bucket.Embers = Scenes.Child(Well, "Embers", Vector3.zero);
        SkeletonAnimation Back = Scenes.Child(Bucket.Embers, "EmberBlakang", Vector3.zero).AddComponent<SkeletonAnimation>();
        Scenes.Child(Bucket.Embers, "EmberDepan", Vector3.zero).AddComponent<SkeletonAnimation>();
        GameObject Ripple = Scenes.Child(Bucket.Embers, "RippleIdle", Vector3.zero);
        Ripple.AddComponent<SkeletonAnimation>();
        Ripple.AddComponent<MeshRenderer>();
        Bucket.Splash = new GameObject("Splash");
        Bucket.Splash.AddComponent<SkeletonAnimation>();
        GameObject Hair = new GameObject("Hair");
        Hair.AddComponent<Animator>();
        Bucket.SpineRambut = Scenes.Child(Hair, "SpineRambut", Vector3.zero);
        Bucket.SpriteWaterSplash = new GameObject("WaterSplash");
        Bucket.WaterCollider = new GameObject("WaterCollider");
        Bucket.Speed = 2;
        Engine.Run(0.1f);
        Walk(1, 0.1f);
        Assert.True(Bucket.EmbersMove);
        // Touching the well should parent the player to Embers, start the rise and show the
        // splash. The water collider is switched off and the back bucket plays Naik (ember)
        // belakang.
        Assert.Same(Bucket.Embers.transform, Player.transform.parent);
        Assert.True(Bucket.Splash.activeSelf);
        Assert.False(Bucket.WaterCollider.activeSelf);
        Assert.Equal("Naik (ember) belakang", Back.AnimationName);
        // After 1 s the player is held still, the back bucket is idling, and exactly one End
        // handler is on it.
        Engine.Run(1);
        Assert.False(Player.PlayerMoving);
        Assert.Equal("Idle ember belakang", Back.AnimationName);
        Assert.Equal(1, EndHandlers(Back));
        // After 2.5 s more the bucket is expected at local x 6.1 exactly. It has carried the
        // player past x 6, the player can move again, and the water splash is shown.
        Engine.Run(2.5f);
        Assert.Equal(6.1f, Bucket.Embers.transform.localPosition.x);
        Assert.True(Player.transform.position.x > 6);
        Assert.True(Player.PlayerMoving);
        Assert.True(Bucket.SpriteWaterSplash.activeSelf);
    }

    [Fact]
    public void J43SparksWaterfallsMiceAndFlowersFollowTheirRules()
    {
        Bare(0);
        GameObject Electrics = new GameObject("Electrics");
        for (int i = 0; i < 3; i++)
        {
            // The three sparks are placed at x 0, 1 and 2, each with its own AudioSource.
            GameObject Spark = Scenes.Child(Electrics, "Spark" + i, new Vector3(i, 1, -1));
            Spark.AddComponent<AudioSource>();
            Spark.AddComponent<ElectricChildBehaviour>();
        }
        Electrics.AddComponent<ElectricsBehaviour>();
        Engine.Run(0.1f);
        // All sparks start off. After 1 s exactly one is lit, because Single throws if none or
        // more than one are active.
        Assert.All(Enumerable.Range(0, 3), i => Assert.False(Electrics.transform.GetChild(i).gameObject.activeSelf));
        Engine.Run(1);
        GameObject Lit = Enumerable.Range(0, 3).Select(i => Electrics.transform.GetChild(i).gameObject).Single(Spark => Spark.activeSelf);
        float Distance = Vector3.Distance(Camera.main.transform.position, Lit.transform.position);
        // The expected volume is 1 over the distance to the camera, or 0 beyond 3. For example, a
        // distance of 2 gives 0.5.
        Assert.Equal(Distance <= 3 ? 1 / Distance : 0, Lit.GetComponent<AudioSource>().volume, 3);
        int Lights = 0;
        // 186 frames are 3.1 s at 60 fps. Each frame counts the sparks that went from off to on,
        // and 2 to 6 such lightings are expected.
        for (int Frame = 0; Frame < 186; Frame++)
        {
            bool[] Before = Enumerable.Range(0, 3).Select(i => Electrics.transform.GetChild(i).gameObject.activeSelf).ToArray();
            Engine.Frame(1 / 60f);
            Lights += Enumerable.Range(0, 3).Count(i => !Before[i] && Electrics.transform.GetChild(i).gameObject.activeSelf);
        }
        Assert.InRange(Lights, 2, 6);

        // The waterfall is 4 to the camera's right, where volume 0.5 is expected. Moved 1 to the
        // right, it is expected to reach 1.
        GameObject Waterfall = Scenes.Child(null, "Waterfall", Camera.main.transform.position + new Vector3(4, 0, 0));
        Waterfall.AddComponent<AudioSource>();
        Waterfall.AddComponent<WaterfallSoundBehaviour>();
        Engine.Frame(1 / 60f);
        Assert.Equal(0.5f, Waterfall.GetComponent<AudioSource>().volume, 3);
        Waterfall.transform.position = Camera.main.transform.position + new Vector3(1, 0, 0);
        Engine.Frame(1 / 60f);
        Assert.Equal(1, Waterfall.GetComponent<AudioSource>().volume);

        GameObject Mouse = new GameObject("Mouse");
        Mouse.AddComponent<SkeletonAnimation>();
        Mouse.AddComponent<Animator>();
        MouseSpineBehaviour Runner = Mouse.AddComponent<MouseSpineBehaviour>();
        Runner.idleHole2 = true;
        Engine.Frame(1 / 60f);
        Assert.Equal("Idle", Runner.SkelAnim.AnimationName);
        Assert.True(Mouse.GetComponent<Animator>().GetBool("IdleHole2"));
        // With idleHole2 set, the mouse idles with IdleHole2 on. Run switches it to Jalan.
        Runner.Run();
        Assert.Equal("Jalan", Runner.SkelAnim.AnimationName);

        // The flower is expected to play Bunga biru kiri1 when 0.25 left of the player and kanan1
        // when 0.25 right. At 3 away it plays Bunga biru1.
        GameObject Flower = Trigger("Flower", Player.transform.position + new Vector3(-0.25f, 0, 0), new Vector2(0.4f, 1), "Untagged");
        SkeletonAnimation Bloom = Flower.AddComponent<SkeletonAnimation>();
        FlowerFoliageScript Foliage = Flower.AddComponent<FlowerFoliageScript>();
        Foliage.BungaBiru = true;
        Foliage.SpeedAnimation = 2;
        Engine.Run(0.1f);
        Assert.Equal("Bunga biru kiri1", Bloom.AnimationName);
        Flower.transform.position = Player.transform.position + new Vector3(0.25f, 0, 0);
        Engine.Run(0.1f);
        Assert.Equal("Bunga biru kanan1", Bloom.AnimationName);
        Flower.transform.position = Player.transform.position + new Vector3(3, 0, 0);
        Engine.Run(0.1f);
        Assert.Equal("Bunga biru1", Bloom.AnimationName);
    }
}
