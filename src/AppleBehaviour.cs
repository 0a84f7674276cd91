using UnityEngine;

/// <summary>
/// The apple on the big tree. It hangs kinematic until BigTreeBehaviour's third hit drops it.
/// </summary>
public class AppleBehaviour : MonoBehaviour
{
    public void AppleDrop()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }
}
