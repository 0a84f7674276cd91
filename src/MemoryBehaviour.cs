using UnityEngine;

/// <summary>
/// A memory video (PhotoLookingBehaviour, CrowdsMovieBehaviour). GameManager.ExitGame clears its
/// memory key through this type on the object "MemoryVideo".
/// </summary>
public abstract class MemoryBehaviour : MonoBehaviour
{
    public abstract void ClearMemoryPlayerPref();
}
