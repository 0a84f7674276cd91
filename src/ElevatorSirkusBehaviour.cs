/*
 * A vertical elevator in a circus stage that the player rides and starts with Interact. It moves
 * in local space between PosYMin and PosYMax. Touching it from above parents the player to it and
 * sets PlayerOnCollision. A press of Interact while the elevator is stopped flips Up, sets Move
 * and freezes the player's controls. Update then moves the elevator each frame until it reaches
 * the target y, where it stops, gives control back and turns off Sound. PillarGreen brightens
 * toward NonFaded while moving and fades toward Faded at rest.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This is script, just controls a green pillar elevator that is for the stage of the circus.
/// Move, boolean active by the player when press the interact button.
/// Up, if the elevator is going up or down.
/// PosYMax, Pos Y max.
/// PosYMin, Pos Y min.
/// PlayerOnCollision, Boolean that is triggered when the player is on collision with the elevator.
/// PillarGreen, wants its own script because both are changing colors. 
/// NonFaded, color.
/// Faded, color
/// </summary>
public class ElevatorSirkusBehaviour : MonoBehaviour
{
    /// <summary>
    /// Set only by Interact and cleared only when the target y is reached, so a trip cannot be
    /// stopped or reversed halfway.
    /// </summary>
    public bool Move;
    /// <summary>
    /// Holds the direction of the last trip; the next press travels the other way.
    /// </summary>
    public bool Up;
    public float speed;

    public float PosYMax;
    public float PosYMin;

    public bool PlayerOnCollision;

    public GameObject PillarGreen;

    public Color NonFaded;
    public Color Faded;

    public GameObject Sound;
    public GameObject MovingSound;
    // Use this for initialization
    void Start()
    {
        PlayerOnCollision = false;
        Sound.SetActive(false);
        MovingSound.SetActive(false);
        Move = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Move)
        {
            if (Up)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, PosYMax, transform.localPosition.z), Time.deltaTime * speed);
                // The exact compare is reliable because MoveTowards lands exactly on the target
                // within one step. With speed 2 at 0.02 s a frame, a trip from y 0 to 1 takes 25
                // frames.
                if (transform.localPosition.y == PosYMax)
                {
                    Move = false;
                    // Gives back the player controls that were frozen when the trip began.
                    if (!GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>().PlayerMoving)
                    {
                        GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>().PlayerMoving = true;
                    }
                    if (Sound.activeSelf)
                    {
                        Sound.SetActive(false);
                    }
                }
            }
            else if (!Up)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x, PosYMin, transform.localPosition.z), Time.deltaTime * speed);
                if (transform.localPosition.y == PosYMin)
                {
                    Move = false;
                    if (!GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>().PlayerMoving)
                    {
                        GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>().PlayerMoving = true;
                    }
                    if (Sound.activeSelf)
                    {
                        Sound.SetActive(false);
                    }
                }
            }

        }

        if (Move)
        {
            // This Lerp is a smoothing step that never quite reaches the color: with speed 2 at
            // 0.02 s, t is 0.12, so each frame closes 12% of the remaining gap.
            PillarGreen.GetComponent<SpriteRenderer>().color = Color.Lerp(PillarGreen.GetComponent<SpriteRenderer>().color, NonFaded, Time.deltaTime * (speed * 3));
            MovingSound.SetActive(true);
        }
        else { PillarGreen.GetComponent<SpriteRenderer>().color = Color.Lerp(PillarGreen.GetComponent<SpriteRenderer>().color, Faded, Time.deltaTime * (speed * 3));
            MovingSound.SetActive(false);
        }

        // Interact is read only while stopped with the player on top, so presses during a trip do
        // nothing.
        if (!Move && PlayerOnCollision)
        {
            if (Input.GetButtonDown("Interact"))
            {
                if (Up)
                {
                    Up = false;
                    Move = true;
                    if (!Sound.activeSelf)
                    {
                        Sound.SetActive(true);
                    }
                }
                else
                {
                    Up = true;
                    Move = true;
                    if (!Sound.activeSelf)
                    {
                        Sound.SetActive(true);
                    }
                }
                if (GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>().PlayerMoving)
                {
                    // Zeroes both the animation speed and the physics velocity so the player
                    // stands still for the ride.
                    GameObject.FindWithTag("Player").GetComponent<Animator>().SetFloat("velocityX", 0);
                    GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>().PlayerMoving = false;
                }
            }
        }
        
    }

    private void OnCollisionEnter2D(Collision2D Coll)
    {
        if (Coll.gameObject.tag == "Player")
        {
            // Only a player whose pivot is above the elevator's is carried, so a bump from the
            // side does not attach.
            if (Coll.transform.position.y > transform.position.y)
            {
                // Once parented, the player moves with every change of the elevator's
                // localPosition.
                Coll.transform.parent = transform;
                PlayerOnCollision = true;
            }
        }
    }

    private void OnCollisionExit2D(Collision2D Coll)
    {
        if (Coll.gameObject.tag == "Player")
        {
            // Leaving detaches the player to the scene root whichever side it leaves from.
            Coll.transform.parent = null;
            PlayerOnCollision = false;
        }
    }

}
