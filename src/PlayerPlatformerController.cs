/*
 * Runs a 2D side-scrolling player each frame: it reads input, steers the animator and sets the
 * inherited velocity and targetVelocity for walking, jumping, stairs, ledges, ropes, crates,
 * hiding, crawling, breath holding and eye closing. ComputeVelocity is the hub. The trigger and
 * collision callbacks feed it shared flags such as CollideWithStair, CollideWithMoveAbleObject,
 * HangingGameObject, PivotPoint and Chains, and coroutines finish the timed steps. PlayerPrefs
 * keep the checkpoint spawn and the "CollideWithStair" flag across scene reloads. The death routes
 * end by setting Death, which ComputeVelocity turns into one delayed reload through the
 * GameManager. Awake caches child objects by name and saves authored offsets, so it must run
 * before anything else reads them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
/// <summary>
/// This is the player controller run by PhysicObject through ComputeVelocity. The animator's
/// current layer-0 state is the main state machine: most branches test IsName on it rather than on
/// fields. The PlayerPrefs key "CollideWithStair" mirrors whether the player is held by a stair,
/// ledge, rope or death animation. It is read back by the stair hop in OnTriggerStay2D.
/// </summary>
public class PlayerPlatformerController : PhysicObject
{
    /// <summary>
    /// Skips the fall-distance death, breath exhaustion and the deaths from colliders tagged
    /// "Dead". Falling below y = -10 and the public death methods still kill when it is set.
    /// </summary>
    public bool GodMode;
    /// <summary>
    /// Filled on a "Dead" collision with every object tagged "StairsRight", so that each stair's
    /// box collider can be switched off while the death plays.
    /// </summary>
    public GameObject[] Stair_Collider;

    /// <summary>
    /// Serves both as the multiplier for move and as the divisor for the animator speed parameters.
    /// With the default 7, a full stick after the 1/1.5 scaling gives about 4.67 units per second.
    /// </summary>
    public float maxSpeed = 7;
    /// <summary>
    /// Only ever used divided: by 1.75 for a normal jump, by 10 for a ledge drop, by 30 for the
    /// stair hop and by 7 for the downward push in DeathByBall. With the default 7 these give 4,
    /// 0.7, about 0.23 and 1.
    /// </summary>
    public float jumpTakeOffSpeed = 7;

    /// <summary>
    /// Gates the whole player-controlled block of ComputeVelocity. Deaths, "PlayerStopMoving"
    /// collisions, the GameManager trigger and the crawl intro clear it. Within this class only
    /// Awake and crawlUpanim set it back to true.
    /// </summary>
    public bool PlayerMoving;

    SpriteRenderer spriteRenderer;
    Animator animator;
    /// <summary>
    /// Scratch copy of the ledge point's position, refreshed each frame while a hanging state pins
    /// the player to it.
    /// </summary>
    public Vector3 HangingVector3;
    /// <summary>
    /// True while the player is attached to a stair. While set, the normal movement branches do not
    /// write targetVelocity, the rope jump is refused and several grounding resets are skipped.
    /// Every change here is paired with a write to the PlayerPrefs key of the same name.
    /// </summary>
    public bool CollideWithStair;
    /// <summary>
    /// Starts as the scene position, is replaced by the saved checkpoint when PlayerPrefs holds
    /// one, and is updated when a "Checkpoint" trigger is entered.
    /// </summary>
    Vector3 SpawnPos;
    public GameObject ColliderHangingRight;
    public GameObject ColliderHangingLeft;
    /// <summary>
    /// True while the player grips a crate. It keeps the normal movement branches from writing
    /// targetVelocity. The flag is cleared on a jump, when Interact is released, when the crate
    /// trigger is left, or when idle, walk or run plays again.
    /// </summary>
    public bool CollideWithMoveAbleObject;

    RigidbodyConstraints2D OriginalConstraints;
    /// <summary>
    /// The ledge point being held. The hanging methods set it, ComputeVelocity pins the player
    /// beside it and disables it on a drop, and the point is re-enabled and cleared once IdleAnim
    /// plays.
    /// </summary>
    public GameObject HangingGameObject;
    public bool HangingButtonOnce;

    /// <summary>
    /// When true, the animator's velocityX parameter is left alone instead of following the
    /// player's own horizontal speed.
    /// </summary>
    public bool OnBoat;

    /// <summary>
    /// The rope link the hinge joint connects to. A non-null value means the player is on a rope,
    /// and that choice selects the rope branch of ComputeVelocity. Nulling it is part of each rope
    /// release.
    /// </summary>
    public GameObject PivotPoint;
    /// <summary>
    /// Found when a rope is grabbed by walking the hierarchy to the object named "PivotPoint". The
    /// link list is then collected downward from it.
    /// </summary>
    public GameObject ParentPoint;
    /// <summary>
    /// The links of the grabbed rope, top first, in first-child order. The array is rebuilt on
    /// every grab and nulled on every release.
    /// </summary>
    public GameObject[] Chains;

    /// <summary>
    /// The gravityModifier seen in Awake. It is restored whenever the player is grounded and not on
    /// a rope.
    /// </summary>
    private float _gravityModNormal;
    /// <summary>
    /// Horizontal input after scaling, rebuilt from zero on each controlled frame before being
    /// multiplied into targetVelocity.
    /// </summary>
    private Vector2 move;

    /// <summary>
    /// The full-screen black image whose alpha fades in while the eyes are closed. Its alpha also
    /// limits jumping and switches the directional light on.
    /// </summary>
    public GameObject DontLookBackground;
    /// <summary>
    /// Held true while the DontLook button is down in a calm grounded state. ComputeVelocity then
    /// plays the eye-closing animations and fades the overlay in.
    /// </summary>
    public bool DontLook;
    /// <summary>
    /// The sprite's authored sorting order, restored when the eyes open again after being raised to
    /// 10 on the "Front" layer.
    /// </summary>
    public int OriginalOrderLayer;

    float rot_z;

    /// <summary>
    /// Must be true before a stair can be grabbed. Each stair release clears it and a coroutine
    /// restores it after 0.5 s, or after 0.75 s when the release comes from a jump. Landing
    /// restores it at once.
    /// </summary>
    public bool ClimbStairPermission;
    /// <summary>
    /// The point a downward stair entry moves to: the stair's UpStairPath position lowered by 0.1.
    /// </summary>
    public Vector3 DownStairPaths;
    public Vector3 MainCatchVector3Points;

    /// <summary>
    /// The breath budget in seconds. It is also the scale for how fast the depth-of-field aperture
    /// moves.
    /// </summary>
    public float TimeForHoldBreath;
    /// <summary>
    /// Seconds of breath left. It counts down while holding, refills on the ground, and is shown as
    /// a fraction of TimeForHoldBreath on BarBreath.
    /// </summary>
    float TempTimeForHoldBreath;
    /// <summary>
    /// Its depth-of-field aperture swings between 0.1 (blurred) and 25 (sharp) with the breath
    /// timer.
    /// </summary>
    public PostProcessingProfile ThePostProcessingProfile;

    /// <summary>
    /// A one-time request: once set, ComputeVelocity starts the delayed reload and clears it again.
    /// </summary>
    public bool Death;
    /// <summary>
    /// A one-time request to play the death clip, consumed on the next unpaused frame.
    /// </summary>
    public bool DeathSound;

    /// <summary>
    /// The y of the first Jumping frame, with 0 meaning "not sampled". A take-off at exactly y = 0
    /// looks unsampled, so the next Jumping frame records a later height instead.
    /// </summary>
    public float PositionYBeforeJump;
    public float PositionYAfterJump;

    /// <summary>
    /// A copy of the inherited grounded value, taken once per frame before the stair checks.
    /// </summary>
    public bool InfoGrounded;
    public Vector3 DownStairAlign;

    public GameObject JumpDust;
    public GameObject LandingDust;
    public GameObject RunDust1;
    public GameObject RunDust2;
    /// <summary>
    /// Authored local offsets of the four dust puffs. They are mirrored in x when the sprite faces
    /// left.
    /// </summary>
    Vector3 OriPosJumpDust;
    Vector3 OriPosLandingDust;
    Vector3 OriPosRunDust1;
    Vector3 OriPosRunDust2;
    /// <summary>
    /// Makes the water trigger start the drowning only once per life.
    /// </summary>
    public bool Drowned;

    /// <summary>
    /// The floating button prompt. Awake collapses it to zero size, and it grows back only while
    /// InfoPlayerToPress is set in a free-moving state.
    /// </summary>
    public GameObject CanvasInfoButtonToPress;
    public Vector3 OriginalPositionCanvasInfoButtonToPress;
    public Vector3 OriginalScaleCanvasInfoButtonToPress;
    public bool InfoPlayerToPress;

    public UnityEngine.UI.Image BarBreath;
    public GameObject CanvasUIHoldBreath;
    /// <summary>
    /// False after the breath ran out. Pressing the button then only flashes the bar, until
    /// refilling reaches 95%.
    /// </summary>
    public bool CanHoldBreath;
    public Color GreenClr;
    public Color RedClr;
    public Color OrangeClr;

    /// <summary>
    /// Ensures that only one reload is scheduled after Death is set.
    /// </summary>
    public bool SceneLoaded;

    /// <summary>
    /// When false, standing in a hide point while in InHide forces the TreeForceOut animation.
    /// </summary>
    public bool CanHide;
    /// <summary>
    /// While true, ComputeVelocity does nothing and LateUpdate skips the JumpVelocityX update.
    /// </summary>
    public bool Locked;

    /// <summary>
    /// Caches components and child objects by name, saves the authored offsets, and places the
    /// player either at the saved checkpoint or at the start of a scene intro. The children
    /// "Sprites", "Canvas" and "DontLookBackBackgroundCanvas/DontLookBlackBackground" must exist.
    /// </summary>
    void Awake()
    {
        PlayerMoving = true;
        // Input stays ignored for the first second, while OpenLocked runs.
        Locked = true; StartCoroutine(OpenLocked());
        spriteRenderer = transform.Find("Sprites").GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        CollideWithMoveAbleObject = false;
        // PlayerPrefs outlive the scene, so a 1 left behind by an earlier death or climb would
        // otherwise block the stair hop in OnTriggerStay2D.
        CollideWithStair = false; PlayerPrefs.SetInt("CollideWithStair", 0); Debug.Log("CollideWithStair0");
        Drowned = false;
        HangingButtonOnce = false;
        CanHide = true;

        InfoPlayerToPress = false;
        // The prompt's authored position and scale are kept before collapsing it to zero. The lerp
        // in ComputeVelocity grows it back to these values.
        CanvasInfoButtonToPress = transform.Find("Canvas").gameObject;
        OriginalPositionCanvasInfoButtonToPress = CanvasInfoButtonToPress.transform.localPosition;
        OriginalScaleCanvasInfoButtonToPress = CanvasInfoButtonToPress.transform.localScale;
        CanvasInfoButtonToPress.transform.localPosition = new Vector3(0, 0, 0);
        CanvasInfoButtonToPress.transform.localScale = new Vector3(0, 0, 0);

        // Saved before any flip, so the mirroring in the dust code always starts from the authored
        // side.
        OriPosJumpDust = JumpDust.transform.localPosition;
        OriPosLandingDust = LandingDust.transform.localPosition;
        OriPosRunDust1 = RunDust1.transform.localPosition;
        OriPosRunDust2 = RunDust2.transform.localPosition;

        // The authored constraints are saved so that grounding and Land triggers can
        // undo changes from slide effectors.
        OriginalConstraints = GetComponent<Rigidbody2D>().constraints;
        SpawnPos = gameObject.transform.position;
        _gravityModNormal = gravityModifier;
        ClimbStairPermission = false;
        DontLookBackground = transform.Find("DontLookBackBackgroundCanvas").transform.Find("DontLookBlackBackground").gameObject;
        // Read before any DontLook frame can raise the sprite to order 10.
        OriginalOrderLayer = transform.Find("Sprites").GetComponent<SpriteRenderer>().sortingOrder;
        DontLook = false;
        // The light stays off until the close-eyes overlay reaches full opacity.
        GameObject.Find("Directional light").GetComponent<Light>().enabled = false;
        // Sets the aperture to 25 unless the animator already reports WakeUp, in which case it is
        // set to 0.1.
        SetThePostProcessingTheDepthOfFieldAperture();
        // Every life starts with a full breath.
        TempTimeForHoldBreath = TimeForHoldBreath;

        // Build indexes 1 and 5 have intro animations that play only when no checkpoint is saved.
        // With a saved checkpoint, or in any other scene, the player is moved to it. The 0.05 lift
        // turns a saved y of 2.0 into 2.05.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            if (!PlayerPrefs.HasKey("SpawnPosX"))
            {
                animator.SetTrigger("WakeUp");
            }
            else
            {
                SpawnPos = new Vector3(PlayerPrefs.GetFloat("SpawnPosX"), PlayerPrefs.GetFloat("SpawnPosY")+ 0.05f, PlayerPrefs.GetFloat("SpawnPosZ"));
                gameObject.transform.position = SpawnPos;
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 5)
        {
            if (!PlayerPrefs.HasKey("SpawnPosX"))
            {
                // The crawl intro keeps PlayerMoving false until crawlUpanim ends, 3.5 + 1 = 4.5 s
                // later.
                animator.SetTrigger("Crawl");
                PlayerMoving = false;
                StartCoroutine(crawlUpanim());
            }
            else
            {
                SpawnPos = new Vector3(PlayerPrefs.GetFloat("SpawnPosX"), PlayerPrefs.GetFloat("SpawnPosY") + 0.05f, PlayerPrefs.GetFloat("SpawnPosZ"));
                gameObject.transform.position = SpawnPos;
            }
        }
        else
        {
            if (PlayerPrefs.HasKey("SpawnPosX"))
            {
                SpawnPos = new Vector3(PlayerPrefs.GetFloat("SpawnPosX"), PlayerPrefs.GetFloat("SpawnPosY") + 0.05f, PlayerPrefs.GetFloat("SpawnPosZ"));
                gameObject.transform.position = SpawnPos;
            }
        }
        // Death state is reset for the new life. The reload that follows a death runs Awake again.
        Death = false;
        DeathSound = false;
        PositionYAfterJump = 0;
        PositionYBeforeJump = 0;
    }

    /// <summary>
    /// Clears the one-second input lock set in Awake.
    /// </summary>
    private System.Collections.IEnumerator OpenLocked()
    {
        yield return new WaitForSeconds(1);
        Locked = false;
    }

    /// <summary>
    /// Five seconds after Death is seen, the object tagged "GameManager" is asked to reload. With
    /// DelayDeath in front of it, a death reaches the reload about 3 + 5 = 8 s after it starts.
    /// </summary>
    private System.Collections.IEnumerator DelayReloadScene()
    {
        yield return new WaitForSeconds(5);
        GameObject.FindWithTag("GameManager").GetComponent<GameManager>().ReloadScene();
    }

    /// <summary>
    /// Runs the frame logic in a fixed order. First come the UI billboarding, the slide jump, stair
    /// alignment, dust, fall-distance tracking and the breath UI. Then comes the player-controlled
    /// block, which holds breath, movement, jumping, facing, animator parameters, the choice of
    /// targetVelocity, ledges, the rope, hang colliders and eye closing. Last come the audio and
    /// death requests. Most branches key off the current layer-0 animator state, so a state renamed
    /// in the controller silently switches its branch off.
    /// </summary>
    protected override void ComputeVelocity()
    {
        if(!Locked)
        {
            // The prompt, the breath bar and its canvas copy the camera rotation each frame, so
            // they face the viewer even while the player is rotated on a rope.
            CanvasInfoButtonToPress.transform.rotation = Camera.main.transform.rotation;
            BarBreath.transform.rotation = Camera.main.transform.rotation;
            CanvasUIHoldBreath.transform.rotation = Camera.main.transform.rotation;

            // Below a time scale of 0.1 the whole frame is skipped, including the death sound and
            // the reload. Those requests wait until time runs again.
            if (Time.timeScale > 0.1f)
            {
                // The general jump further down excludes Slide, so jumping out of a slide is
                // handled here. It uses the same take-off of 7 / 1.75 = 4, and the speed is halved
                // on release while still rising.
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Slide"))
                {
                    if (Input.GetButtonDown("Jump") &&
                        !CollideWithStair &&
                        !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove") &&
                        !animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls") &&
                        !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlUp") &&
                        !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlIdle"))
                    {
                        velocity.y = jumpTakeOffSpeed / 1.75f;
                        animator.SetTrigger("Jump");
                    }
                    else if (Input.GetButtonUp("Jump") &&
                        !CollideWithStair &&
                        !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove") &&
                        !animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls") &&
                        !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlUp") &&
                        !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlIdle") &&
                        velocity.y > 0)
                    {
                        velocity.y = velocity.y * 0.5f;
                    }
                }

                InfoGrounded = grounded;

                // A DownStairAlign with x equal to 0 counts as "no pending alignment", so a target
                // that lies exactly at x = 0 is never approached. MoveTowards at deltaTime / 3
                // covers 1/3 unit per second. The exact x comparison below succeeds because
                // MoveTowards lands on the target exactly.
                if (DownStairAlign.x != 0)
                {
                    transform.position = Vector3.MoveTowards(transform.position, DownStairAlign, Time.deltaTime / 3);
                    if (DownStairAlign.x == transform.position.x)
                    {
                        DownStairAlign = Vector3.zero;
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle"))
                        {
                            animator.SetTrigger("ClimbStairIdle");
                        }
                        Debug.Log("DownStairAlign");
                    }
                }

                // Landing while a stair state is still playing forces a release: the stair flags
                // and key are cleared, permission returns after 0.5 s and the Jump trigger plays.
                if (InfoGrounded)
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle") ||
                        animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStair"))
                    {
                        CollideWithStair = false;
                        ClimbStairPermission = false; StartCoroutine(ClimbStairPermissionTrueDelay());
                        PlayerPrefs.SetInt("CollideWithStair", 0);
                        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                        animator.SetTrigger("Jump"); Debug.Log("j10");
                    }
                }

                // Lerping with Time.deltaTime * 10 closes about one sixth of the gap per frame at
                // 60 fps, so the prompt eases in and out rather than popping.
                if (InfoPlayerToPress &&
                    (animator.GetCurrentAnimatorStateInfo(0).IsName("LookingAtBackground") ||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAnim") ||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("WalkAnim") ||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("RunAnim")))
                {
                    CanvasInfoButtonToPress.transform.localPosition = Vector3.Lerp(CanvasInfoButtonToPress.transform.localPosition, OriginalPositionCanvasInfoButtonToPress, Time.deltaTime*10);
                    CanvasInfoButtonToPress.transform.localScale = Vector3.Lerp(CanvasInfoButtonToPress.transform.localScale, OriginalScaleCanvasInfoButtonToPress, Time.deltaTime * 10);
                }
                else
                {
                    CanvasInfoButtonToPress.transform.localPosition = Vector3.Lerp(CanvasInfoButtonToPress.transform.localPosition, new Vector3(0, 0, 0), Time.deltaTime*10);
                    CanvasInfoButtonToPress.transform.localScale = Vector3.Lerp(CanvasInfoButtonToPress.transform.localScale,new Vector3(0, 0, 0), Time.deltaTime * 10);
                }


                // Jump dust is placed while parented to the player, using the offset mirrored for
                // the facing. It is then unparented, so it stays where the jump started.
                if (grounded && PlayerMoving && spriteRenderer.enabled && Input.GetButtonDown("Jump"))
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAnim")||
                        animator.GetCurrentAnimatorStateInfo(0).IsName("WalkAnim")||
                        animator.GetCurrentAnimatorStateInfo(0).IsName("RunAnim"))
                    {
                        LandingDust.SetActive(false);
                        JumpDust.transform.parent = transform;
                        if (spriteRenderer.flipX == false)
                        {
                            JumpDust.transform.localPosition = OriPosJumpDust;
                        }
                        else
                        {
                            JumpDust.transform.localPosition = new Vector3(-OriPosJumpDust.x, OriPosJumpDust.y, OriPosJumpDust.z);
                        }
                        JumpDust.SetActive(true);
                        JumpDust.transform.parent = null;
                    }
                }

                // The landing puff plays when the jump puff is still active, the player is
                // grounded with the jump axis released and Jumping is still the current state.
                // Turning the jump puff off makes this happen once per jump.
                if(grounded && spriteRenderer.enabled && JumpDust.activeSelf && Input.GetAxis("Jump")==0)
                {
                    if(animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                    {
                        JumpDust.SetActive(false);
                        LandingDust.transform.parent = transform;
                        if (spriteRenderer.flipX == false)
                        {
                            LandingDust.transform.localPosition = OriPosLandingDust;
                        }
                        else
                        {
                            LandingDust.transform.localPosition = new Vector3(-OriPosLandingDust.x, OriPosLandingDust.y, OriPosLandingDust.z);
                        }
                        LandingDust.SetActive(true);
                        LandingDust.transform.parent = null;
                    }
                }

                // All four dust sprites copy the player's facing every frame, including puffs
                // already left in the world.
                if(spriteRenderer.flipX==false)
                {
                    JumpDust.GetComponent<SpriteRenderer>().flipX = false;
                    LandingDust.GetComponent<SpriteRenderer>().flipX = false;
                    RunDust1.GetComponent<SpriteRenderer>().flipX = false;
                    RunDust2.GetComponent<SpriteRenderer>().flipX = false;
                }
                else
                {
                    JumpDust.GetComponent<SpriteRenderer>().flipX = true;
                    LandingDust.GetComponent<SpriteRenderer>().flipX = true;
                    RunDust1.GetComponent<SpriteRenderer>().flipX = true;
                    RunDust2.GetComponent<SpriteRenderer>().flipX = true;
                }

                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                {
                    // Only the first Jumping frame is sampled, because any later frame sees a
                    // non-zero value.
                    if (PositionYBeforeJump == 0)
                    {
                        PositionYBeforeJump = transform.position.y;
                    }
                }

                if(grounded)
                {
                    if(PositionYAfterJump==0)
                    {
                        if(PositionYBeforeJump!=0)
                        {
                            PositionYAfterJump = transform.position.y;

                            // Only a drop counts, and only if it is more than 0.9 units. For
                            // example, leaving at y = 2.0 and landing at y = 1.0 is a drop of 1.0,
                            // which triggers DeadFall. Landing higher than the take-off never
                            // kills. Both samples are cleared below either way, so each jump is
                            // judged once.
                            if ((PositionYBeforeJump > PositionYAfterJump) && !GodMode &&
                                (Mathf.Abs(PositionYBeforeJump - PositionYAfterJump) > 0.9f))
                            {
                                animator.SetTrigger("DeadFall");
                                DeathSound = true;
                                StartCoroutine(DelayDeath());
                                Debug.Log("TriggerDeath1");
                            }
                            PositionYAfterJump = 0;
                            PositionYBeforeJump = 0;
                        }
                    }
                }

                // Catching a ledge, stair or rope clears the jump samples, so a later landing
                // below the take-off is not counted as a fall.
                if(animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle")||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle")||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbRopeIdle"))
                {
                    if(PositionYBeforeJump!=0)
                    {
                        PositionYAfterJump = 0;
                        PositionYBeforeJump = 0;
                    }
                }

                // During the tilting deaths, both ledge-grab colliders are switched off and the
                // held ledge is dropped, so the body cannot be caught mid-animation.
                if(animator.GetCurrentAnimatorStateInfo(0).IsName("DeathTiltingByBall")||
                    animator.GetCurrentAnimatorStateInfo(0).IsName("DeathTilting"))
                {
                    if(transform.Find("ColliderHangingRight").GetComponent<CircleCollider2D>().enabled==true)
                    {
                        transform.Find("ColliderHangingRight").GetComponent<CircleCollider2D>().enabled = false;
                    }
                    if(HangingGameObject!=null)
                    {
                        HangingGameObject = null;
                    }
                    if (transform.Find("ColliderHangingLeft").GetComponent<CircleCollider2D>().enabled == true)
                    {
                        transform.Find("ColliderHangingLeft").GetComponent<CircleCollider2D>().enabled = false;
                    }
                }

                // The breath bar appears only once it is below full while a hold-breath state
                // plays on the ground. It hides again as soon as refilling brings it back to
                // exactly 1.
                if(BarBreath.fillAmount!=1 && grounded)
                {
                    if(animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath") ||
                        animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle") ||
                        animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove"))
                    {
                        CanvasUIHoldBreath.SetActive(true);
                    }

                }

                if (BarBreath.fillAmount == 1)
                {
                    CanvasUIHoldBreath.SetActive(false);
                }

                // Records whether the controlled block ran this frame. The run sound is stopped at
                // the end when it did not.
                bool PlayerControlled = false;
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Death"))
                {
                    // With the camera at z = -10 this check passes. Any pull-back beyond -10.001
                    // takes control away, as does an enabled Animator on the main camera.
                    if (Camera.main.transform.position.z > -10.001f)
                    {
                        if (PlayerMoving && !Camera.main.GetComponent<Animator>().enabled)
                        {
                            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("DeathPocongLeft") &&
                                !animator.GetCurrentAnimatorStateInfo(0).IsName("DeathPocongRight") &&
                                !animator.GetCurrentAnimatorStateInfo(0).IsName("DeathFall")&&
                                !animator.GetCurrentAnimatorStateInfo(0).IsName("DeathHideAndSeek")&&
                                !animator.GetCurrentAnimatorStateInfo(0).IsName("TreeForceOut"))
                            {
                                PlayerControlled = true;
                                move = Vector2.zero;

                                // Jump and Idle triggers left over from earlier frames are reset
                                // first, so they cannot override the switch into HoldBreath.
                                if (Input.GetButton("HoldBreath") && CanHoldBreath && grounded)
                                {
                                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath") &&
                                        !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle") &&
                                        !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove"))
                                    {
                                        animator.ResetTrigger("Jump");
                                        animator.ResetTrigger("Idle");
                                        animator.SetTrigger("HoldBreath");
                                    }
                                }

                                // Pressing the button while exhausted only flashes the bar red and
                                // gray. It does not start a hold.
                                if(Input.GetButtonDown("HoldBreath") && CanHoldBreath == false)
                                {
                                    StartCoroutine(ColorBarRedDimming());
                                }

                                if (Input.GetButton("HoldBreath") && CanHoldBreath && grounded)
                                {
                                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath") ||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle") ||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove"))
                                    {
                                        // Draining uses fillAmount = remaining / budget. With
                                        // TimeForHoldBreath = 4, after 2.6 s the fill is 0.35 and
                                        // the tint starts moving to orange. After 3 s the
                                        // remaining 1 s is at the 25% mark, where the
                                        // depth-of-field aperture starts closing below.
                                        if (TempTimeForHoldBreath > 0)
                                        {
                                            TempTimeForHoldBreath = TempTimeForHoldBreath - Time.deltaTime;
                                            BarBreath.fillAmount = TempTimeForHoldBreath / TimeForHoldBreath;
                                            if (BarBreath.fillAmount <= 0.35f)
                                            {
                                                BarBreath.color = Color.Lerp(BarBreath.color, OrangeClr, Time.deltaTime * 30);
                                            }
                                        }

                                        Debug.Log(TempTimeForHoldBreath);

                                        if (TempTimeForHoldBreath <= TimeForHoldBreath * 0.25f)
                                        {
                                            SetToLowerTheDepthOfFieldAperture();
                                        }

                                        // Exhaustion needs the timer at or below zero and the bar
                                        // tint to have settled on OrangeClr through the lerp
                                        // above. While the tint is still blending, CanHoldBreath
                                        // stays true even with an empty timer.
                                        if (TempTimeForHoldBreath <= 0 && !GodMode && BarBreath.color == OrangeClr)
                                        {
                                            if (CanHoldBreath)
                                            {
                                                CanHoldBreath = false;
                                                BarBreath.color = RedClr;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath") ||
                                            animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle") ||
                                            animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove")
                                            && grounded)
                                        {
                                            if (velocity.x == 0)
                                            {
                                                animator.SetTrigger("Idle");
                                            }
                                            else
                                            {
                                                animator.SetTrigger("Run");
                                            }
                                        }
                                        else
                                        {
                                            if (grounded)
                                            {
                                                // MoveTowards at Time.deltaTime / 2 restores half a
                                                // second of breath per second. With a 4 s budget,
                                                // empty to full takes 8 s, and holding is allowed
                                                // again at 95%, which is 3.8 s of breath after 7.6
                                                // s.
                                                TempTimeForHoldBreath = Mathf.MoveTowards(TempTimeForHoldBreath, TimeForHoldBreath, Time.deltaTime / 2);
                                                BarBreath.fillAmount = TempTimeForHoldBreath / TimeForHoldBreath;
                                                if (CanHoldBreath == false && BarBreath.fillAmount >= 0.95f)
                                                {
                                                    BarBreath.color = Color.Lerp(BarBreath.color, GreenClr, Time.deltaTime * 10);
                                                    CanHoldBreath = true;
                                                }
                                                else if(CanHoldBreath==true && BarBreath.fillAmount >= 0.35f)
                                                {
                                                    BarBreath.color = Color.Lerp(BarBreath.color, GreenClr, Time.deltaTime * 10);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Releasing the button leaves any hold-breath state for Idle
                                    // when the player stands still or for Run when moving. Outside
                                    // those states the breath refills on the ground with the same
                                    // half rate as above.
                                    if ((animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath") ||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle") ||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove"))
                                        && grounded)
                                    {
                                        if (velocity.x == 0)
                                        {
                                            animator.SetTrigger("Idle");
                                        }
                                        else
                                        {
                                            animator.SetTrigger("Run");
                                        }
                                    }
                                    else
                                    {
                                        if (grounded)
                                        {
                                            TempTimeForHoldBreath = Mathf.MoveTowards(TempTimeForHoldBreath, TimeForHoldBreath, Time.deltaTime / 2);
                                            BarBreath.fillAmount = TempTimeForHoldBreath / TimeForHoldBreath;
                                            if (CanHoldBreath == false && BarBreath.fillAmount >= 0.95f)
                                            {
                                                BarBreath.color = Color.Lerp(BarBreath.color,GreenClr, Time.deltaTime * 10);
                                                CanHoldBreath = true;
                                            }
                                            else if (CanHoldBreath == true && BarBreath.fillAmount >= 0.35f)
                                            {
                                                BarBreath.color = Color.Lerp(BarBreath.color, GreenClr, Time.deltaTime * 10);
                                            }
                                        }
                                    }
                                }

                                // The aperture reopens whenever more than 25% of the budget
                                // remains. This pairs with the closing above, so the blur tracks
                                // the same threshold in both directions.
                                if (TempTimeForHoldBreath > TimeForHoldBreath * 0.25f)
                                {
                                    SetToHighTheDepthOfFieldAperture();
                                }

                                // In the listed states horizontal input is ignored and move stays
                                // zero. Hold-breath walking and eyes-closed walking use a third of
                                // the stick, and the rest use two thirds. Full stick therefore
                                // gives 7 / 3 ≈ 2.33 or 7 / 1.5 ≈ 4.67 with maxSpeed 7.
                                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyes") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("Hanging") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("HangingLeft") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("Slide") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStair") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairDone") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairDone2") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("CatchStairJumping") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("InHide")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("OutHide"))
                                {
                                    move = Vector2.zero;

                                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove")||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyesWalk"))
                                    {
                                        move.x = Input.GetAxis("Horizontal")/3;
                                    }
                                    else
                                    {
                                        move.x = Input.GetAxis("Horizontal")/1.5f;
                                    }

                                }

                                // Reaching idle, walk or run counts as having let go of the crate.
                                if (CollideWithMoveAbleObject)
                                {
                                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAnim") ||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("WalkAnim") ||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("RunAnim"))
                                    {
                                        CollideWithMoveAbleObject = false;
                                    }
                                }

                                // The run clip loops only while RunAnim is current. Any other
                                // state stops it at once.
                                if (animator.GetCurrentAnimatorStateInfo(0).IsName("RunAnim"))
                                {
                                    if (!transform.Find("RunAudioSource").GetComponent<AudioSource>().isPlaying)
                                    {
                                        transform.Find("RunAudioSource").GetComponent<AudioSource>().Play();
                                    }
                                }
                                else
                                {
                                    transform.Find("RunAudioSource").GetComponent<AudioSource>().Stop();
                                }

                                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Slide"))
                                {
                                    if (!transform.Find("SlideAudioSource").GetComponent<AudioSource>().isPlaying)
                                    {
                                        transform.Find("SlideAudioSource").GetComponent<AudioSource>().Play();
                                    }
                                }
                                else
                                {
                                    transform.Find("SlideAudioSource").GetComponent<AudioSource>().Stop();
                                }

                                // Once the eye-closing overlay is above 0.9 alpha, jumping is
                                // refused. The overlay settles at 0.925, so a player with closed
                                // eyes cannot jump. A take-off of 7 / 1.75 = 4 is halved to 2 if
                                // the button is let go while still rising.
                                if (DontLookBackground.GetComponent<UnityEngine.UI.Image>().color.a <= 0.9f &&
                                    Input.GetButtonDown("Jump") && grounded &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("Slide") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlUp") && 
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlIdle") && 
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStair") && 
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairDone") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairDone2") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("InHide") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("OutHide"))
                                {
                                    velocity.y = jumpTakeOffSpeed / 1.75f;
                                    // Jumping leaves any moving platform the player was parented
                                    // to.
                                    transform.parent = null;
                                    if (CollideWithMoveAbleObject)
                                    {
                                        CollideWithMoveAbleObject = false;
                                    }
                                }
                                else if (Input.GetButtonUp("Jump") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("Slide") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlUp") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlIdle") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStair") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairDone")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairDone2")&& 
                                    velocity.y > 0)
                                {
                                    velocity.y = velocity.y * 0.5f;
                                }

                                // The sprite turns when move.x points against the current facing.
                                // For example, facing right with move.x = -0.5 flips it. Hanging,
                                // pushing, pulling and climbing states keep their facing, so
                                // pulling a crate does not turn the player away from it.
                                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("PushAnimIdle")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("PullAnim")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("PushAnim")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbIdle")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("Climb") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStair") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairDone")&&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairDone2"))
                                {
                                    bool flipPlayer = !spriteRenderer.flipX ? (move.x < 0f) : (move.x > 0f);

                                    if (flipPlayer && move.x != 0f)
                                    {
                                        spriteRenderer.flipX = !spriteRenderer.flipX;
                                    }
                                }

                                // During Slide the base grounded flag is forced true and the
                                // animator's Grounded bool is left alone. The speed parameters are
                                // divided by maxSpeed, so a rise of 4 with maxSpeed 7 gives 0.57.
                                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Slide"))
                                {
                                    grounded = true;
                                }
                                else
                                {
                                    animator.SetBool("Grounded", grounded);
                                }
                                animator.SetFloat("velocityY", Mathf.Abs(velocity.y) / maxSpeed);
                                animator.SetFloat("JumpVelocityY", velocity.y / maxSpeed);
                                if (!OnBoat)
                                {
                                    animator.SetFloat("velocityX", Mathf.Abs(velocity.x) / maxSpeed);
                                }

                                // Picks the walking speed. Without Interact and outside crawl and
                                // crate states, it is normal speed, or 1.25 times that while
                                // parented to a platform, so 0.667 × 8.75 ≈ 5.83. Interact in push
                                // or pull states gives a third. Interact held elsewhere gives
                                // normal speed, and crawling gives a third. When a stair or crate
                                // flag blocks a branch, targetVelocity is not written here.
                                if (!Input.GetButton("Interact") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("PullAnim") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("PushAnim") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("PushAnimIdle"))
                                {
                                    if (!CollideWithStair && CollideWithMoveAbleObject == false)
                                    {
                                        if (transform.parent == null)
                                        {
                                            targetVelocity = move * maxSpeed;
                                        }

                                        if (transform.parent != null)
                                        {
                                            targetVelocity = move * (maxSpeed * 1.25f);
                                        }
                                    }
                                }
                                else if (Input.GetButton("Interact") &&
                                    (animator.GetCurrentAnimatorStateInfo(0).IsName("PullAnim") ||
                                    animator.GetCurrentAnimatorStateInfo(0).IsName("PushAnim") ||
                                    animator.GetCurrentAnimatorStateInfo(0).IsName("PushAnimIdle")))
                                {
                                    if (!CollideWithStair)
                                    {
                                        targetVelocity = move * (maxSpeed / 3);
                                    }
                                }
                                else if (!animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("PullAnim") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("PushAnim") &&
                                    !animator.GetCurrentAnimatorStateInfo(0).IsName("PushAnimIdle"))
                                {
                                    if (!CollideWithStair && CollideWithMoveAbleObject==false)
                                    {
                                        targetVelocity = move * maxSpeed;
                                    }
                                }
                                else if (animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove") ||
                                    animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls"))
                                {
                                    if (!CollideWithStair && CollideWithMoveAbleObject == false)
                                    {
                                        targetVelocity = move * (maxSpeed / 3);
                                    }
                                }

                                // Each frame the hanging player is pinned 0.07194 units beside the
                                // ledge point, on the side that faces it, and 0.026858 below it,
                                // so the hang follows a moving point.
                                if (animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") ||
                                    animator.GetCurrentAnimatorStateInfo(0).IsName("Hanging") ||
                                    animator.GetCurrentAnimatorStateInfo(0).IsName("HangingLeft"))
                                {
                                    if(HangingGameObject!=null)
                                    {
                                        if (spriteRenderer.flipX == true)
                                        {
                                            HangingVector3 = HangingGameObject.transform.position;
                                            transform.position = new Vector3(HangingVector3.x + 0.07194f, HangingVector3.y - 0.026858f, transform.position.z);
                                        }
                                        else
                                        {
                                            HangingVector3 = HangingGameObject.transform.position;
                                            transform.position = new Vector3(HangingVector3.x - 0.07194f, HangingVector3.y - 0.026858f, transform.position.z);
                                        }
                                    }
                                }

                                // HangingButtonOnce lets a single up or down input start one climb
                                // or drop. It is cleared only when IdleAnim is reached.
                                if (HangingButtonOnce == false && animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") && Input.GetAxis("Vertical") > 0.25f
                                    && !transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX)
                                {
                                    animator.SetTrigger("Hanging");
                                    animator.SetBool("HangingIdle", false);
                                    HangingButtonOnce = true;
                                }
                                else if (HangingButtonOnce == false && animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") && Input.GetAxis("Vertical") > 0.25f
                                    && transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX)
                                {
                                    animator.SetTrigger("HangingLeft");
                                    animator.SetBool("HangingIdle", false);
                                    HangingButtonOnce = true;
                                }
                                else if (HangingButtonOnce == false && animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") && Input.GetAxis("Vertical") < -0.25f &&
                                    transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX)
                                {
                                    // The hang point is switched off so the falling player cannot
                                    // grab it again at once. It is re-enabled when IdleAnim is
                                    // reached. The small upward speed, 7 / 10 = 0.7, starts
                                    // the drop as a jump.
                                    HangingGameObject.SetActive(false);
                                    animator.SetBool("HangingIdle", false);
                                    animator.SetTrigger("Jump");
                                    velocity.y = jumpTakeOffSpeed / 10;
                                    HangingButtonOnce = true;
                                    PlayerPrefs.SetInt("CollideWithStair", 0);
                                }
                                else if (HangingButtonOnce == false && animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") && Input.GetAxis("Vertical") < -0.25f &&
                                    !transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX)
                                {
                                    HangingGameObject.SetActive(false);
                                    animator.SetBool("HangingIdle", false);
                                    animator.SetTrigger("Jump");
                                    velocity.y = jumpTakeOffSpeed / 10;
                                    HangingButtonOnce = true;
                                    PlayerPrefs.SetInt("CollideWithStair", 0);
                                }
                                else if (animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAnim") )
                                {
                                    if(HangingGameObject!=null)
                                    {
                                        HangingGameObject.SetActive(true);
                                    }
                                    if(HangingButtonOnce==true)
                                    {
                                        HangingButtonOnce = false;
                                    }
                                    HangingGameObject = null;
                                    animator.SetBool("HangingIdle", false);
                                }

                                // Rope branch. The body becomes dynamic, and horizontal input
                                // swings it at 8 units per second. The sprite is offset 0.29 to
                                // the side opposite its facing, and the player is parented to the
                                // current link.
                                if (PivotPoint != null)
                                {
                                    gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                                    if ((Input.GetAxis("Horizontal") != 0)&&!Input.GetButton("Interact"))
                                    {
                                        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(Input.GetAxis("Horizontal") * 8f, 0);
                                    }

                                    if (spriteRenderer.flipX == false)
                                    {
                                        transform.Find("Sprites").transform.localPosition = new Vector3(-0.29f, 0, 0);
                                    }
                                    else
                                    {
                                        transform.Find("Sprites").transform.localPosition = new Vector3(0.29f, 0, 0);
                                    }

                                    // Links 0 to 2 are never used as the hold point, so any grab
                                    // on them is moved down to Chains[3].
                                    if (PivotPoint == Chains[2] ||
                                        PivotPoint == Chains[1] ||
                                        PivotPoint == Chains[0])
                                    {
                                        PivotPoint = Chains[3];
                                    }

                                    if (transform.parent != PivotPoint.transform)
                                    {
                                        transform.parent = PivotPoint.transform;
                                    }

                                    if (PivotPoint != Chains[2] &&
                                        PivotPoint != Chains[1] &&
                                        PivotPoint != Chains[0])
                                    {
                                        // At or below Chains[3], the body is rotated so its up
                                        // axis points at Chains[0]. A top link straight above
                                        // gives the direction (0, 1), so atan2 yields 90° and the
                                        // rotation is 90 − 90 = 0, upright.
                                        if (transform.position.y <= Chains[3].transform.position.y)
                                        {
                                            Vector3 dir = Chains[0].transform.position - transform.position;
                                            dir.Normalize();
                                            float ang = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                                            transform.rotation = Quaternion.Euler(0, 0, ang - 90);
                                        }
                                    }

                                    // Moving toward the current link runs at 0.55 units per second
                                    // with up or down held, and at 1.5 with no input. When there
                                    // is no input, the ClimbIdleTrue bool also switches on the
                                    // idle rope pose.
                                    if (Input.GetAxis("Vertical") > 0.25f && transform.position != PivotPoint.transform.position)
                                    {
                                        if (PivotPoint != Chains[2] &&
                                            PivotPoint != Chains[1] &&
                                            PivotPoint != Chains[0] &&
                                            PivotPoint != Chains[3])
                                        {
                                            if (animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbRopeIdle"))
                                            {
                                                animator.SetBool("ClimbIdleTrue", false);
                                            }
                                            transform.position = Vector3.MoveTowards(transform.position, PivotPoint.transform.position, Time.deltaTime * 0.55f);
                                        }
                                    }

                                    else if (Input.GetAxis("Vertical") < -0.25f && transform.position != PivotPoint.transform.position)
                                    {
                                        if (animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbRopeIdle"))
                                        {
                                            animator.SetBool("ClimbIdleTrue", false);
                                        }
                                        transform.position = Vector3.MoveTowards(transform.position, PivotPoint.transform.position, Time.deltaTime * 0.55f);

                                    }
                                    else if (Input.GetAxis("Vertical") == 0 && transform.position != PivotPoint.transform.position)
                                    {
                                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbRopeIdle"))
                                        {
                                            animator.SetBool("ClimbIdleTrue", true);
                                        }
                                        transform.position = Vector3.MoveTowards(transform.position, PivotPoint.transform.position, Time.deltaTime * 1.5f);

                                    }

                                    // The x and z of the body are locked to the link, so only y
                                    // moves along the rope.
                                    transform.position = new Vector3(PivotPoint.transform.position.x, transform.position.y, PivotPoint.transform.position.z);

                                    // Climbing up steps to the previous link only from index 4 or
                                    // below, so Chains[3] is the highest reachable link. Links are
                                    // matched by name, so names must be unique within one rope.
                                    // Setting i to Chains.Length ends the loop after the first
                                    // match.
                                    if (Input.GetAxis("Vertical") > 0.25f && transform.position == PivotPoint.transform.position && Chains != null)
                                    {
                                        for (int i = 0; i < Chains.Length; i++)
                                        {
                                            if (PivotPoint.gameObject.name == Chains[i].name && i > 3)
                                            {
                                                PivotPoint = Chains[i - 1];
                                                gameObject.GetComponent<HingeJoint2D>().connectedBody = PivotPoint.GetComponent<Rigidbody2D>();
                                                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbRope"))
                                                {
                                                    animator.SetTrigger("Climb");
                                                }
                                                i = Chains.Length;
                                            }
                                        }
                                    }

                                    // Stepping down stops at the last link, because the check
                                    // excludes the final index.
                                    if (Input.GetAxis("Vertical") < -0.25f && transform.position == PivotPoint.transform.position && Chains != null)
                                    {
                                        for (int i = 0; i < Chains.Length; i++)
                                        {
                                            if (PivotPoint.gameObject.name == Chains[i].name && i != Chains.Length - 1)
                                            {
                                                PivotPoint = Chains[i + 1];
                                                gameObject.GetComponent<HingeJoint2D>().connectedBody = PivotPoint.GetComponent<Rigidbody2D>();
                                                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbRope"))
                                                {
                                                    animator.SetTrigger("Climb");
                                                }
                                                i = Chains.Length;
                                            }
                                        }
                                    }

                                    // Jumping off the rope clears it at once: velocity is zeroed
                                    // and the body turns kinematic, the links are dropped, the
                                    // player is unparented and upright, and a take-off of 4 is
                                    // set. The hinge itself is removed 0.35 s later by
                                    // DestroyHingeJoint, and rope permission is set at once.
                                    if (Input.GetButtonDown("Jump") && !CollideWithStair)
                                    {
                                        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                                        PlayerPrefs.SetInt("CollideWithStair", 0);
                                        gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                                        PivotPoint = null;
                                        ParentPoint = null;
                                        velocity.y = jumpTakeOffSpeed / 1.75f;
                                        gameObject.GetComponent<HingeJoint2D>().connectedBody = null;

                                        transform.parent = null;
                                        if (Chains != null)
                                        {
                                            Chains = null;
                                        }
                                        transform.rotation = Quaternion.Euler(0, 0, 0);
                                        animator.SetBool("ClimbIdle", false);
                                        ClimbStairPermission = true; StartCoroutine(DestroyHingeJoint());
                                    }
                                }
                                else if (grounded)
                                {
                                    gravityModifier = _gravityModNormal;
                                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Slide") && gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic && !CollideWithStair)
                                    {
                                        gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                                        transform.Find("Sprites").transform.localPosition = new Vector3(0, 0, 0);
                                    }


                                    if (GetComponent<HingeJoint2D>() != null)
                                    {
                                        Destroy(GetComponent<HingeJoint2D>());
                                        gameObject.GetComponent<CapsuleCollider2D>().isTrigger = false;
                                    }
                                }

                                // Falling below y = -10 kills even with GodMode set. The
                                // Death-state check at the top of the block ends this branch once
                                // the animator enters Death.
                                if (gameObject.transform.position.y < -10)
                                {
                                    animator.SetTrigger("Death");
                                    DeathSound = true;
                                    StartCoroutine(DelayDeath());
                                    Debug.Log("TriggerDeath3");
                                }

                                // A grounded, non-kinematic body at rest with no hinge is made
                                // kinematic again with its authored constraints, which undoes the
                                // constraint changes a slide effector made.
                                if (grounded && !GetComponent<Rigidbody2D>().isKinematic && velocity.y == 0 && GetComponent<HingeJoint2D>() == null)
                                {
                                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Slide") && !CollideWithStair)
                                    {
                                        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; Debug.Log("kinematic4");
                                        GetComponent<Rigidbody2D>().constraints = OriginalConstraints;
                                    }
                                }

                                // Landing restores stair permission at once, without waiting for
                                // the delay coroutines.
                                if (grounded && !ClimbStairPermission)
                                {
                                    ClimbStairPermission = true;
                                }

                                if (grounded)
                                {
                                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAnim") && !CollideWithStair)
                                    {
                                        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                                    }
                                }

                                // In mid-jump only the ledge collider on the facing side is armed:
                                // the left one when flipX is true, the right one otherwise.
                                // Outside a jump both are off, except during HangingIdle, which
                                // keeps its current grab.
                                if (!grounded && CollideWithMoveAbleObject==false && animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                                {
                                    if (spriteRenderer.flipX == true)
                                    {
                                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle"))
                                        {
                                            ColliderHangingRight.GetComponent<CircleCollider2D>().enabled = false;
                                            ColliderHangingLeft.GetComponent<CircleCollider2D>().enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle"))
                                        {
                                            ColliderHangingRight.GetComponent<CircleCollider2D>().enabled = true;
                                            ColliderHangingLeft.GetComponent<CircleCollider2D>().enabled = false;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle"))
                                    {
                                        ColliderHangingRight.GetComponent<CircleCollider2D>().enabled = false;
                                        ColliderHangingLeft.GetComponent<CircleCollider2D>().enabled = false;
                                    }
                                }

                                // DontLook starts only on the ground from idle, walk, run or an
                                // eye-closing state. It ends as soon as the button is released.
                                if (Input.GetButton("DontLook") && grounded)
                                {
                                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAnim") ||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("WalkAnim") ||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("RunAnim")||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyes")||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyesIdle")||
                                        animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyesWalk"))
                                    {
                                        DontLook = true;
                                    }
                                }

                                if (Input.GetButtonUp("DontLook") && DontLook)
                                {
                                    DontLook = false;
                                }

                                // Leaving the ground with eyes closed, or in a hold-breath pose
                                // while holding is still allowed, forces the Jump animation. This
                                // ends those poses in the air.
                                if (!grounded)
                                {
                                    if (DontLook)
                                    {
                                        if (animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyesWalk")||
                                            animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyesIdle"))
                                        {
                                            DontLook = false;
                                            animator.SetTrigger("Jump");
                                        }
                                    }
                                    if (CanHoldBreath)
                                    {
                                        if (animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle") ||
                                            animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove"))
                                        {
                                            animator.SetTrigger("Jump");
                                        }
                                    }
                                }

                                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls")&& DontLook)
                                {
                                    DontLook = false;
                                }

                                // Competing triggers are reset before CloseEyes is set, so none of
                                // them can win the transition. The overlay alpha climbs at 2 per
                                // second, reaching 0.925 from 0 in about 0.46 s. The sprite moves
                                // to order 10 on "Front" so it draws above the overlay.
                                if (DontLook)
                                {
                                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyes")
                                        && !animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyesIdle")
                                        && !animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyesWalk"))
                                    {
                                        animator.ResetTrigger("StartDownStair");
                                        animator.ResetTrigger("Idle");
                                        animator.ResetTrigger("Jump");
                                        animator.ResetTrigger("CloseEyes");
                                        animator.ResetTrigger("PushAnimIdle");
                                        animator.SetTrigger("CloseEyes");
                                    }

                                    Color TempColor = DontLookBackground.GetComponent<UnityEngine.UI.Image>().color;
                                    TempColor.a = Mathf.MoveTowards(TempColor.a, 0.925f, Time.deltaTime * 2);
                                    DontLookBackground.GetComponent<UnityEngine.UI.Image>().color = TempColor;
                                    transform.Find("Sprites").GetComponent<SpriteRenderer>().sortingOrder = 10;
                                    transform.Find("Sprites").GetComponent<SpriteRenderer>().sortingLayerName = "Front";

                                    // MoveTowards lands exactly on 0.925, so this equality holds
                                    // once the fade is done. The light then turns on and its
                                    // intensity rises at 2 per second, reaching 15 after 7.5 s.
                                    if (TempColor.a == 0.925f)
                                    {
                                        GameObject.Find("Directional light").GetComponent<Light>().enabled = true;
                                        GameObject.Find("Directional light").GetComponent<Light>().intensity = Mathf.MoveTowards(GameObject.Find("Directional light").GetComponent<Light>().intensity,15, Time.deltaTime * 2);

                                    }
                                }
                                else
                                {
                                    // With the eyes open, any eye-closing state returns to Idle.
                                    // The overlay fades out at the same rate, the sprite returns
                                    // to its authored order on "Middle", and the light is switched
                                    // off at zero intensity.
                                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyes")
                                        || animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyesIdle")
                                        || animator.GetCurrentAnimatorStateInfo(0).IsName("CloseEyesWalk"))
                                    {
                                        animator.SetTrigger("Idle");
                                    }
                                    Color TempColor = DontLookBackground.GetComponent<UnityEngine.UI.Image>().color;
                                    TempColor.a = Mathf.MoveTowards(TempColor.a, 0, Time.deltaTime * 2);
                                    DontLookBackground.GetComponent<UnityEngine.UI.Image>().color = TempColor;
                                    transform.Find("Sprites").GetComponent<SpriteRenderer>().sortingOrder = OriginalOrderLayer;
                                    transform.Find("Sprites").GetComponent<SpriteRenderer>().sortingLayerName = "Middle";
                                    GameObject.Find("Directional light").GetComponent<Light>().enabled = false;
                                    GameObject.Find("Directional light").GetComponent<Light>().intensity = 0;
                                }

                                // Releasing Interact always sets Idle, so push and pull poses end
                                // when the button is let go.
                                if(Input.GetButtonUp("Interact"))
                                {
                                    animator.SetTrigger("Idle");
                                }
                            }
                        }
                    }
                }

                if (!PlayerControlled && transform.Find("RunAudioSource").GetComponent<AudioSource>().isPlaying)
                {
                    transform.Find("RunAudioSource").GetComponent<AudioSource>().Stop();
                }

                // The death clip plays once per request. The flag is cleared even if the clip was
                // already playing.
                if (DeathSound==true)
                {
                    if (!transform.Find("DeadAudioSource").GetComponent<AudioSource>().isPlaying)
                    {
                        transform.Find("DeadAudioSource").GetComponent<AudioSource>().Play();
                    }
                    DeathSound = false;
                }

                // SceneLoaded stays true for the rest of this life, so further deaths cannot
                // schedule a second reload.
                if (Death==true && SceneLoaded==false)
                {
                    StartCoroutine(DelayReloadScene());
                    SceneLoaded = true;
                    Death = false;
                }
            }
        }
    }

    /// <summary>
    /// JumpVelocityX is the rigidbody's horizontal speed relative to the facing. For example, 3.5
    /// while facing left (flipX true) with maxSpeed 7 gives -0.5. Interpolation is set to
    /// Extrapolate when unparented and to None while riding a platform or rope link.
    /// </summary>
    private void LateUpdate()
    {
        if(!Locked)
        {
            if (spriteRenderer.flipX == false)
            {
                animator.SetFloat("JumpVelocityX", GetComponent<Rigidbody2D>().velocity.x / maxSpeed);
            }
            else
            {
                animator.SetFloat("JumpVelocityX", -GetComponent<Rigidbody2D>().velocity.x / maxSpeed);
            }
        }

        if (transform.parent == null)
        {
            if (GetComponent<Rigidbody2D>().interpolation != RigidbodyInterpolation2D.Extrapolate)
            {
                GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Extrapolate;
            }
        }
        else
        {
            GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.None;
        }
    }
    /// <summary>
    /// Removes the rope hinge 0.35 s after release and makes the capsule solid again, if the hinge
    /// still exists.
    /// </summary>
    private System.Collections.IEnumerator DestroyHingeJoint()
    {
        yield return new WaitForSeconds(0.35f);
        if (GetComponent<HingeJoint2D>() != null)
        {
            Destroy(GetComponent<HingeJoint2D>());
            gameObject.GetComponent<CapsuleCollider2D>().isTrigger = false;
        }
    }

    /// <summary>
    /// Ends the crawl intro: after 3.5 s the CrawlUp trigger fires, and 1 s later the player may
    /// move.
    /// </summary>
    private System.Collections.IEnumerator crawlUpanim()
    {
        yield return new WaitForSeconds(3.5f);
        animator.SetTrigger("CrawlUp");
        yield return new WaitForSeconds(1f);
        PlayerMoving = true;
    }

    /// <summary>
    /// After a near-zero wait, moves the player to the stair position saved in PlayerPrefs, shows
    /// the sprite and deletes both keys, so the position is used once.
    /// </summary>
    private System.Collections.IEnumerator StairUpanim()
    {
        yield return new WaitForSeconds(0.0001f);
        transform.position = new Vector3(PlayerPrefs.GetFloat("PositionStairX"), PlayerPrefs.GetFloat("PositionStairY"), transform.position.z);
        spriteRenderer.enabled = true;
        Debug.Log("StairUpAnim");
        PlayerPrefs.DeleteKey("PositionStairX");
        PlayerPrefs.DeleteKey("PositionStairY");
    }

    /// <summary>
    /// Flashes the breath bar: thirteen colour changes, 0.02 s apart, seven red and six gray. It
    /// lasts about 0.26 s and ends on red.
    /// </summary>
    private System.Collections.IEnumerator ColorBarRedDimming()
    {
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = RedClr;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = Color.gray;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = RedClr;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = Color.gray;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = RedClr;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = Color.gray;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = RedClr;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = Color.gray;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = RedClr;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = Color.gray;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = RedClr;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = Color.gray;
        yield return new WaitForSeconds(0.02f);
        BarBreath.color = RedClr;
    }

    /// <summary>
    /// The box collider becomes a trigger so the body no longer collides while the tilting death
    /// plays. The stair key is set to 1 only when grounded, and DelayDeath clears it after 1 s.
    /// </summary>
    public void DeathByTiltingGhost()
    {
        transform.GetComponent<BoxCollider2D>().isTrigger = true;
        PlayerMoving = false;
        if(grounded)
        {
            PlayerPrefs.SetInt("CollideWithStair", 1);
        }
        DeathSound = true;
        animator.SetTrigger("DeathByTilting");
        StartCoroutine(DelayDeath());
    }

    /// <summary>
    /// Ignores further contact with the ball's collider, disables the box collider and sets a
    /// downward speed of 7 / 7 = 1. DelayDeathBall then sets Death after 1 s.
    /// </summary>
    public void DeathByBall(Transform _Trans)
    {
        Physics2D.IgnoreCollision(_Trans.GetComponent<Collider2D>(), transform.GetComponent<Collider2D>());
        PlayerMoving = false;
        DeathSound = true;
        animator.SetTrigger("DeathByBall");
        transform.GetComponent<BoxCollider2D>().enabled = false;
        velocity.y = -(jumpTakeOffSpeed / 7);
        StartCoroutine(DelayDeathBall());
    }
    /// <summary>
    /// Sets the aperture outright: 0.1 (blurred) during WakeUp and 25 (sharp) otherwise.
    /// </summary>
    public void SetThePostProcessingTheDepthOfFieldAperture()
    {
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp"))
        {
            var DepthBlur = ThePostProcessingProfile.depthOfField.settings;
            DepthBlur.aperture = 25f;
            ThePostProcessingProfile.depthOfField.settings = DepthBlur;
        }
        else
        {
            var DepthBlur = ThePostProcessingProfile.depthOfField.settings;
            DepthBlur.aperture = 0.1f;
            ThePostProcessingProfile.depthOfField.settings = DepthBlur;
        }
    }

    /// <summary>
    /// The aperture closes at TimeForHoldBreath × 1.75 per second. With a 4 s budget that is 7 per
    /// second, so the last 1 s of breath takes it from 25 to about 18. The check runs before
    /// subtracting, so the last step can pass slightly below 0.1.
    /// </summary>
    public void SetToLowerTheDepthOfFieldAperture()
    {
        var DepthBlur = ThePostProcessingProfile.depthOfField.settings;
        if (DepthBlur.aperture > 0.1f)
        {
            DepthBlur.aperture = DepthBlur.aperture - Time.deltaTime * (TimeForHoldBreath * 1.75f);
        }
        ThePostProcessingProfile.depthOfField.settings = DepthBlur;
    }

    /// <summary>
    /// Opens the aperture at the same rate back toward 25, checked before adding, so the last step
    /// can pass slightly above 25.
    /// </summary>
    public void SetToHighTheDepthOfFieldAperture()
    {
        var DepthBlur = ThePostProcessingProfile.depthOfField.settings;
        if (DepthBlur.aperture < 25)
        {
            DepthBlur.aperture = DepthBlur.aperture + Time.deltaTime * (TimeForHoldBreath * 1.75f);
        }
        ThePostProcessingProfile.depthOfField.settings = DepthBlur;
    }


    /// <summary>
    /// Entry point for a left-side ledge grab. It faces the player left, stores the point, requests
    /// HangingIdle unless the left climb is already playing, and sets the stair key to 1.
    /// </summary>
    public void HangingAnimLeft(GameObject HangingPointLeft)
    {
        spriteRenderer.flipX = true;
        HangingGameObject = HangingPointLeft;
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HangingLeft"))
        {
            animator.SetBool("HangingIdle", true);
        }

        PlayerPrefs.SetInt("CollideWithStair", 1);
    }

    /// <summary>
    /// The right-side twin of HangingAnimLeft. It faces right and skips the HangingIdle request
    /// while Hanging plays.
    /// </summary>
    public void HangingAnimRight(GameObject HangingPointRight)
    {
        spriteRenderer.flipX = false;
        HangingGameObject = HangingPointRight;
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Hanging"))
        {
            animator.SetBool("HangingIdle", true);
        }
        PlayerPrefs.SetInt("CollideWithStair", 1);
    }


    /// <summary>
    /// Places the player 0.15 to the side of the ledge point, right when facing right and left when
    /// facing left, and 0.165 above it. It then clears the stair key, which ends a climb onto the
    /// ledge. HangingGameObject must be set.
    /// </summary>
    public void SetHangingPosition()
    {
        if (spriteRenderer.flipX == false)
        {
            transform.position = HangingGameObject.transform.position + new Vector3(0.15f, 0.165f, 0);
        }
        else
        {
            transform.position = HangingGameObject.transform.position + new Vector3(-0.15f, 0.165f, 0);
        }
        PlayerPrefs.SetInt("CollideWithStair", 0);
    }

    /// <summary>
    /// Handles one-time contacts: water, crawl zones, landing surfaces, checkpoints and rope links.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Water"&&Drowned==false)
        {
            // The splash object is looked up by name under the water's root. Drowned blocks a
            // second start while the coroutine runs.
            StartCoroutine(Drown(other.transform.root.transform.Find("SplashDrown").gameObject));
            Drowned = true;
            DeathSound = true;
        }

        if (other.tag == "ColliderCrawl")
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls") && grounded)
            {
                animator.SetTrigger("Crawl");
            }
        }

        // Landing on "Land" outside ropes, stairs and crates stops the body, makes it kinematic
        // and restores the authored constraints.
        if (other.tag == "Land")
        {
            if (PivotPoint == null)
            {
                if (!CollideWithStair && !CollideWithMoveAbleObject)
                {
                    GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    GetComponent<Rigidbody2D>().constraints = OriginalConstraints;
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                }
            }
        }

        // The checkpoint is the player's position at the moment of entry, stored as three floats
        // that Awake reads back after a reload.
        if (other.tag == "Checkpoint")
        {
            SpawnPos = gameObject.transform.position;
            PlayerPrefs.SetFloat("SpawnPosX", SpawnPos.x);
            PlayerPrefs.SetFloat("SpawnPosY", SpawnPos.y);
            PlayerPrefs.SetFloat("SpawnPosZ", SpawnPos.z);
        }

       

        // A rope is grabbed only mid-jump in the air, off stairs, and with no hinge already
        // attached.
        if (other.tag == "Chains")
        {
            if (GetComponent<HingeJoint2D>() == null)
            {
                if (!grounded && !CollideWithStair)
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                    {
                        if (PivotPoint == null)
                        {
                            PivotPoint = other.transform.gameObject;

                            ParentPoint = other.transform.gameObject;

                            int loopchains =0;
                            // If the touched link has a parent, ParentPoint climbs one parent per
                            // pass. Otherwise it descends through first children. Passes stop once
                            // ParentPoint is named "PivotPoint", with 100 as the bound.
                            for (loopchains = 0; loopchains < 100; loopchains++)
                            {
                                if (other.transform.parent != null)
                                {
                                    ParentPoint = ParentPoint.transform.parent.gameObject;
                                }
                                else
                                {
                                    ParentPoint = ParentPoint.transform.GetChild(0).gameObject;
                                }

                                if (ParentPoint.name == "PivotPoint")
                                {
                                    loopchains = 100;
                                }
                            }

                            PlayerPrefs.SetInt("CollideWithStair", 1);
                            // The hinge is added here and removed on landing, on death
                            // or 0.35 s after jumping off. While it exists, the
                            // capsule is a trigger so it does not push against the level
                            // mid-swing.
                            gameObject.AddComponent<HingeJoint2D>();
                            GetComponent<HingeJoint2D>().connectedBody = PivotPoint.GetComponent<Rigidbody2D>();
                            gameObject.GetComponent<CapsuleCollider2D>().isTrigger = true;
                            // The player snaps to the link's x so that the hinge starts directly
                            // under it.
                            transform.position = new Vector3(other.transform.position.x, transform.position.y, transform.position.z);


                            // Counts the links below ParentPoint by following first children
                            // tagged "Chains" until a leaf is reached. For example, PivotPoint →
                            // L1 → L2 → L3 (leaf) gives Length 3.
                            int Length = 0;
                            GameObject Point = ParentPoint;
                            GameObject LastPoint = Point;

                            for (int i = 0; i < 100; i++)
                            {
                                if (LastPoint.transform.GetChild(0).gameObject.tag == "Chains")
                                {
                                    LastPoint = LastPoint.transform.GetChild(0).gameObject;
                                    Length = Length + 1;
                                    if(LastPoint.transform.childCount==0)
                                    {
                                        i = 100;
                                    }
                                }
                            }

                            Chains = new GameObject[Length];

                            // Fills the array top down along the same first-child path, so
                            // Chains[0] is the link just under the pivot. In the example it holds
                            // L1, L2 and L3.
                            for (int i = 0; i < Chains.Length; i++)
                            {
                                if (Point.transform.GetChild(0).gameObject.tag == "Chains")
                                {
                                    Chains[i] = Point.transform.GetChild(0).gameObject;
                                    Point = Chains[i];
                                }
                            }

                            animator.SetBool("ClimbIdle", true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles the contacts that need every physics step: stair entry from above, hide points,
    /// crates, the level-end trigger, the stair climb itself, crawl zones and slide effectors.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {

        // Holding down over a "ColliderToDown" trigger starts the downward stair entry toward the
        // stair's UpStairPath, 0.1 lower.
        if (other.name == "ColliderToDown")
        {
            if (CollideWithStair == false)
            {
                DownStairPaths = other.transform.root.transform.Find("UpStairPath").transform.position + new Vector3(0, -0.1f, 0);

                if (Input.GetAxis("Vertical") < -0.25f)
                {
                    StartCoroutine(DownStairAnim());
                }
            }
        }

        // Pressing up with no horizontal input on the ground starts hiding, and the player then
        // slides toward the hide point's x at 1 unit per second. Pressing down leaves only once
        // the sprite's alpha has reached 0.
        if (other.tag == "HidePoint")
        {
            if (CanHide)
            {
                if (grounded && Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") > 0)
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("InHide"))
                    {
                        animator.ResetTrigger("OutHideNow");
                        animator.SetTrigger("InHideNow");
                    }
                }

                if (animator.GetCurrentAnimatorStateInfo(0).IsName("InHide"))
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(other.transform.position.x, transform.position.y, transform.position.z), Time.deltaTime);
                }

                if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") < 0)
                {
                    if (transform.Find("Sprites").GetComponent<SpriteRenderer>().color.a == 0)
                    {
                        animator.ResetTrigger("InHideNow");
                        animator.SetTrigger("OutHideNow");
                    }
                }
            }
            else
            {
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("InHide"))
                {
                    animator.SetTrigger("TreeForceOut");
                }
            }
        }

        // A crate's trigger is a child of an object with a PhysicObjectMoveable whose Moveable
        // flag is read here. Pressing Interact while standing still enters the idle push pose
        // facing the crate.
        if (other.tag == "ColliderObjectMove")
        {
            if (other.transform.parent.GetComponent<PhysicObjectMoveable>().Moveable == true &&
                grounded && Input.GetButton("Interact") && velocity.x == 0 &&
                !animator.GetCurrentAnimatorStateInfo(0).IsName("PushAnimIdle")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("RunAnim")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("InHide")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("OutHide"))
            {
                animator.SetTrigger("PushAnimIdle");Debug.Log("Trigger PushAnimIdle 1");
                animator.ResetTrigger("PushAnim");Debug.Log("Trigger PushAnim 1");
                if (other.transform.parent.position.x > transform.position.x)
                {
                    spriteRenderer.flipX = false;
                }
                else
                {
                    spriteRenderer.flipX = true;
                }
            }
            else if (other.transform.parent.GetComponent<PhysicObjectMoveable>().Moveable == true &&
                grounded && Input.GetButton("Interact"))
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("InHide")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("OutHide"))
                {
                    if (!CollideWithMoveAbleObject)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath")
                           && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle")
                           && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove"))
                        {
                            CollideWithMoveAbleObject = true;
                        }
                    }

                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("RunAnim") ||
                        animator.GetCurrentAnimatorStateInfo(0).IsName("WalkAnim") ||
                        animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAnim"))
                    {
                        animator.SetTrigger("PushAnimIdle");Debug.Log("Trigger PushAnimIdle 2");
                    }

                    if (other.transform.parent.position.x > transform.position.x)
                    {
                        spriteRenderer.flipX = false;
                    }
                    else
                    {
                        spriteRenderer.flipX = true;
                    }


                    // Standing to the right of the crate and moving right pulls it. Moving left
                    // pushes it. A crate with Moveable false only gives the idle push pose. The
                    // mirror cases follow.
                    if (transform.position.x > other.transform.position.x && Input.GetAxis("Horizontal") > 0.25f && velocity.x > 0)
                    {
                        animator.SetTrigger("PullAnim");Debug.Log("Trigger PullAnim 1");
                    }
                    if (transform.position.x > other.transform.position.x && Input.GetAxis("Horizontal") < -0.25f && velocity.x < 0 &&
                        other.transform.parent.GetComponent<PhysicObjectMoveable>().Moveable == true)
                    {
                            animator.SetTrigger("PushAnim");Debug.Log("Trigger PushAnim 2");
                    }
                    else if (transform.position.x > other.transform.position.x && Input.GetAxis("Horizontal") < -0.25f && velocity.x < 0 &&
                        other.transform.parent.GetComponent<PhysicObjectMoveable>().Moveable == false)
                    {
                        animator.SetTrigger("PushAnimIdle");Debug.Log("Trigger PushAnimIdle 3");
                    }

                    if (transform.position.x < other.transform.position.x && Input.GetAxis("Horizontal") > 0.25f && velocity.x > 0 &&
                        other.transform.parent.GetComponent<PhysicObjectMoveable>().Moveable == true)
                    {
                        animator.SetTrigger("PushAnim");Debug.Log("Trigger PushAnim 3");
                    }
                    else if (transform.position.x < other.transform.position.x && Input.GetAxis("Horizontal") > 0.25f && velocity.x > 0 &&
                        other.transform.parent.GetComponent<PhysicObjectMoveable>().Moveable == false)
                    {
                        animator.SetTrigger("PushAnimIdle");Debug.Log("Trigger PushAnimIdle 4");
                    }

                    if (transform.position.x < other.transform.position.x && Input.GetAxis("Horizontal") < -0.25f && velocity.x < 0)
                    {
                        animator.SetTrigger("PullAnim");Debug.Log("Trigger PullAnim 2");
                    }
                }
            }
        }

        // Letting go of Interact inside the crate trigger releases the grip and returns to Idle,
        // unless hiding or holding breath.
        if (other.tag == "ColliderObjectMove" && CollideWithMoveAbleObject)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath")
                    && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle")
                    && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove")
                    && !animator.GetCurrentAnimatorStateInfo(0).IsName("InHide")
                    && !animator.GetCurrentAnimatorStateInfo(0).IsName("OutHide"))
            {
                if (!Input.GetButton("Interact"))
                {
                    CollideWithMoveAbleObject = false;
                    animator.SetTrigger("Idle");Debug.Log("Trigger Idle 1");
                }
            }
        }

        // This trigger deletes the saved spawn, so the next load starts fresh. It locks and stops
        // the player and disables the box collider of every "Dead"-tagged object.
        if (other.tag == "GameManager")
        {
            PlayerPrefs.DeleteKey("SpawnPosX");
            PlayerPrefs.DeleteKey("SpawnPosY");
            PlayerPrefs.DeleteKey("SpawnPosZ");
            Locked = true;
            PlayerMoving = false;
            GameObject[] Deads = GameObject.FindGameObjectsWithTag("Dead");
            if (Deads != null)
            {
                for (int i = 0; i < Deads.Length; i++)
                {
                    Deads[i].GetComponent<BoxCollider2D>().enabled = false;
                }
            }
        }

        // Stair handling runs only off ropes and only from the listed walking, jumping and
        // climbing states. Each stair has two children: UpStairPath marks the top and
        // DownStairPath is used for the entry and release heights.
        if (other.tag == "StairsRight" && PivotPoint == null)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("StartClimbStair")||
                animator.GetCurrentAnimatorStateInfo(0).IsName("StartDownStair")||
                animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAnim")||
                animator.GetCurrentAnimatorStateInfo(0).IsName("WalkAnim")||
                animator.GetCurrentAnimatorStateInfo(0).IsName("RunAnim") ||
                animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping")||
                animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle")||
                animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStair")||
                animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairDone2")||
                animator.GetCurrentAnimatorStateInfo(0).IsName("CatchStairJumping"))
            {
                // Within 0.18 above the top, while the top's collider is on, DistanceWithUpStair
                // reports the height above it. Standing 0.05 above gives 0.05. A jump landing
                // there without Jump held triggers StartDownStairOnce.
                if (transform.position.y > other.transform.Find("UpStairPath").transform.position.y &&
                    transform.position.y < other.transform.Find("UpStairPath").transform.position.y + 0.18f && other.transform.Find("UpStairPath").GetComponent<BoxCollider2D>().enabled == true)
                {
                    animator.SetFloat("DistanceWithUpStair", transform.position.y - other.transform.Find("UpStairPath").transform.position.y);
                    Debug.Log((transform.position.y - other.transform.Find("UpStairPath").transform.position.y));

                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping")&& !Input.GetButton("Jump"))
                    {
                        animator.SetTrigger("StartDownStairOnce"); Debug.Log("j1");
                    }
                }
                else if (transform.position.y < other.transform.Find("UpStairPath").transform.position.y)
                {
                    animator.SetFloat("DistanceWithUpStair", 0);
                }
                else
                {
                    animator.SetFloat("DistanceWithUpStair", 0);
                }

                // With the top's collider disabled, a climb that rises above it is snapped onto
                // the top point.
                if (transform.position.y > other.transform.Find("UpStairPath").transform.position.y &&
                    other.transform.Find("UpStairPath").GetComponent<BoxCollider2D>().enabled == false &&
                    !Input.GetButton("Jump"))
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStair"))
                    {
                        transform.position = new Vector3(other.transform.Find("UpStairPath").transform.position.x, other.transform.Find("UpStairPath").transform.position.y, transform.position.z);
                    }
                }

                // Pressing up on the ground below both marks attaches the player to the stair when
                // permission allows: the stair key is set, the body is stopped and made kinematic,
                // StartClimbStair plays and competing triggers are reset. The x snap to the stair
                // happens even without permission.
                if (Input.GetAxis("Vertical") > 0.25f && grounded)
                {
                    if (transform.position.y < other.transform.Find("DownStairPath").transform.position.y)
                    {
                        if (transform.position.y < other.transform.Find("UpStairPath").transform.position.y)
                        {
                            if (ClimbStairPermission && CollideWithStair == false)
                            {
                                CollideWithStair = true;
                                PlayerPrefs.SetInt("CollideWithStair", 1);
                                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                                Debug.Log("j17");
                                if (GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Kinematic)
                                {
                                    GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                                    Debug.Log("j16");
                                }

                                if(!animator.GetCurrentAnimatorStateInfo(0).IsName("StartClimbStair"))
                                {
                                    animator.SetTrigger("StartClimbStair");Debug.Log("j1");
                                }
                                
                                animator.ResetTrigger("StartDownStair");
                                animator.ResetTrigger("Idle");
                                animator.ResetTrigger("Jump");
                            }


                                transform.position = new Vector3(other.transform.position.x, transform.position.y, transform.position.z);
                        }
                    }
                }

                // The downward twin: pressing down on the ground above both marks attaches the
                // player and snaps x, but sets no animation trigger of its own.
                if (Input.GetAxis("Vertical") < -0.25f && grounded)
                {

                    if (transform.position.y > other.transform.Find("DownStairPath").transform.position.y)
                    {
                        if (transform.position.y > other.transform.Find("UpStairPath").transform.position.y)
                        {
                            if (ClimbStairPermission && CollideWithStair == false)
                            {
                                CollideWithStair = true;
                                PlayerPrefs.SetInt("CollideWithStair", 1);
                                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                                Debug.Log("j15");
                                if (GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Kinematic)
                                {
                                    GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                                    Debug.Log("j14");
                                }

                                animator.ResetTrigger("StartDownStair");
                                animator.ResetTrigger("Idle");
                                animator.ResetTrigger("Jump");
                            }
                                transform.position = new Vector3(other.transform.position.x, transform.position.y, transform.position.z); 
                        }
                    }
                }

                // A jump can catch the stair when |velocity.y| / maxSpeed is below 2, which is
                // under 14 with maxSpeed 7, and the body lies between the two marks. The catch
                // stops the body, snaps x and plays CatchStair.
                if (Mathf.Abs(velocity.y) / maxSpeed < 2)
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping") ||
                        animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStair"))
                    {
                        if (!grounded)
                        {
                            if (transform.position.y > other.transform.Find("DownStairPath").transform.position.y)
                            {
                                if (transform.position.y < other.transform.Find("UpStairPath").transform.position.y)
                                {
                                    if (!Input.GetButton("Jump")&& ClimbStairPermission && CollideWithStair == false)
                                    {
                                        CollideWithStair = true;
                                        PlayerPrefs.SetInt("CollideWithStair", 1); Debug.Log("j13");
                                        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                                        if (GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Kinematic)
                                        {
                                            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; Debug.Log("j12");
                                        }
                                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("CatchStairJumping"))
                                        {
                                            animator.SetTrigger("CatchStair");Debug.Log("j3");
                                        }

                                        if (transform.position.x != other.transform.position.x)
                                        {
                                            transform.position = new Vector3(other.transform.position.x, transform.position.y, transform.position.z);
                                        }

                                        animator.ResetTrigger("StartDownStair");
                                        animator.ResetTrigger("Idle");
                                        animator.ResetTrigger("Jump");
                                    }
                                }
                            }
                        }
                    }
                }

                // Climbing up past 0.17 above the top releases the stair. Permission returns after
                // 0.5 s.
                if (Input.GetAxis("Vertical") > 0.25f && other.transform.Find("UpStairPath").GetComponent<BoxCollider2D>().enabled == true && !grounded)
                {
                    if (transform.position.y > other.transform.Find("DownStairPath").transform.position.y)
                    {
                        if (transform.position.y > other.transform.Find("UpStairPath").transform.position.y + 0.17f && !Input.GetButton("Jump") )
                        {
                            CollideWithStair = false;
                            ClimbStairPermission = false; StartCoroutine(ClimbStairPermissionTrueDelay());
                            PlayerPrefs.SetInt("CollideWithStair", 0);
                            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; Debug.Log("j10");
                        }
                    }
                }

                // Climbing down below the lower mark releases the stair. It starts StartDownStair
                // only when there is no horizontal input.
                if (Input.GetAxis("Vertical") < -0.25f && !grounded)
                {
                    if (transform.position.y < other.transform.Find("DownStairPath").transform.position.y)
                    {
                        if (transform.position.y < other.transform.Find("UpStairPath").transform.position.y + 0.17f && !Input.GetButton("Jump"))
                        {
                            CollideWithStair = false;
                            ClimbStairPermission = false; StartCoroutine(ClimbStairPermissionTrueDelay());
                            PlayerPrefs.SetInt("CollideWithStair", 0);
                            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("StartDownStair")
                                        && Input.GetAxis("Horizontal") == 0)
                            {
                                animator.SetTrigger("StartDownStair"); Debug.Log("j2");
                            }
                                Debug.Log("j11");
                        }
                    }
                }

                // When the key says no stair, leaves a ledge or rope hold is active, a down press
                // in the air 0.1 below the lower mark gives a small hop of 7 / 30 ≈ 0.23 unless
                // Jumping already plays.
                if (Input.GetAxis("Vertical") < -0.25f && PlayerPrefs.GetInt("CollideWithStair") == 0 && !grounded)
                {
                    if (transform.position.y < other.transform.Find("DownStairPath").transform.position.y-0.1f)
                    {
                        if (transform.position.y < other.transform.Find("UpStairPath").transform.position.y + 0.17f)
                        {
                            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                            {
                                animator.SetTrigger("Jump");
                                velocity.y = jumpTakeOffSpeed / 30;
                            }
                        }
                    }
                }

                // Holding down on the stair moves the body down 1/3 unit per second. If Jumping is
                // still current, the animator goes to ClimbStairIdle with velocityY zeroed.
                if (CollideWithStair && Input.GetAxis("Vertical") < -0.25f && !grounded && !Input.GetButton("Jump"))
                {
                    animator.SetTrigger("ClimbStair");Debug.Log("j4");
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                    {
                        animator.SetFloat("velocityY", 0);
                        animator.SetTrigger("ClimbStairIdle");Debug.Log("j5");
                    }


                    transform.position = Vector3.MoveTowards(transform.position,
                        transform.position - new Vector3(0, 1, 0), Time.deltaTime / 3);
                }

                // The upward twin, at the same speed.
                if (CollideWithStair && Input.GetAxis("Vertical") > 0.25f && !grounded && !Input.GetButton("Jump"))
                {
                    animator.SetTrigger("ClimbStair");
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                    {
                        animator.SetFloat("velocityY", 0);
                        animator.SetTrigger("ClimbStairIdle");Debug.Log("j7");
                    }


                    transform.position = Vector3.MoveTowards(transform.position,
                        transform.position + new Vector3(0, 1, 0), Time.deltaTime / 3);
                }

                // With no vertical input at or below the top, the climber settles into
                // ClimbStairIdle.
                if (CollideWithStair && Input.GetAxis("Vertical") == 0 && !grounded)
                {
                    if(transform.position.y- other.transform.Find("UpStairPath").transform.position.y <= 0)
                    {
                        if(!animator.GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle"))
                        {
                            animator.SetTrigger("ClimbStairIdle");Debug.Log("j8");
                        }
                    }
                }

                // Holding Jump anywhere in the stair trigger, outside Jumping, releases the stair
                // with the longer 0.75 s permission delay. Only an airborne player gets the
                // take-off of 4.
                if (Input.GetButton("Jump"))
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
                    {
                        CollideWithStair = false;
                        ClimbStairPermission = false; StartCoroutine(ClimbStairPermissionJumpTrueDelay());
                        PlayerPrefs.SetInt("CollideWithStair", 0);
                        animator.SetFloat("velocityY", 0);
                        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                        animator.SetTrigger("Jump");Debug.Log("j9");
                        if (grounded == false)
                        {
                            velocity.y = jumpTakeOffSpeed / 1.75f;
                        }
                    }
                }
            }
        }

        // Crawl zones drive the crawl states: entering them on the ground starts Crawl, horizontal
        // input moves between CrawlIdle and CrawlMove, and leaving them stands the player up in
        // OnTriggerExit2D.
        if (other.tag == "ColliderCrawl")
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlUp")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlIdle")
                && !animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls")
                && grounded)
            {
                animator.SetTrigger("Crawl");
            }
        }

        if (other.tag == "ColliderCrawl" && Input.GetAxis("Horizontal") != 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlIdle"))
            {
                animator.SetTrigger("CrawlMove");
            }
        }

        if (other.tag == "ColliderCrawl" && Input.GetAxis("Horizontal") == 0)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove"))
            {
                animator.SetTrigger("CrawlIdle");
            }
        }

        // A sliding effector starts Slide on the ground and ends eye closing.
        if (other.tag == "Effector" && other.name == "EffectorSliding"&&grounded)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Slide"))
            {
                animator.SetTrigger("Slide");
                if(DontLook)
                {
                    DontLook = false;
                }
            }
        }

        // Each physics step on a slide adds Time.deltaTime × 2 to the rightward speed, about 2
        // units per second of contact. The constraints freeze y and rotation. EffectorSliding2
        // pushes left the same way, but starts no Slide itself.
        if (other.tag == "Effector" && other.name == "EffectorSliding"&&grounded && !CollideWithStair&&Input.GetAxis("Jump")==0)
        {
            GetComponent<Rigidbody2D>().velocity += new Vector2(Time.deltaTime * 2, 0);
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
            GetComponent<Rigidbody2D>().constraints |= RigidbodyConstraints2D.FreezeRotation;
        }

        if (other.tag == "Effector" && other.name == "EffectorSliding2" && grounded && !CollideWithStair && Input.GetAxis("Jump") == 0)
        {
            GetComponent<Rigidbody2D>().velocity += new Vector2(-Time.deltaTime * 2, 0);
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
            GetComponent<Rigidbody2D>().constraints |= RigidbodyConstraints2D.FreezeRotation;
        }
    }

    /// <summary>
    /// Leaving a crate, crawl zone or slide ends the matching state.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "ColliderObjectMove" && CollideWithMoveAbleObject)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreath")
                    && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathIdle")
                    && !animator.GetCurrentAnimatorStateInfo(0).IsName("HoldBreathMove")
                    && !animator.GetCurrentAnimatorStateInfo(0).IsName("InHide")
                    && !animator.GetCurrentAnimatorStateInfo(0).IsName("OutHide"))
            {
                CollideWithMoveAbleObject = false;
                animator.SetTrigger("Idle");Debug.Log("ExitBox");
            }
        }

        // Each of the three crawl states gets its own check, so any of them leads to CrawlUp when
        // the zone is left on the ground.
        if (other.tag == "ColliderCrawl")
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove") && grounded)
            {
                animator.SetTrigger("CrawlUp");
            }
        }

        if (other.tag == "ColliderCrawl")
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlIdle") && grounded)
            {
                animator.SetTrigger("CrawlUp");
            }
        }

        if (other.tag == "ColliderCrawl")
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls") && grounded)
            {
                animator.SetTrigger("CrawlUp");
            }
        }

        // Leaving a slide returns to Idle on the ground or to Jump in the air.
        if (other.tag == "Effector" && other.name == "EffectorSliding")
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Slide") && grounded)
            {
                animator.SetTrigger("Idle");
            }
        }

        if (other.tag == "Effector" && other.name == "EffectorSliding")
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Slide") && !grounded)
            {
                animator.SetTrigger("Jump");
            }
        }
    }
    /// <summary>
    /// Clears stair permission after 0.5 s.
    /// </summary>
    private System.Collections.IEnumerator ClimbStairPermissionFalseDelay()
    {
        yield return new WaitForSeconds(0.5f);
        ClimbStairPermission = false;
    }
    /// <summary>
    /// Restores stair permission 0.5 s after an ordinary release.
    /// </summary>
    private System.Collections.IEnumerator ClimbStairPermissionTrueDelay()
    {
        yield return new WaitForSeconds(0.5f);
        ClimbStairPermission = true;
    }

    /// <summary>
    /// Restores stair permission 0.75 s after a release by jumping.
    /// </summary>
    private System.Collections.IEnumerator ClimbStairPermissionJumpTrueDelay()
    {
        yield return new WaitForSeconds(0.75f);
        ClimbStairPermission = true;
    }

    /// <summary>
    /// Starts a downward stair entry. It sets ClimbStairIdle, attaches the player to the stair if
    /// not already attached, then walks the body to DownStairPaths one axis at a time.
    /// </summary>
    private System.Collections.IEnumerator DownStairAnim()
    {
        animator.SetTrigger("ClimbStairIdle");
        if (CollideWithStair == false)
        {
            CollideWithStair = true;
            PlayerPrefs.SetInt("CollideWithStair", 1);
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            Debug.Log("Stair 19");
            if (GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Kinematic)
            {
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                Debug.Log("Stair 20");
            }
        }

        // DownStairAnim sets CollideWithStair before its first yield, so the OnTriggerStay2D check
        // fails on the next frame. Holding down therefore starts this coroutine only once.
        // The loop compares floats for exact equality. This ends only because Vector3.MoveTowards
        // returns the target exactly once it is within one step. The x alignment runs to
        // completion after each vertical step, and the vertical movement is 1 unit per second.
        while (transform.position.y != DownStairPaths.y)
        {
            yield return new WaitForSeconds(0);
            transform.position = Vector3.MoveTowards(transform.position,
                new Vector3(transform.position.x,
                DownStairPaths.y,
                transform.position.z), Time.deltaTime);
            Debug.Log("Stair 21");

            while (transform.position.x != DownStairPaths.x)
            {
                yield return new WaitForSeconds(0);
                transform.position = Vector3.MoveTowards(transform.position,
                    new Vector3(DownStairPaths.x,
                    transform.position.y,
                    transform.position.z), Time.deltaTime);
                Debug.Log("Stair 22");
            }
        }
    }
    /// <summary>
    /// The splash is moved to the player's x and toggled off and on, so it plays again on each
    /// drowning. The sprite hides at once, and after 1 s the Death trigger and flag are set
    /// directly, without DelayDeath.
    /// </summary>
    private System.Collections.IEnumerator Drown(GameObject SplashDrown)
    {
        SplashDrown.transform.position = new Vector3(transform.position.x, SplashDrown.transform.position.y, SplashDrown.transform.position.z);
        SplashDrown.SetActive(false); SplashDrown.SetActive(true);
        transform.Find("Sprites").gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        animator.SetTrigger("Death");
        Death = true;
    }

    /// <summary>
    /// Hides the sprite 0.1 s after a death on the plank object, after that object was moved to the
    /// "Front" sorting layer.
    /// </summary>
    private System.Collections.IEnumerator SlowDisappearForPlankStageDemo()
    {
        yield return new WaitForSeconds(0.1f);
        transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled = false;
    }
    /// <summary>
    /// This is a public version of the Jump-held stair release in OnTriggerStay2D, with the same
    /// 0.75 s permission delay.
    /// </summary>
    public void ReleaseFromStair()
    {
        CollideWithStair = false;
        ClimbStairPermission = false; StartCoroutine(ClimbStairPermissionJumpTrueDelay());
        PlayerPrefs.SetInt("CollideWithStair", 0);
        animator.SetFloat("velocityY", 0);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        animator.SetTrigger("Jump"); Debug.Log("j9");
        // Only an airborne player gets the take-off. A grounded one just starts the Jump
        // animation.
        if (grounded == false)
        {
            velocity.y = jumpTakeOffSpeed / 1.75f;
        }
    }

    /// <summary>
    /// A public form of the slide jump in ComputeVelocity without the button check. It does nothing
    /// outside Slide or while on a stair.
    /// </summary>
    public void PlayerJump()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Slide") && !CollideWithStair)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlMove")&&
                !animator.GetCurrentAnimatorStateInfo(0).IsName("Crawls")&&
                !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlUp")&&
                !animator.GetCurrentAnimatorStateInfo(0).IsName("CrawlIdle"))
            {
                velocity.y = jumpTakeOffSpeed / 1.75f;
                animator.SetTrigger("Jump");
            }
        }
    }

    /// <summary>
    /// Detaches from any rope at once, like the rope jump. After 1 s it clears a stair key of 1.
    /// After 2 more seconds it makes the box collider solid again and sets Death, which leads to
    /// the reload.
    /// </summary>
    public System.Collections.IEnumerator DelayDeath()
    {
        if (PivotPoint != null)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            PlayerPrefs.SetInt("CollideWithStair", 0);
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; 
            PivotPoint = null;
            ParentPoint = null;
            gameObject.GetComponent<HingeJoint2D>().connectedBody = null;

            transform.parent = null;
            if (Chains != null)
            {
                Chains = null;
            }
            transform.rotation = Quaternion.Euler(0, 0, 0);
            animator.SetBool("ClimbIdle", false);
            ClimbStairPermission = true; StartCoroutine(DestroyHingeJoint());
        }

        yield return new WaitForSeconds(1f);
        if (PlayerPrefs.GetInt("CollideWithStair") == 1)
        {
            PlayerPrefs.SetInt("CollideWithStair", 0);
        }

        yield return new WaitForSeconds(2f);
        if(transform.GetComponent<BoxCollider2D>().isTrigger)
        {
            transform.GetComponent<BoxCollider2D>().isTrigger = false;
        }
        Death = true;
    }

    /// <summary>
    /// Detaches from any rope like DelayDeath, then sets Death after 1 s. It does not touch the
    /// stair key or the box collider, which DeathByBall disabled rather than turned into a trigger.
    /// </summary>
    public System.Collections.IEnumerator DelayDeathBall()
    {
        if (PivotPoint != null)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            PlayerPrefs.SetInt("CollideWithStair", 0);
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            PivotPoint = null;
            ParentPoint = null;
            gameObject.GetComponent<HingeJoint2D>().connectedBody = null;

            transform.parent = null;
            if (Chains != null)
            {
                Chains = null;
            }
            transform.rotation = Quaternion.Euler(0, 0, 0);
            animator.SetBool("ClimbIdle", false);
            ClimbStairPermission = true; StartCoroutine(DestroyHingeJoint());
        }

        yield return new WaitForSeconds(1f);

        Death = true;
    }

    /// <summary>
    /// Turns the player to face the other way before the death animation plays.
    /// </summary>
    public void DeathByHideAndSeekGhost()
    {
        if (!spriteRenderer.flipX)
        {
            spriteRenderer.flipX = true;
        }
        else
        {
            spriteRenderer.flipX = false;
        }
        animator.SetTrigger("DeadHideAndSeek");
        PlayerMoving = false;
        DeathSound = true;
        StartCoroutine(DelayDeath());
    }

    void OnCollisionEnter2D(Collision2D hit)
    {
        // Touching a "wheel plat" parents the player to it so it carries the player. Leaving it
        // unparents in OnCollisionExit2D.
        if (hit.gameObject.tag == "wheel plat" && transform.parent != hit.transform)
        {
            transform.parent = hit.transform;
        }

        // Contact with a "PlayerStopMoving" object takes control away until something sets
        // PlayerMoving back.
        if (hit.gameObject.tag == "PlayerStopMoving")
        {
            PlayerMoving = false;
        }

        // Deaths from "Dead" colliders are skipped while Death plays, under GodMode or once Death
        // is set. The hit object is retagged "Untagged", so it cannot trigger again.
        if (hit.gameObject.tag == "Dead")
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Death") && GodMode == false && Death==false)
            {
                // This object gives a death that depends on facing. The body is pushed 0.1 away
                // from it: left when facing right and right when facing left.
                if (hit.gameObject.name == "DeadTriggerPocong")
                {
                    if (spriteRenderer.flipX == false)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("DeadPocongRight"))
                        {
                            animator.SetTrigger("DeadPocongRight");
                            Debug.Log("TriggerDeath4 = " + hit.gameObject.name);
                            PlayerMoving = false;
                            PlayerPrefs.SetInt("CollideWithStair", 1);
                            transform.GetComponent<BoxCollider2D>().isTrigger = true;
                            hit.gameObject.tag = "Untagged";
                            DeathSound = true;
                            transform.position -= new Vector3(0.1f, 0, 0);
                            StartCoroutine(DelayDeath());
                        }
                    }

                    if (spriteRenderer.flipX == true)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("DeadPocongLeft"))
                        {
                            animator.SetTrigger("DeadPocongLeft");
                            Debug.Log("TriggerDeath4 = " + hit.gameObject.name);
                            PlayerMoving = false;
                            PlayerPrefs.SetInt("CollideWithStair", 1);
                            transform.GetComponent<BoxCollider2D>().isTrigger = true;
                            hit.gameObject.tag = "Untagged";
                            DeathSound = true;
                            transform.position += new Vector3(0.1f, 0, 0);
                            StartCoroutine(DelayDeath());
                        }
                    }
                }
                else
                {
                    animator.SetTrigger("Death");
                    Debug.Log("TriggerDeath4 = " + hit.gameObject.name);
                    PlayerMoving = false;
                    PlayerPrefs.SetInt("CollideWithStair", 1);
                    transform.GetComponent<BoxCollider2D>().isTrigger = true;
                    hit.gameObject.tag = "Untagged";
                    // A hit whose root object is named "planks2" brings that object to the "Front"
                    // layer and hides the player 0.1 s later.
                    if (hit.transform.root.gameObject.name == "planks2")
                    {
                        hit.transform.root.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Front";
                        StartCoroutine(SlowDisappearForPlankStageDemo());
                    }
                    DeathSound = true;
                    StartCoroutine(DelayDeath());
                }

                // The cleanup after a death turns off every stair collider, detaches from any
                // stair and rope, destroys the hinge and drops the ledge grab. The collision stay
                // and exit handlers start the same deaths without this cleanup.
                Stair_Collider = GameObject.FindGameObjectsWithTag("StairsRight");
                for (int i = 0; i < Stair_Collider.Length; i++)
                {
                    Stair_Collider[i].GetComponent<BoxCollider2D>().enabled = false;
                }

                if (CollideWithStair)
                {
                    CollideWithStair = false;
                    ClimbStairPermission = false;
                    PlayerPrefs.SetInt("CollideWithStair", 0);
                    Debug.Log("CollideWithStair2");

                    if (DownStairAlign.x != 0)
                    {
                        DownStairAlign = Vector3.zero;
                        Debug.Log("DownStairAlign");
                    }
                }

                if (GetComponent<HingeJoint2D>() != null)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; Debug.Log("kinematic1");
                    PivotPoint = null;
                    ParentPoint = null;
                    gameObject.GetComponent<HingeJoint2D>().connectedBody = null;
                    if (Chains != null)
                    {
                        Chains = null;
                    }
                    transform.rotation = Quaternion.Euler(0, 0, 0);
                    animator.SetBool("ClimbIdle", false);

                    Destroy(GetComponent<HingeJoint2D>());
                }

                if (transform.Find("ColliderHangingRight").GetComponent<CircleCollider2D>().enabled == true)
                {
                    transform.Find("ColliderHangingRight").GetComponent<CircleCollider2D>().enabled = false;
                }
                if (HangingGameObject != null)
                {
                    HangingGameObject = null;
                }

                if (transform.Find("ColliderHangingLeft").GetComponent<CircleCollider2D>().enabled == true)
                {
                    transform.Find("ColliderHangingLeft").GetComponent<CircleCollider2D>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Repeats the death check from OnCollisionEnter2D for bodies already touching, so a contact
    /// that began under GodMode or before a guard cleared still kills later.
    /// </summary>
    void OnCollisionStay2D(Collision2D hit)
    {
        if (hit.gameObject.tag == "Dead")
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Death") && GodMode == false && Death == false)
            {
                if (hit.gameObject.name == "DeadTriggerPocong")
                {
                    if (spriteRenderer.flipX == false)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("DeadPocongRight"))
                        {
                            animator.SetTrigger("DeadPocongRight");
                            Debug.Log("TriggerDeath4 = " + hit.gameObject.name);
                            PlayerMoving = false;
                            PlayerPrefs.SetInt("CollideWithStair", 1);
                            transform.GetComponent<BoxCollider2D>().isTrigger = true;
                            hit.gameObject.tag = "Untagged";
                            DeathSound = true;
                            transform.position -= new Vector3(0.1f, 0, 0);
                            StartCoroutine(DelayDeath());
                        }
                    }

                    if (spriteRenderer.flipX == true)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("DeadPocongLeft"))
                        {
                            animator.SetTrigger("DeadPocongLeft");
                            Debug.Log("TriggerDeath4 = " + hit.gameObject.name);
                            PlayerMoving = false;
                            PlayerPrefs.SetInt("CollideWithStair", 1);
                            transform.GetComponent<BoxCollider2D>().isTrigger = true;
                            hit.gameObject.tag = "Untagged";
                            DeathSound = true;
                            transform.position += new Vector3(0.1f, 0, 0);
                            StartCoroutine(DelayDeath());
                        }
                    }
                }
                else
                {
                    animator.SetTrigger("Death");
                    Debug.Log("TriggerDeath4 = " + hit.gameObject.name);
                    PlayerMoving = false;
                    PlayerPrefs.SetInt("CollideWithStair", 1);
                    transform.GetComponent<BoxCollider2D>().isTrigger = true;
                    hit.gameObject.tag = "Untagged";
                    if (hit.transform.root.gameObject.name == "planks2")
                    {
                        hit.transform.root.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Front";
                        StartCoroutine(SlowDisappearForPlankStageDemo());
                    }
                    DeathSound = true;
                    StartCoroutine(DelayDeath());
                }
            }
        }
    }
    /// <summary>
    /// Leaving a "wheel plat" unparents the player. Leaving a "Dead" collider runs the same death
    /// check as entering it.
    /// </summary>
    void OnCollisionExit2D(Collision2D hit)
    {
        if (hit.gameObject.tag == "wheel plat" && transform.parent != null)
        {
            transform.parent = null;
        }

        if (hit.gameObject.tag == "Dead")
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Death") && GodMode == false && Death == false)
            {
                if (hit.gameObject.name == "DeadTriggerPocong")
                {
                    if (spriteRenderer.flipX == false)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("DeadPocongRight"))
                        {
                            animator.SetTrigger("DeadPocongRight");
                            Debug.Log("TriggerDeath4 = " + hit.gameObject.name);
                            PlayerMoving = false;
                            PlayerPrefs.SetInt("CollideWithStair", 1);
                            transform.GetComponent<BoxCollider2D>().isTrigger = true;
                            hit.gameObject.tag = "Untagged";
                            DeathSound = true;
                            transform.position -= new Vector3(0.1f, 0, 0);
                            StartCoroutine(DelayDeath());
                        }
                    }

                    if (spriteRenderer.flipX == true)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("DeadPocongLeft"))
                        {
                            animator.SetTrigger("DeadPocongLeft");
                            Debug.Log("TriggerDeath4 = " + hit.gameObject.name);
                            PlayerMoving = false;
                            PlayerPrefs.SetInt("CollideWithStair", 1);
                            transform.GetComponent<BoxCollider2D>().isTrigger = true;
                            hit.gameObject.tag = "Untagged";
                            DeathSound = true;
                            transform.position += new Vector3(0.1f, 0, 0);
                            StartCoroutine(DelayDeath());
                        }
                    }
                }
                else
                {
                    animator.SetTrigger("Death");
                    Debug.Log("TriggerDeath4 = " + hit.gameObject.name);
                    PlayerMoving = false;
                    PlayerPrefs.SetInt("CollideWithStair", 1);
                    transform.GetComponent<BoxCollider2D>().isTrigger = true;
                    hit.gameObject.tag = "Untagged";
                    if (hit.transform.root.gameObject.name == "planks2")
                    {
                        hit.transform.root.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Front";
                        StartCoroutine(SlowDisappearForPlankStageDemo());
                    }
                    DeathSound = true;
                    StartCoroutine(DelayDeath());
                }
            }
        }
    }


    /// <summary>
    /// Shows the first run puff and hides the second, so the two alternate. The puff is placed at
    /// the offset mirrored for the facing, then unparented so it stays behind. Nothing is shown
    /// while the sprite is disabled.
    /// </summary>
    public void DustRun1()
    {
        if (spriteRenderer.enabled)
        {
            RunDust2.SetActive(false);
            RunDust1.transform.parent = transform;
            if (spriteRenderer.flipX == false)
            {
                RunDust1.transform.localPosition = OriPosRunDust1;
            }
            else
            {
                RunDust1.transform.localPosition = new Vector3(-OriPosRunDust1.x, OriPosRunDust1.y, OriPosRunDust1.z);
            }
            RunDust1.SetActive(true);
            RunDust1.transform.parent = null;
        }
    }
    /// <summary>
    /// The twin of DustRun1 for the second puff.
    /// </summary>
    public void DustRun2()
    {
        if (spriteRenderer.enabled)
        {
            RunDust1.SetActive(false);
            RunDust2.transform.parent = transform;
            if (spriteRenderer.flipX == false)
            {
                RunDust2.transform.localPosition = OriPosRunDust2;
            }
            else
            {
                RunDust2.transform.localPosition = new Vector3(-OriPosRunDust2.x, OriPosRunDust2.y, OriPosRunDust2.z);
            }
            RunDust2.SetActive(true);
            RunDust2.transform.parent = null;
        }
    }
}
