using UnityEngine;

/// <summary>
/// The rope in the mirror. While Move is set (by OriginalRopeBehaviour), it follows the original
/// rope's swing, mirrored: the same angle the other way round.
/// </summary>
public class MirrorRopeBehaviour : MonoBehaviour
{
    public bool Move;
    public Transform OriginalRope;

    void Update()
    {
        if (Move)
        {
            transform.rotation = Quaternion.Inverse(OriginalRope.rotation);
        }
    }
}
