/*
 * Passes a touch by a collider tagged Hanging to the player controller, calling its left or right
 * hanging handler according to LeftPos, and logs which one fired.
 */
using UnityEngine;

public class ColliderHangingBehaviour : MonoBehaviour
{
    public bool LeftPos;
    public PlayerPlatformerController _PlayerPlatformerController;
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
        if(LeftPos && other.tag == "Hanging")
        {
            _PlayerPlatformerController.HangingAnimLeft(other.gameObject);
            Debug.Log("Trigger Hanging Left");
        }
        if (!LeftPos && other.tag == "Hanging")
        {
            _PlayerPlatformerController.HangingAnimRight(other.gameObject);
            Debug.Log("Trigger Hanging Right");
        }
    }
}
