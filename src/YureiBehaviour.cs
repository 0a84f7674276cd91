/*
 * Runs a ghost enemy that stays idle until the player enters its trigger, then enables the A*
 * pathfinder, starts its sound and makes its collider solid. Once following, its collider radius
 * gets it tagged Dead. A Dead ghost touching the player hides both and spawns YureiDead for the
 * camera to track. A coroutine that restarts itself rescans the graph while following.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class YureiBehaviour : MonoBehaviour
{
    public float speenRotation;
    /// <summary>
    /// Holds this frame's x, while EndPositionX holds the previous frame's x, so together they give
    /// the direction of horizontal motion.
    /// </summary>
    public float StartPositionX;
    public float EndPositionX;
    public bool Follow;
    public GameObject Player;
    public GameObject YureiDead;
    public GameObject SmokeParticles;
    public GameObject Sound;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        // Pathfinding stays off until the player triggers the chase in OnTriggerEnter2D.
        AstarPath.active.enabled = false;
        Follow = false;
        Player = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(ActiveScan());
        if(Sound != null)
        {
            Sound.SetActive(false);
        }
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(0f, 0f, 0f)), Time.deltaTime * speenRotation);
        StartPositionX = transform.position.x;
        // Moving right, e.g. x going from 2.0 to 2.1, flips the body's and first child's sprites;
        // standing still or moving left unflips them.
        if(StartPositionX > EndPositionX)
        {
            transform.GetComponent<SpriteRenderer>().flipX = true;
            transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = true;
        }        
        else
        {
            transform.GetComponent<SpriteRenderer>().flipX = false;
            transform.GetChild(0).GetComponent<SpriteRenderer>().flipX = false;
        }
        // Stored after the comparison so the next frame compares against this position.
        EndPositionX = transform.position.x;

        if (Follow)
        {
            
            if (transform.GetComponent<CircleCollider2D>().enabled)
            {
                // Radius 1 is at most 1.5, so the check below tags the ghost Dead on the same
                // frame Follow takes effect.
                transform.GetComponent<CircleCollider2D>().radius = 1f;
                transform.GetComponent<CircleCollider2D>().isTrigger = false;
            }
        }

        if (transform.GetComponent<CircleCollider2D>().radius <= 1.5f && gameObject.tag != "Dead")
        {
            gameObject.tag = "Dead";
        }

        if(Sound != null)
        {
            // Fades the sound toward full volume only during its first five seconds of being
            // active.
            if(Sound.activeSelf && timer < 5)
            {
                Sound.GetComponent<AudioSource>().volume = Mathf.Lerp(Sound.GetComponent<AudioSource>().volume, 1f, Time.deltaTime * 3);
                timer += Time.deltaTime;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only starts the chase when the camera's z is at -10.001 or above.
        if (Camera.main.transform.position.z > -10.001f && other.tag == "Player")
        {
            AstarPath.active.enabled = true;
            Follow = true;
            if (Sound != null)
            {
                Sound.SetActive(true);
            }
        }
        
        if(other.tag == "Player" && gameObject.tag == "Dead" && transform.GetComponent<SpriteRenderer>().enabled)
        {
            transform.GetComponent<CircleCollider2D>().enabled = false;
            other.transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled = false;
            SmokeParticles.SetActive(false);
            transform.GetComponent<SpriteRenderer>().enabled = false;
            // Replaces the prefab reference with the spawned instance, which the camera then uses
            // as P1.
            YureiDead = Instantiate(YureiDead, other.transform.position, Quaternion.identity);
            Camera.main.GetComponent<CameraBehaviour>().P1 = YureiDead;
        }
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player" && gameObject.tag == "Dead")
        {
            if (transform.GetComponent<SpriteRenderer>().enabled)
            {
                transform.GetComponent<CircleCollider2D>().enabled = false;
                other.transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled = false;
                SmokeParticles.SetActive(false);
                transform.GetComponent<SpriteRenderer>().enabled = false;
                YureiDead = Instantiate(YureiDead, other.transform.position, Quaternion.identity);
                Camera.main.GetComponent<CameraBehaviour>().P1 = YureiDead;

            }
            // Destroys the whole hierarchy from the root even when the sprite was already hidden
            // by the trigger path.
            Destroy(transform.root.gameObject);
        }
    }
    IEnumerator DelayCollider()
    {
        yield return new WaitForSeconds(.5f);
        transform.GetComponent<CircleCollider2D>().enabled = false;
    }

    IEnumerator ActiveScan()
    {
        // The chain continues only while the sprite's alpha is exactly 1; any other alpha ends it,
        // since no new coroutine is started.
        if(GetComponent<SpriteRenderer>().color.a == 1)
        {
            yield return new WaitForSeconds(.5f);
            if (Follow)
            {
                AstarPath.active.Scan();
            }

            StartCoroutine(ActiveScan());
        }
               
    }
}
