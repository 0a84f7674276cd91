/*
 * Moves a painting's first child toward the camera and enlarges it while the player stands in the
 * trigger and gives the configured input. When that input stops, the child eases back to the
 * position, scale and sorting order that Start stored. OnTriggerEnter2D and OnTriggerExit2D set
 * TriggerByPlayer, which Update reads each frame. The child "Canvas" grows back to its stored size
 * while the player is inside and shrinks to zero after they leave. While the picture is pulled in,
 * the player's PlayerMoving flag is cleared, and it is set again only once no key is held. With
 * the "Interact" button, horizontal input turns the picture in 90-degree steps.
 */
using UnityEngine;

public class PaintingBehaviour : MonoBehaviour
{
    public bool TriggerByPlayer;
    public bool BiggerPicture;
    public float SpeedInfoCanvas;

    public string ButtonToPress;

    /// <summary>
    /// Captured once in Start; every return branch lerps back to these values, so changes made to
    /// the child's resting transform after Start are overridden.
    /// </summary>
    public Vector3 OriginalPosition, OriginalScale, OriginalCanvasPosition, OriginalCanvasScale;
    public int OriginalSortingOrder;
    public GameObject Background;

    //Rotation
    public bool Rotating;
    /// <summary>
    /// Target of the turn in progress; it only matters while Rotating is true.
    /// </summary>
    public Quaternion Rotation;

    //Check Player Moving
    public GameObject Player;

    void Start()
    {
        // Starts false so the painting stays at rest until OnTriggerEnter2D reports the player.
        TriggerByPlayer = false;
       
        OriginalCanvasPosition = transform.Find("Canvas").localPosition;
        OriginalCanvasScale = transform.Find("Canvas").localScale;
        // Child 0 is taken as the picture sprite throughout; its world position is stored, but its
        // local scale.
        OriginalPosition = transform.GetChild(0).position;
        OriginalScale = transform.GetChild(0).localScale;
        OriginalSortingOrder = transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder;

        Background = GameObject.Find("Background");

        Rotating = false;

        Player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (TriggerByPlayer)
        {
            // A Lerp with t = deltaTime * speed approaches its target exponentially: with speed 5
            // at 60 fps it covers about 8% of the remaining gap per frame, nearing the target
            // without landing on it exactly.
            transform.Find("Canvas").localPosition = Vector3.Lerp(transform.Find("Canvas").localPosition, OriginalCanvasPosition, Time.deltaTime * SpeedInfoCanvas);
            transform.Find("Canvas").localScale = Vector3.Lerp(transform.Find("Canvas").localScale, OriginalCanvasScale, Time.deltaTime * SpeedInfoCanvas);

            // && binds tighter than ||, so with BiggerPicture false the named button must be held,
            // and with it true a positive Vertical axis is needed instead and the button is
            // ignored.
            if (Input.GetButton(ButtonToPress) && BiggerPicture == false || Input.GetAxis("Vertical") > 0 && BiggerPicture == true)
            {
                
                // Keeps the child's own z, so only x and y move toward the camera's centre.
                transform.GetChild(0).position = Vector3.Lerp(transform.GetChild(0).position, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, transform.GetChild(0).position.z), Time.deltaTime * SpeedInfoCanvas);
                // Acts only on the first zoomed frame: it zeroes the walk animation and clears
                // PlayerMoving, which the else branch later restores.
                if (Player.GetComponent<PlayerPlatformerController>().PlayerMoving)
                {
                    Player.GetComponent<Animator>().SetFloat("velocityX", 0f);
                    Player.GetComponent<PlayerPlatformerController>().PlayerMoving = false;
                }

                // "Interact" zooms to scale 5 and allows rotation; any other button zooms to 4
                // without rotation.
                if (ButtonToPress == "Interact")
                {
                    transform.GetChild(0).localScale = Vector3.Lerp(transform.GetChild(0).localScale, new Vector3(5, 5, 5), Time.deltaTime * SpeedInfoCanvas);

                    //Rotate Paint 
                    if (Rotating == false)
                    {
                        // A turn is accepted only once the scale passes 4.85 and no turn is
                        // running, so holding Horizontal queues one 90-degree step at a time.
                        if (transform.GetChild(0).localScale.x > 4.85f)
                        {
                            if (Input.GetAxis("Horizontal") > 0)
                            {
                                Rotation = transform.GetChild(0).transform.rotation;
                                // Multiplying on the right turns about the picture's own z axis:
                                // right input gives -90 degrees and left input gives +90.
                                Rotation *= Quaternion.Euler(0, 0, -90);
                                Rotating = true;
                            }

                            if (Input.GetAxis("Horizontal") < 0)
                            {
                                Rotation = transform.GetChild(0).transform.rotation;
                                Rotation *= Quaternion.Euler(0, 0, 90);
                                Rotating = true;
                            }
                        }
                    }
                }
                else
                {
                    transform.GetChild(0).localScale = Vector3.Lerp(transform.GetChild(0).localScale, new Vector3(4, 4, 4), Time.deltaTime * SpeedInfoCanvas);
                }
            }
            else
            {
                transform.GetChild(0).position = Vector3.Lerp(transform.GetChild(0).position, OriginalPosition, Time.deltaTime * SpeedInfoCanvas);
                transform.GetChild(0).localScale = Vector3.Lerp(transform.GetChild(0).localScale, OriginalScale, Time.deltaTime * SpeedInfoCanvas);

               

                // PlayerMoving comes back only when no key at all is held, so the player stays
                // frozen until every input is released.
                if (!Player.GetComponent<PlayerPlatformerController>().PlayerMoving && !Input.anyKey)
                {
                    Player.GetComponent<PlayerPlatformerController>().PlayerMoving = true;
                }
            }
        }
        else
        {
            // Outside the trigger the info canvas collapses to zero scale while the picture
            // returns to its stored transform.
            transform.Find("Canvas").localPosition = Vector3.Lerp(transform.Find("Canvas").localPosition, new Vector3(0, 0, 0), Time.deltaTime * SpeedInfoCanvas);
            transform.Find("Canvas").localScale = Vector3.Lerp(transform.Find("Canvas").localScale, new Vector3(0, 0, 0), Time.deltaTime * SpeedInfoCanvas);

            transform.GetChild(0).position = Vector3.Lerp(transform.GetChild(0).position, OriginalPosition, Time.deltaTime * SpeedInfoCanvas);
            transform.GetChild(0).localScale = Vector3.Lerp(transform.GetChild(0).localScale, OriginalScale, Time.deltaTime * SpeedInfoCanvas);
        }

