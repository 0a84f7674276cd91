using UnityEngine;

/// <summary>
/// Pillar is solid only while the player stands more than 0.15 units above its pivot, so it can be
/// walked on but passed through from below.
/// </summary>
public class ColliderPillarBehaviour : MonoBehaviour
{
    public GameObject Player;
    public BoxCollider2D _boxcollider2d;
    // Start is called before the first frame update
    void Start()
    {
        Player = GameObject.FindWithTag("Player");
        _boxcollider2d = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Player.transform.position.y - 0.15f> transform.position.y)
        {
            _boxcollider2d.isTrigger = false;
        }
        else
        {
            _boxcollider2d.isTrigger = true;
        }
    }
}
