using UnityEngine;

/// <summary>
/// The script takes charge of the sound and the movement of the the tail trap for stage 8 puzzle.
///_RCB, Takes charge of the switch .
/// Player = Takes charge of check if the player is dead.
///SoundUp: takes charge of the sound up .
///SoundDown, takes charge of the sound down.
///Speed, of the moving.
///OriginalOrSwitchOffPos, original position of the object.
///SwitchOnPos, the position where the switch re locate.
/// AS: its AudioSource.
/// </summary>
public class DoorTrapRopes : MonoBehaviour
{
    public RopesCatrolBehaviour _RCB;
    public GameObject Player;
    public AudioClip SoundUp;
    public AudioClip SoundDown;
    public float Speed;
    public Vector3 OriginalOrSwitchOffPos;
    public Vector3 SwitchOnPos;
    public AudioSource AS;
    // Use this for initialization
    void Start()
    {
        OriginalOrSwitchOffPos = transform.position;
        Player = GameObject.FindWithTag("Player");
        AS = GetComponent<AudioSource>();
        AS.Stop();

    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves and no sound changes while the player is in the Death state.
        if (!Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death"))
        {
            if (_RCB.SwitchOn)
            {
                transform.position = Vector3.MoveTowards(transform.position, SwitchOnPos, Time.deltaTime * Speed);
                // The edge collider is off the whole time the switch is on.
                transform.GetChild(0).GetComponent<EdgeCollider2D>().enabled = false;
                if (transform.position.y != SwitchOnPos.y)
                {
                    if (!AS.isPlaying)
                    {
                        AS.Play();
                    }
                    if (AS.clip != SoundUp)
                    {
                        AS.clip = SoundUp;
                    }

                }
                else { AS.Stop(); }


            }

            else
            {
                // Returning runs at a fifth of Speed; for example Speed 5 moves 1 unit per second
                // going down.
                transform.position = Vector3.MoveTowards(transform.position, OriginalOrSwitchOffPos, Time.deltaTime * Speed / 5);
                // The collider comes back only below y 1.06, so the trap is harmless until nearly
                // back down.
                if (transform.position.y < 1.06f)
                {
                    transform.GetChild(0).GetComponent<EdgeCollider2D>().enabled = true;
                }
                // The clip plays only while the y still differs from the target and stops on
                // arrival.
                if (transform.position.y != OriginalOrSwitchOffPos.y)
                {
                    if (!AS.isPlaying)
                    {
                        AS.Play();
                    }
                    if (AS.clip != SoundDown)
                    {
                        AS.clip = SoundDown;
                    }

                }
                else { AS.Stop(); }
            }

        }


    }
}
