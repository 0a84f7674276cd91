using UnityEngine;

/// <summary>
/// Drives Move on the linked MirrorRopeBehaviour while the player is inside this trigger.
/// </summary>
public class OriginalRopeBehaviour : MonoBehaviour
{
    public MirrorRopeBehaviour _MRB;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Any Player-tagged collider entering sets Move. The first one leaving clears it, even if
        // another stays inside.
        if(other.tag =="Player" && _MRB.Move == false)
        {
            _MRB.Move = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player" && _MRB.Move == true)
        {
            _MRB.Move = false;
        }
    }
}
