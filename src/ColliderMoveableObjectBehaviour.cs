using UnityEngine;

/// <summary>
/// Caches the player and a child named Collider; Find returns null if that child is absent, and
/// gameObject then throws.
/// </summary>
public class ColliderMoveableObjectBehaviour : MonoBehaviour
{
    public GameObject Player;
    public GameObject _boxcollider2d;
    // Start is called before the first frame update
    void Start()
    {
        Player = GameObject.FindWithTag("Player");
        _boxcollider2d = transform.Find("Collider").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
