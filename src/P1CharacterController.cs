/*
 * Drives a 2D player character from keyboard, mouse or touch and on-screen button input.
 * FixedUpdate turns input into horizontal velocity, facing and walk, run or idle animation
 * triggers. Update handles jumping, the wake-up input lock and the ledge-hanging pose. Trigger
 * callbacks keep the grounded flag and hanging anchor current and start a death, which freezes
 * input through the shared Dead flag until the Respawn or Titles coroutine returns the body to the
 * spawn point captured in Start. Behaviour is gated by the Animator's current state names in layer
 * 0, and a black overlay image is scaled in or out by a toggle flipped from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P1CharacterController : MonoBehaviour
{
    /// <summary>
    /// FixedUpdate divides this by 20 for walking and by 10 with LeftControl held; for example,
    /// maxSpeed 20 and full input give 1 unit per second walking and 2 running.
    /// </summary>
    public float maxSpeed = 0.01f;
    /// <summary>
    /// Force used once per jump and once for the upward pop at death; with the default force mode a
    /// single AddForce call lasts one physics step.
    /// </summary>
    public float JumpMax;
    Rigidbody2D Rigid;
    public bool grounded = false;
    public bool Running = false;
    public GameObject DontLookBlackImage;
    public bool DontLookBlackImageBool;
    /// <summary>
    /// Captured in Start; both death coroutines teleport back here.
    /// </summary>
    Vector3 SpawnPos;
    /// <summary>
    /// While true, FixedUpdate skips all movement, and Update skips the jump and lock-timer block.
    /// </summary>
    bool Dead;
    bool facingRight = true;
    public float move;
    public float moveTouch;
    public AudioSource FootStep;
    public GameObject Title;
    public string ColliderTo;
    /// <summary>
    /// Seconds before input is accepted; Update zeroes it as soon as the Animator is not in WakeUp.
    /// </summary>
    float LockMovementTimer;
    public BoxCollider2D P1BoxCollider2D;
    public Vector3 UpHangingTarget;
    /// <summary>
    /// Position of the last Hanging trigger entered; the HangingIdle pose is pinned near it.
    /// </summary>
    public Vector3 HangingVector3;
    Animator _animator;

    // Start is called before the first frame update
    void Start()
    {
        P1BoxCollider2D = GetComponent<BoxCollider2D>();
        LockMovementTimer = 7f;
        Rigid = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        SpawnPos = gameObject.transform.position;
        Dead = false;
        Title.transform.localScale = new Vector3(1f, 1f, 1f);
        Title.SetActive(false);
        // Starting at scale 5 puts the overlay above the 4 threshold used in FixedUpdate, so it
        // begins hidden.
        DontLookBlackImage.transform.localScale = new Vector3(5f, 5f, 1f);
        DontLookBlackImageBool = false;
    }

    void FixedUpdate()
    {
        if (Dead == false)
        {
            if (DontLookBlackImageBool == false && Dead == false)
            {
                // Lerp factor 0.1 per fixed step: toggled on from 5, the scale goes 4.505, 4.06,
                // 3.66, so the image turns active on the third step and keeps shrinking toward
                // 0.05.
                DontLookBlackImage.transform.localScale = Vector3.Lerp(DontLookBlackImage.transform.localScale, new Vector3(5f, 5f, 1f), 0.1f);
            }
            else if (Dead == false)
            {
                DontLookBlackImage.transform.localScale = Vector3.Lerp(DontLookBlackImage.transform.localScale, new Vector3(0.05f, 0.05f, 1f), 0.1f);
            }
            else
            {
                DontLookBlackImage.transform.localScale = new Vector3(5f, 5f, 1f);
            }

            // Visibility follows the scale rather than the toggle, so the overlay stays visible
            // while growing back and disappears only once past 4.
            if (DontLookBlackImage.transform.localScale.x > 4f)
            {
                DontLookBlackImage.SetActive(false);
            }
            else
            {
                DontLookBlackImage.SetActive(true);
            }

            // Death by falling is checked inside this block, so it is not detected while movement
            // is still locked.
            if (LockMovementTimer <= 0)
            {
                // Keyboard input is read when there are no touches or the left mouse button is up;
                // while a touch is held, the direction set by the on-screen buttons (moveTouch) is
                // read instead.
                if (Input.touchCount == 0 || Input.GetMouseButton(0) == false || moveTouch != 0)
                {
                    // While kinematic (hanging), move keeps its last value and no velocity is
                    // written, so the pose set in Update is not pushed around.
                    if (Rigid.bodyType == RigidbodyType2D.Dynamic)
                    {
                        move = Input.touchCount == 0 || Input.GetMouseButton(0) == false ? Input.GetAxis("Horizontal") : moveTouch;
                    }

                    if (move == 0)
                    {
                        // Holding Space suppresses the idle trigger and the footstep pause, so a
                        // jump in progress is not overridden.
                        if (Input.GetKey(KeyCode.Space) == false)
                        {
                            if (grounded == true)
                            {
                                _animator.SetTrigger("Idle");
                            }

                            if (FootStep.isPlaying)
                            {
                                FootStep.Pause();
                            }
                        }
                    }
                    else
                    {
                        if (Input.GetKey(KeyCode.Space) == false)
                        {
                            if (Input.GetKey(KeyCode.LeftControl) == false)
                            {
                                if (grounded == true)
                                {
                                    // Checking the current state first avoids re-firing Walk every
                                    // step, which would keep restarting the transition.
                                    if (!(_animator.GetCurrentAnimatorStateInfo(0).IsName("WalkAnim")))
                                    {
                                        _animator.SetTrigger("Walk");
                                    }

                                }
                            }
                            else if (grounded == true)
                            {
                                if (!(_animator.GetCurrentAnimatorStateInfo(0).IsName("RunAnim")))
                                {
                                    _animator.SetTrigger("Run");
                                }
                            }
                        }

                        // Footsteps start only on the ground; they pause again once move returns
                        // to 0 without Space.
                        if (FootStep.isPlaying == false && grounded == true)
                        {
                            FootStep.Play();
                        }
                    }

                    // Flip toggles facing, so it is called only when the sign of move disagrees
                    // with facingRight; a move of 0 keeps the current facing.
                    if (move > 0 && !facingRight)
                    {
                        Flip();
                    }
                    else if (move < 0 && facingRight)
                    {
                        Flip();
                    }

                    if (Rigid.bodyType == RigidbodyType2D.Dynamic)
                    {
                        if (Input.GetKey(KeyCode.LeftControl) == false)
                        {
                            // Vertical velocity is kept, so gravity and jump forces are unaffected
                            // by steering.
                            Rigid.velocity = new Vector2(move * maxSpeed / 20, Rigid.velocity.y);
                        }
                        else if (Input.GetKey(KeyCode.LeftControl) == true)
                        {
                            Rigid.velocity = new Vector2(move * maxSpeed / 10, Rigid.velocity.y);
                        }

                    }



                }
                // Colliders are disabled so the body falls through everything after the upward
                // pop; Respawn restores them.
                if (gameObject.transform.position.y < -1.6f)
                {
                    Dead = true;
                    GetComponent<CapsuleCollider2D>().enabled = false;
                    GetComponent<BoxCollider2D>().enabled = false;
                    Rigid.velocity = new Vector2(0, 0);
                    Rigid.AddForce(new Vector2(0, JumpMax));
                    StartCoroutine(Respawn());
                }

            }
        }

    }

    private void Update()
    {
        // Reaching IdleAnim is what ends hanging: the body returns to Dynamic, so FixedUpdate
        // resumes reading input.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("IdleAnim"))
        {
            if (Rigid.bodyType == RigidbodyType2D.Kinematic)
            {
                Rigid.bodyType = RigidbodyType2D.Dynamic;
            }
        }

        if (Dead == false)
        {
            // The lock lasts only while WakeUp plays; any other state clears it at once, so the 7
            // seconds is an upper bound.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("WakeUp") == false && LockMovementTimer > 0)
            {
                LockMovementTimer = 0f;
            }

            if (LockMovementTimer > 0f)
            {
                LockMovementTimer -= Time.deltaTime;
            }


            if (LockMovementTimer <= 0)
            {
                // grounded is not cleared here; OnTriggerExit2D clears it when the body leaves
                // Land moving upward.
                if (Input.GetKeyDown(KeyCode.Space) && grounded == true)
                {
                    Rigid.AddForce(new Vector2(0, JumpMax));
                }
            }
        }

        if (Title.activeSelf == true)
        {
            // Grows the title toward scale 5 at a frame-rate-independent rate while it is shown,
            // which is during the title death.
            Title.transform.localScale = Vector3.Lerp(Title.transform.localScale, new Vector3(5f, 5f, 5f), 1f * Time.deltaTime);
        }

        // The sprite's flipX picks the climb direction: unflipped fires Hanging, flipped fires
        // HangingLeft.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") && Input.GetKeyDown(KeyCode.Space) && transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX == false)
        {
            _animator.SetTrigger("Hanging");
            Debug.Log("Hanging Idle False");
        }
        else if (_animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") && Input.GetKeyDown(KeyCode.Space) && transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX == true)
        {
            _animator.SetTrigger("HangingLeft");
            Debug.Log("Hanging Idle False");
        }

        // Every frame in HangingIdle, the body is made kinematic, stopped and snapped to the
        // anchor, shifted 0.07194 units opposite its facing and 0.026858 units down.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle"))
        {
            Rigid.bodyType = RigidbodyType2D.Kinematic;
            Rigid.velocity = new Vector2(0f, 0f);
            if (transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX == true)
            {
                transform.position = new Vector3(HangingVector3.x + 0.07194f, HangingVector3.y - 0.026858f, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(HangingVector3.x - 0.07194f, HangingVector3.y - 0.026858f, transform.position.z);
            }

        }
    }


    /// <summary>
    /// Mirrors facingRight into flipX of the child named Sprites, which the hanging code reads as
    /// the facing direction.
    /// </summary>
    void Flip()
    {
        facingRight = !facingRight;

        if (facingRight == false)
        {
            transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("On Trigger Enter");
        if (other.tag == "Land")
        {
            ColliderTo = "Land";
            Debug.Log("Grounded");
            grounded = true;
            // JumpGrounded fires only if the Animator is still in JumpAnim at landing.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("JumpAnim"))
            {
                _animator.SetTrigger("JumpGrounded");
            }
        }

        if (other.tag == null)
        {
            ColliderTo = "";
        }

        if (other.tag == "Dead")
        {
            ColliderTo = "Dead";
            // A second Dead trigger touched during the pop is ignored because Dead is already set.
            if (Dead == false)
            {
                Dead = true;
                GetComponent<Animator>().enabled = false;
                GetComponent<CapsuleCollider2D>().enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
                Rigid.velocity = new Vector2(0, 0);
                Rigid.AddForce(new Vector2(0, JumpMax));
                // The trigger named DeadTriggerPocong leads to the title sequence instead of the
                // plain 2 second respawn.
                if (other.name == "DeadTriggerPocong")
                {
                   StartCoroutine(Titles());
                }
                else
                {
                    StartCoroutine(Respawn());
                }

            }
        }

        if (other.tag == "Hanging")
        {
            // Overwritten on each Hanging trigger entered, so the most recent one wins.
            HangingVector3 = other.transform.position;
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "ColliderObjectMove")
        {
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        Debug.Log("On Trigger Exit");
        if (other.tag == "Land")
        {
            // Only an upward exit faster than 0.5 counts as leaving the ground; a slower exit
            // leaves grounded unchanged.
            if (Rigid.velocity.y > 0.5f)
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") == false)
                {
                    grounded = false;
                    ColliderTo = "Land";
                    _animator.SetTrigger("Jump");
                }

            }
        }
    }

    private void OnCollisionStay2D(Collision2D Collisions)
    {
        // Draws each contact normal as a white ray in the Scene view, with no gameplay effect.
        foreach (ContactPoint2D contact in Collisions.contacts)
        {
            Debug.DrawRay(contact.point, contact.normal, Color.white);
        }
    }

    public void SetHangingPosition()
    {
        // Uses UpHangingTarget as last set by HangingAnimLeft or HangingAnimRight, so one of them
        // has to run first.
        transform.position = UpHangingTarget;
    }

    public void HangingAnimLeft()    {

        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("HangingLeft") == false)
        {
            transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX = true;
            _animator.SetTrigger("HangingIdle");
            // The climb target is 0.163 units toward the facing side and 0.185 units above the
            // current position.
            UpHangingTarget = new Vector3( transform.position.x - 0.163f, transform.position.y + 0.185f, transform.position.z);
        }
    }

    public void HangingAnimRight()    {
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Hanging") == false)
        {
            transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX = false;
            _animator.SetTrigger("HangingIdle");
            UpHangingTarget = new Vector3(transform.position.x + 0.163f, transform.position.y + 0.185f, transform.position.z);
        }
    }

    /// <summary>
    /// Flips the flag that FixedUpdate uses to pick the overlay's target scale.
    /// </summary>
    public void DontLook()
    {
        if (DontLookBlackImageBool == false)
        {
            DontLookBlackImageBool = true;
        }
        else
        {
            DontLookBlackImageBool = false;
        }
    }

    public void LeftButton()
    {
        // FixedUpdate reads this in place of the horizontal axis while a touch is held.
        moveTouch = -1;
    }

    public void RightButton()
    {
        moveTouch = 1;
    }

    public void JumpButton()
    {
        if (LockMovementTimer <= 0)
        {
            if (grounded == true)
            {
                // Unlike the Space jump, this clears grounded and fires Jump at once, so a second
                // press before landing does nothing.
                Rigid.AddForce(new Vector2(0, JumpMax));
                _animator.SetTrigger("Jump");
                grounded = false;
            }
        }
    }

    public void Run()
    {
        if (Running == false)
        {
            Running = true;
        }
        else
        {
            Running = false;
        }
    }

    IEnumerator Titles()
    {
        // The title appears 2 seconds after death and stays for 15 seconds while Update scales it
        // up; then the same reset as Respawn runs.
        yield return new WaitForSeconds(2f);
        Title.SetActive(true);
        yield return new WaitForSeconds(15f);
        gameObject.transform.position = SpawnPos;
        Rigid.velocity = new Vector2(0, 0);
        Dead = false;
        Title.transform.localScale = new Vector3(1f, 1f, 1f);
        Title.SetActive(false);
        // Restart is held at 1 for 0.1 seconds and then set back to 0.
        PlayerPrefs.SetInt("Restart", 1);
        GetComponent<Animator>().enabled = true;
        GetComponent<CapsuleCollider2D>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        PlayerPrefs.SetInt("Restart", 0);

    }

    /// <summary>
    /// Returns to the spawn point at rest after 2 seconds and restores the components disabled at
    /// death.
    /// </summary>
    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(2f);
        gameObject.transform.position = SpawnPos;
        Rigid.velocity = new Vector2(0, 0);
        Dead = false;
        Title.transform.localScale = new Vector3(1f, 1f, 1f);
        Title.SetActive(false);
        PlayerPrefs.SetInt("Restart", 1);
        // The Animator is re-enabled even after a fall death, which never disabled it.
        GetComponent<Animator>().enabled = true;
        GetComponent<CapsuleCollider2D>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        PlayerPrefs.SetInt("Restart", 0);
    }   
}
