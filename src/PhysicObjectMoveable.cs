/*
 * Lets the player push or pull a block sideways. While the player holds Interact close to the
 * block, the trigger callbacks add the player's per-frame horizontal movement to the block and
 * then snap it beside them. LateUpdate measures that movement into DeltaPosition and drives the
 * move sound. Update limits the block once it overlaps land, and it enables a child collider when
 * the player faces the block. Collisions freeze the block while another block of the same kind
 * sits above it, and the resulting Stop flag turns off the clamping, the trigger-driven moving and
 * the land tracking.
 */
using UnityEngine;

public class PhysicObjectMoveable : MonoBehaviour
{
   /// <summary>
   /// The player's movement since the previous LateUpdate; its x part is what the trigger handler
   /// adds to the block.
   /// </summary>
   public Vector3 DeltaPosition;
   /// <summary>
   /// The player position seen at the last LateUpdate; it is reset when the player enters the
   /// trigger, so the first delta does not span the time the player was away.
   /// </summary>
   public Vector3 LastPosition;
   public Vector2 FirstPosition;
   /// <summary>
   /// The block position held while another block rests on top of it.
   /// </summary>
   public Vector3 StopPosition;
   /// <summary>
   /// True while a block of this kind sits above this one; it gates Update's clamp and collider
   /// toggling and all three trigger handlers.
   /// </summary>
   public bool Stop;
   /// <summary>
   /// False while the block overlaps a Land trigger, which turns on the clamp in Update.
   /// </summary>
   public bool Moveable;
   /// <summary>
   /// The side of the land's origin the block was on at first contact; true means to its right, so
   /// the clamp keeps x at or above ClampedX.
   /// </summary>
   public bool Right;
   /// <summary>
   /// The block's x at the moment it entered the land trigger, used as the clamp limit.
   /// </summary>
   public float ClampedX;
   public GameObject Player;
   /// <summary>
   /// The player-to-block distance, refreshed each Update; 0.3 units is the reach for both clamping
   /// and moving.
   /// </summary>
   public float Distance;
   /// <summary>
   /// The player's x offset by 0.22 units, where the block is snapped while grabbed.
   /// </summary>
   public float ClampPositionX;

