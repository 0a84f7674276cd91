using UnityEngine;

/// <summary>
/// The stage 8 rope switch: SwitchOn is true while the player holds its rope, that is, is inside
/// its trigger, and false after. DoorTrapRopes reads it.
/// </summary>
public class RopesCatrolBehaviour : MonoBehaviour
{
    public bool SwitchOn;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            SwitchOn = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            SwitchOn = false;
        }
    }
}
