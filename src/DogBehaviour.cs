/*
 * A 2D dog that sleeps at its home spot, wakes and chases the player who enters its trigger, and
 * walks back to sleep once the player leaves. LateUpdate picks the movement by reading the dog's
 * current Animator state rather than its own flags. In "dogrun" it closes on the player at Speed,
 * in "dogbarkidle" at 1 unit per second, and while not following it walks home at 1 unit per
 * second. The trigger callbacks set follow and fire WakeUp, and touching the player plays the
 * bite. Sleep keeps the Sleep trigger to one firing per return home.
 */
using UnityEngine;


/// <summary>
/// This script takes charge of the Dog behaviour besides the animations, 
/// when the player interact with the dog, then, it will just can be able to move if the track is static, meaning that the player is in a static position
/// in the one time that player start the run, the dog start to follow the player.
/// </summary>
public class DogBehaviour : MonoBehaviour {

    /// <summary>
    /// Found by tag in Start, so a "Player" tagged object must exist in the scene before this runs.
    /// </summary>
    private GameObject Player;
    private GameObject DogSprites;
    public GameObject AnimationDogBite;
    public float Speed;
    public Animator Anim;

    private Vector3 StartPos;

    public bool follow;

    public bool OnlyXAxis;


    /// <summary>
    /// Holds the same value as StartPos; the walk home and the sleep check use this one.
    /// </summary>
    private Vector3 FirstPosition;

    public bool Sleep;

    public bool FinalRun;

    // Use this for initialization
    void Start () {

        Player = GameObject.FindGameObjectWithTag("Player");
        DogSprites = transform.GetChild(0).gameObject;
        StartPos = gameObject.transform.position;
        Anim = DogSprites.GetComponent<Animator>();
        follow = false;
        AnimationDogBite.SetActive(false);
        FirstPosition = transform.position;
        Sleep = true;
        FinalRun = false;
        GetComponent<AudioSource>().Stop();
    }
	