    void Start()
    {
        FirstPosition = gameObject.transform.position;
        Moveable = true;
        Right = true;
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        Distance = Vector3.Distance(Player.transform.position,transform.position);

        // Works only when the player is within reach and no block is stacked on this one.
        if(Distance<0.3f && !Stop)
        {
             if(!Moveable)
        {

            if(Right)
            {
                // With ClampedX = 2 and Right set, a block at 1.9 is put back to 2 while one at
                // 2.5 stays put; the 10000 bound leaves the other side open.
                transform.position = new Vector3(Mathf.Clamp(transform.position.x,ClampedX,10000),transform.position.y,transform.position.z);
            }
            else
            {
                transform.position = new Vector3(Mathf.Clamp(transform.position.x,-10000,ClampedX),transform.position.y,transform.position.z);
            }
           
           

        }

        if (Player != null)
        {
            // The player counts as facing the block when it is to their left and their child
            // sprite is not flipped, or to their right and the sprite is flipped; only then, with
            // Interact held, is the block's first child collider turned on.
            if (Input.GetButton("Interact") && (Player.transform.position.x < transform.position.x && !Player.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX || Player.transform.position.x > transform.position.x && Player.transform.GetChild(0).GetComponent<SpriteRenderer>().flipX))
            {
                transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        }
       

    }

    void LateUpdate()
    {

        // LateUpdate runs after the player has moved this frame, so this difference is the frame's
        // full movement, which the trigger handlers read on the next physics step.
        DeltaPosition = Player.gameObject.transform.position - LastPosition;
        LastPosition = Player.gameObject.transform.position;

        // The move sound starts only when the player actually moved, horizontal input is held,
        // Interact is held and the base animator layer is in PullAnim or PushAnim; the isPlaying
        // check keeps the sound from restarting every frame.
        if (DeltaPosition.normalized.x != 0 && Input.GetAxis("Horizontal") != 0 && Input.GetButton("Interact") && (Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PullAnim") || Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PushAnim")))
        {
                if (!transform.Find("MoveAudioSource").GetComponent<AudioSource>().isPlaying)
                {
                    transform.Find("MoveAudioSource").GetComponent<AudioSource>().Play();
                }
        }
        else
        {
            // The sound stops when the player holds Interact while standing in PushAnimIdle, or
            // releases Interact; in any other case it keeps its current state.
            if (Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PushAnimIdle") && Input.GetButton("Interact"))
            {
                if (transform.Find("MoveAudioSource").GetComponent<AudioSource>().isPlaying)
                {
                    transform.Find("MoveAudioSource").GetComponent<AudioSource>().Stop();
                }
            }
            else if (!Input.GetButton("Interact"))
            {
                if (transform.Find("MoveAudioSource").GetComponent<AudioSource>().isPlaying)
                {
                    transform.Find("MoveAudioSource").GetComponent<AudioSource>().Stop();
                }
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!Stop)
        {
            if (other.tag == "Player")
            {
                // Restarts the movement measurement from the player's current spot.
                LastPosition = other.gameObject.transform.position;
            }
            if (other.tag == "Land")
            {
                // Takes the block's x at first contact as the limit and records which side of the
                // land's origin the block is on.
                ClampedX = transform.position.x;
                if (transform.position.x > other.transform.position.x)
                {
                    Right = true;
                }
                else
                {
                    Right = false;
                }
            }
        }

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (!Stop)
        {
            // Only the grounded player object named P1 can move the block.
            if (other.tag == "Player" && other.gameObject.name == "P1" && other.gameObject.GetComponent<PlayerPlatformerController>().InfoGrounded)
            {
                if (Input.GetButton("Interact") && Distance<0.3f)
                {
                    // The block follows the player's own displacement, so it moves only as far as
                    // the player does, and only while the animator is in a push or pull state.
                    if (DeltaPosition.x > 0.001f && Input.GetAxis("Horizontal") > 0)
                    {
                        if (other.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PullAnim") || other.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PushAnim") || other.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PushAnimIdle"))
                        {
                            gameObject.transform.position += new Vector3(DeltaPosition.x, 0, 0);
                        }
                    }
                    else if (DeltaPosition.x < 0.001f && Input.GetAxis("Horizontal") < 0)
                    {
                        if (other.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PullAnim") || other.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PushAnim") || other.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PushAnimIdle"))
                        {
                            gameObject.transform.position += new Vector3(DeltaPosition.x, 0, 0);
                        }
                    }

                    // After moving, the block is snapped 0.22 units from the player on its own
                    // side; with the player at x = 5 and the block to their left, it lands at
                    // 4.78.
                    if (Input.GetButton("Interact") && Distance < 0.3f)
                    {
                        if (other.transform.position.x > transform.position.x)
                        {
                            ClampPositionX = other.transform.position.x - 0.22f;
                            transform.position = new Vector3(ClampPositionX, transform.position.y, transform.position.z);
                        }
                        else
                        {
                            ClampPositionX = other.transform.position.x + 0.22f;
                            transform.position = new Vector3(ClampPositionX, transform.position.y, transform.position.z);
                        }


                    }
                }

            }

            if (other.tag == "Land")
            {
                // Staying in the land trigger keeps Moveable false, which Update turns into the
                // clamp.
                Moveable = false;

            }
        }

    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (!Stop)
        {
            if (other.tag == "Land")
            {
                // Leaving the land frees the block from the clamp again.
                Moveable = true;

            }
        }

    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Only another block of this kind whose origin is higher than this one's counts as
        // stacked.
        if (other.gameObject.GetComponent<PhysicObjectMoveable>() != null)
        {
            if (other.transform.position.y > transform.position.y)
            {
                // The position is saved on contact so OnCollisionStay2D can hold the block there.
                StopPosition = transform.position;
                if (!Stop)
                {
                    Stop = true;
                }
            }

        }


    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.GetComponent<PhysicObjectMoveable>() != null)
        {
            if (other.transform.position.y > transform.position.y)
            {
                // Pins the block on each physics step while the upper block stays in contact.
                transform.position = StopPosition;
            }

        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.GetComponent<PhysicObjectMoveable>() != null)
        {
            if (other.transform.position.y > transform.position.y)
            {
                // Once the upper block leaves, the block can be moved and clamped again.
                StopPosition = transform.position;
                if (Stop)
                {
                    Stop = false;
                }
            }

        }



    }


}