        // Below scale 1.1 nothing here changes. At 2 or more the canvas is hidden, the picture is
        // drawn at order 10 above the background at 9, and the background is shown. Between 1.1
        // and 2, which covers the shrink back, the canvas and the original order return and the
        // background is hidden.
        if (transform.GetChild(0).localScale.x > 1.1f)
        {
            if (transform.GetChild(0).localScale.x >= 2f)
            {
                transform.Find("Canvas").GetComponent<Canvas>().enabled = false;
                transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 10;
                Background.GetComponent<SpriteRenderer>().sortingOrder = 9;
                Background.GetComponent<SpriteRenderer>().enabled = true;
            }
            else
            {
                transform.Find("Canvas").GetComponent<Canvas>().enabled = true;
                transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = OriginalSortingOrder;
                Background.GetComponent<SpriteRenderer>().sortingOrder = 9;
                Background.GetComponent<SpriteRenderer>().enabled = false;
            }
        }

        // Sits outside the trigger check, so a turn that has started still finishes after the
        // player leaves.
        if (transform.GetChild(0).transform.rotation != Rotation && Rotating == true)
        {
            // Degrees per frame are deltaTime * speed * 20; with speed 5 that is 100 degrees per
            // second, so a 90-degree turn takes about 0.9 s.
            transform.GetChild(0).transform.rotation = Quaternion.RotateTowards(transform.GetChild(0).transform.rotation, Rotation, Time.deltaTime * (SpeedInfoCanvas * 20));

            // Completion compares only the quaternion z components within 0.01. It then snaps
            // exactly to Rotation and clears Rotating so new input is accepted.
            if (transform.GetChild(0).transform.rotation.z >= Rotation.z - 0.01f)
            {
                if (transform.GetChild(0).transform.rotation.z <= Rotation.z + 0.01f)
                {
                    transform.GetChild(0).transform.rotation = Rotation;
                    Rotating = false;
                }
            }
        }


    }

    /// <summary>
    /// Matches by tag, so any collider tagged "Player" counts.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            TriggerByPlayer = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            TriggerByPlayer = false;
        }
    }
}
