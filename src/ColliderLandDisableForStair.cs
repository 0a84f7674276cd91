/*
 * Lets the player pass up through a stair landing and then stand on it. While the player's
 * animator is in Jumping, ClimbStair or ClimbStairIdle, the box collider becomes a trigger when
 * the player is below 0.17 units above this object, and solid when above. Leaving the trigger
 * makes it solid again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColliderLandDisableForStair : MonoBehaviour
{
    public GameObject Player;
    public bool Delayed;
    // Start is called before the first frame update
    void Start()
    {
        Player = GameObject.FindWithTag("Player");
        Delayed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Jumping") || Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ClimbStair") || Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ClimbStairIdle"))
        {
            // At exactly 0.17 neither branch runs, so the collider keeps its current mode. In
            // other animator states nothing changes here.
            if (Player.transform.position.y < transform.position.y + 0.17f)
            {
                if (!transform.GetComponent<BoxCollider2D>().isTrigger)
                {
                    transform.GetComponent<BoxCollider2D>().isTrigger = true;
                }
            }
            else if (Player.transform.position.y > transform.position.y + 0.17f)
            {
                if (transform.GetComponent<BoxCollider2D>().isTrigger)
                {
                    transform.GetComponent<BoxCollider2D>().isTrigger = false;
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == Player && transform.GetComponent<BoxCollider2D>().isTrigger)
        {
            transform.GetComponent<BoxCollider2D>().isTrigger = false;
        }
    }
    IEnumerator DelayTrigger()
    {
        yield return new WaitForSeconds(0.3f);
        Delayed = false;
        transform.GetComponent<BoxCollider2D>().isTrigger = false;
    }
}
