using UnityEngine;

/// <summary>
/// Follows the rotation of Paintings and records whether it currently overlaps a collider tagged
/// Picture.
/// </summary>
public class ChildGameobjectPainting : MonoBehaviour
{
    public Transform Paintings;
    public bool ThePaintingsBool;
    // Start is called before the first frame update
    void Start()
    {
        ThePaintingsBool = false;
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Paintings.rotation;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Picture")
        {
            // Set on every stay frame, so it stays true while any Picture overlaps; leaving one
            // Picture clears it even if another still overlaps.
            ThePaintingsBool = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Picture")
        {
            ThePaintingsBool = false;
        }
    }
}
