/*
 * Plays a pillar's PillarDown animation and lifts its sorting order to 7 when the player enters
 * it; its trigger is active only while the player is well above it.
 */
using UnityEngine;

public class PillarAnimTrigger : MonoBehaviour
{
    public Animator _animator;
    public GameObject Player;
    public BoxCollider2D _boxcollider2d;

    private void Start()
    {
        _animator = GetComponent<Animator>();
        Player = GameObject.FindWithTag("Player");
        _boxcollider2d = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        // The collider is on only while the player's y exceeds the pillar's by more than 0.335
        // units.
        if(Player.transform.position.y-0.335f> transform.position.y)
        {
            _boxcollider2d.enabled = true;
        }
        else
        {
            _boxcollider2d.enabled = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {            
            _animator.SetTrigger("PillarDown");
            GetComponent<SpriteRenderer>().sortingOrder = 7;       
                      
        }
    }



}
