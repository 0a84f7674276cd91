/*
 * Spawns a copy of GBToInstantiate when an object carrying the configured tag touches this one,
 * and destroys the copy after 9 seconds. It can optionally destroy this object as well. The
 * Collider flag picks which callback reacts: trigger overlaps when true, physical collisions when
 * false, never both.
 */
using UnityEngine;

public class GameObjectInstantiateBehaviour : MonoBehaviour
{
    public bool Collider;
    public bool DestroyAfterInstantiate;
    public bool InstantiateInThisGameobject;

    public GameObject GBToInstantiate;
    public string GameobjectTagToBeTrigger;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// InstantiateInThisGameobject picks the spawn point: this object's position when true, the
    /// other object's position when false.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (Collider == true)
        {
            if (collision.tag == GameobjectTagToBeTrigger)
            {
                if (InstantiateInThisGameobject == false)
                {
                    Destroy(Instantiate(GBToInstantiate, collision.transform.position, Quaternion.identity), 9);
                }
                else
                {
                    Destroy(Instantiate(GBToInstantiate, transform.position, Quaternion.identity), 9);
                }

                // Destroying this object stops any further spawns from it.
                if (DestroyAfterInstantiate == true)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (Collider == false)
        {
            if (collision.gameObject.tag == GameobjectTagToBeTrigger)
            {
                if (InstantiateInThisGameobject == false)
                {
                    Destroy(Instantiate(GBToInstantiate, collision.transform.position, Quaternion.identity), 9);
                }
                else
                {
                    Destroy(Instantiate(GBToInstantiate, transform.position, Quaternion.identity), 9);
                }
                if (DestroyAfterInstantiate == true)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