	// Update is called once per frame
	void LateUpdate () {

        // While the "Restart" pref stays 1 the dog is snapped home and stops chasing on every
        // frame, not just once.
        if(PlayerPrefs.GetInt("Restart") == 1)
        {
            gameObject.transform.position = StartPos;
            follow = false;
        }

        if (follow)
        {
            if(Anim.GetCurrentAnimatorStateInfo(0).IsName("dogrun"))
            {
                if (!OnlyXAxis)
                {
                    // MoveTowards never overshoots its target; with Speed 4 at 0.02 s a frame the
                    // dog gains at most 0.08 units per frame.
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, Player.transform.position, Speed * Time.deltaTime);
                }
                else
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(Player.transform.position.x,gameObject.transform.position.y,gameObject.transform.position.z), Speed * Time.deltaTime);
                }
            }
        }
        if (follow)
        {
            // While barking the dog still creeps toward the player at a fixed 1 unit per second,
            // whatever Speed is.
            if (Anim.GetCurrentAnimatorStateInfo(0).IsName("dogbarkidle"))
            {
                if (!OnlyXAxis)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, Player.transform.position, 1 * Time.deltaTime);
                }
                else
                {

                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(Player.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), 1 * Time.deltaTime);
                }
            }
        }

        if (Anim.GetCurrentAnimatorStateInfo(0).IsName("dogrun") && follow)
        {
            
            // Faces the sprite toward the player: with the player at x 5 and the dog at x 3, flipX
            // becomes true.
            if (Player.transform.position.x > transform.position.x)
            {
                DogSprites.GetComponent<SpriteRenderer>().flipX = true;
            }
            else
            {
                DogSprites.GetComponent<SpriteRenderer>().flipX = false;
            }
        }
        if (Anim.GetCurrentAnimatorStateInfo(0).IsName("dogrun") && !follow)
        {

            
            // On the way home the sprite faces FirstPosition instead of the player.
            if (FirstPosition.x > transform.position.x )
            {
                DogSprites.GetComponent<SpriteRenderer>().flipX = true;
            }
            else
            {
                DogSprites.GetComponent<SpriteRenderer>().flipX = false;
            }
        }

        // Undoes the animator freeze that the bite sets, as soon as the dog and the player no
        // longer share an x.
        if(gameObject.transform.position.x != Player.transform.position.x)
        {
            DogSprites.GetComponent<Animator>().speed = 1;
        }
        if (!follow)
        {
            if(!Anim.GetCurrentAnimatorStateInfo(0).IsName("dogidle"))
            {
                // Checks only x, but the move itself targets the full home position, y and z
                // included.
                if (gameObject.transform.position.x != FirstPosition.x)
                {
                    if (!OnlyXAxis)
                    {
                        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, FirstPosition, Time.deltaTime);
                    }
                    else
                    {
                        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, FirstPosition, Time.deltaTime);
                    }
                }
            }
        }

        // The 0.07 radius stands in for arrival, and Sleep is cleared only by a new trigger entry,
        // so the Sleep trigger and the stop of the audio happen once per return.
        if(Vector3.Distance(gameObject.transform.position,FirstPosition) < 0.07f && !follow && !Sleep)
        {
            Anim.SetTrigger("Sleep");
            GetComponent<AudioSource>().Stop();
            Sleep = true;
        }

        // A player in the DeathFall state ends the chase, which starts the walk home on the next
        // frame.
        if(Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DeathFall") && follow)
        {
            follow = false;
        }
    }


    /// <summary>
    /// During FinalRun neither entering nor leaving this trigger changes follow.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" && !FinalRun)
        {
            follow = true;
            // WakeUp is skipped when the dog is already running, so entering again mid-chase
            // leaves the animation alone.
            if (!Anim.GetCurrentAnimatorStateInfo(0).IsName("dogrun"))
            {
                Anim.SetTrigger("WakeUp");
            }
            Sleep = false;
            GetComponent<AudioSource>().Play();
        }

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Restarts the chase when follow was cleared while the player is still inside, for example
        // by the Restart reset. A player in "Death" turns it straight back off.
        if(other.tag == "Player" && !follow)
        {
            if (!Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DeathFall"))
            {
                follow = true;
                if (Anim.GetCurrentAnimatorStateInfo(0).IsName("dogidle"))
                {
                    Anim.SetTrigger("WakeUp");
                }
                if (other.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death"))
                {
                    if (follow)
                    {
                        follow = false;
                    }
                }
            }
        }

    }


    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player" && !FinalRun)
        {
            follow = false;
        }
        // Leaving the pillar's trigger makes it solid again, undoing the change made when the dog
        // bumped into it.
        if(other.gameObject.name == "rightPillar")
        {
            other.gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D hit)
    {
        if(hit.gameObject.tag == "Player")
        {
            if (!Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DeathFall"))
            {
                // No bite while the player hangs in any of these three states.
                if (!hit.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HangingIdle") && !hit.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("HangingLeft") &&
                    !hit.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hanging"))
                {
                    // The bite swaps both sprites for the AnimationDogBite object and freezes the
                    // dog's animator until the two x positions differ.
                    AnimationDogBite.SetActive(true);
                    transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    Player.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    DogSprites.GetComponent<Animator>().speed = 0;
                }

            }
            

        }

        // Bumping the pillar turns it into a trigger so the dog can pass through it.
        if(hit.gameObject.name == "rightPillar")
        {
            hit.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        // Touching the cage fires Bark, and leaving it fires Run.
        if(hit.gameObject.tag == "ColliderCage")
        {
            Anim.SetTrigger("Bark");
        }
    }
    private void OnCollisionExit2D(Collision2D hit)
    {
        if(hit.gameObject.tag == "ColliderCage")
        {
            Anim.SetTrigger("Run");
        }
    }
}
