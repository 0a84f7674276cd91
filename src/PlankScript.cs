/*
 * Fires the PlankDrop animator trigger when an object tagged Player enters the plank's trigger.
 */
using UnityEngine;


public class PlankScript : MonoBehaviour
{


    private void Start()
    {
      
    }

    private void Update()
    {
       
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GetComponent<Animator>().SetTrigger("PlankDrop");
        }
    }
}
