using UnityEngine;

/// <summary>
/// This is script moves a part of the ship that is used as a trap for the enemies that falls when the player enter the stage, and then restore its original position.
/// TrapActive, boolean that tell if the trap is move or not.
/// Speed, of the movement.
/// OriginalLocalPos, The original position of the object.
/// OpenLocalPos, the position that have the object when is on fall mode.
/// TrapDoor, is the game object itself.
/// </summary>
public class DoorTrapShipBehaviour : MonoBehaviour
{
    public bool TrapActive;
    public float speed;
    public Vector3 OriginalLocalPos;
    public Vector3 OpenLocalPos;
    public GameObject TrapDoor;
    public GameObject DustParticles;
    // Use this for initialization
    void Start()
    {
        // Starts at the open position with its collider off until the player arrives.
        TrapDoor.transform.localPosition = OpenLocalPos;
        TrapActive = false;
        TrapDoor.GetComponent<BoxCollider2D>().enabled = false;
        DustParticles.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (TrapActive)
        {
            TrapDoor.transform.localPosition = Vector3.MoveTowards(TrapDoor.transform.localPosition, OriginalLocalPos, Time.deltaTime * speed);
        }
        if (!TrapActive)
        {
            // Retracting runs at a third of speed.
            TrapDoor.transform.localPosition = Vector3.MoveTowards(TrapDoor.transform.localPosition, OpenLocalPos, Time.deltaTime * (speed / 3));
        }
        // The collider and dust turn on once when the closed y is reached; the enabled check stops
        // it repeating.
        if (TrapDoor.transform.localPosition.y == OriginalLocalPos.y && TrapDoor.GetComponent<BoxCollider2D>().enabled == false)
        {
            TrapDoor.GetComponent<BoxCollider2D>().enabled = true;
            DustParticles.SetActive(true);
        }
        if (TrapDoor.transform.localPosition.y == OpenLocalPos.y && TrapDoor.GetComponent<BoxCollider2D>().enabled == true)
        {
            TrapDoor.GetComponent<BoxCollider2D>().enabled = false;
        }
        if(TrapDoor.transform.localPosition.y == OriginalLocalPos.y && transform.GetComponent<AudioSource>().enabled == false)
        {
            transform.GetComponent<AudioSource>().enabled = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            TrapActive = true;
            // Disables its own trigger, so the trap fires only once.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }

    }
}
