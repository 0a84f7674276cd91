/*
 * Drives an enemy that walks toward the object tagged Player while follow is set, turns to face
 * the player, and pauses its Spine animation when level with it. It returns to its start position
 * whenever the Restart preference is 1. Touching Box2D or a Dead-tagged object stops it and plays
 * Idle, and a coroutine resumes following with Jalan after a random delay. When the player is in
 * the Death animator state, its colliders are turned off.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;

public class ZombieBehaviour : MonoBehaviour
{
    private GameObject Player;
    public SkeletonAnimation SkelAnim;
    public float Speed;
    private Vector3 StartPos;
    public bool follow = false;
    public bool OnlyXAxis = false;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        SkelAnim = GetComponent<SkeletonAnimation>();
        StartPos = this.gameObject.transform.position;
    }

    void LateUpdate()
    {
        // This is checked every frame, so while the preference stays 1 the enemy is held at its
        // start position and cannot follow.
        if (PlayerPrefs.GetInt("Restart") == 1)
        {
            this.gameObject.transform.position = StartPos;
            follow = false;
        }
        if (follow)
        {
            // With OnlyXAxis set, the goal keeps the enemy's own y and z, so it only slides
            // horizontally.
            if (OnlyXAxis == false)
            {
                this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, Player.transform.position, Speed * Time.deltaTime);
            }
            else
            {
                this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, new Vector3(Player.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z), Speed * Time.deltaTime);
            }
           

        }



        // A 180-degree turn about y makes it face a player to its right, and initialFlipX is set
        // to match.
        if (Player.transform.position.x > this.transform.position.x)
        {
            SkelAnim.initialFlipX = true;
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        else
        {
            SkelAnim.initialFlipX = false;
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

        }

        // This is exact float equality, so timeScale 0 freezes the animation only when both x
        // values are identical.
        if (this.gameObject.transform.position.x == Player.transform.position.x)
        {
            SkelAnim.timeScale = 0;
            
        }
        else
        {
            SkelAnim.timeScale = 1;
            
        }
        // The circle collider on the child named Dead is off while the player is more than 0.3
        // units above the enemy's origin.
        if (Player.transform.position.y > this.transform.position.y+0.3f)
        {
            this.transform.Find("Dead").GetComponent<CircleCollider2D>().enabled = false;
        }
        else
        {
            this.transform.Find("Dead").GetComponent<CircleCollider2D>().enabled = true;
        }
    }

    void Update()
    {
        if (Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death"))
        {
            this.transform.GetComponent<BoxCollider2D>().enabled = false;
            this.transform.Find("Dead").gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // While inside the Box2D trigger, the enemy is pushed 0.01 units per physics step away
        // from its x position.
        if (other.gameObject.name == "Box2D")
        {
            if (other.gameObject.transform.position.x > this.transform.position.x)
            {
                this.gameObject.transform.position -= new Vector3(0.01f, 0.0f, 0.0f);
            }
            if (other.gameObject.transform.position.x < this.transform.position.x)
            {
                this.gameObject.transform.position += new Vector3(0.01f, 0.0f, 0.0f);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.name == "Box2D" || other.gameObject.tag == "Dead")
        {
            follow = false;
            SkelAnim.AnimationName = "Idle";
            StartCoroutine(MovePerSecond());
        }
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.name == "Box2D" || other.gameObject.tag == "Dead")
        {
            // If contact lasts long enough for the coroutine to switch back to Jalan, this stops
            // the enemy again and starts a new random wait.
            if (SkelAnim.AnimationName != "Idle")
            {
                follow = false;
                SkelAnim.AnimationName = "Idle";
                StartCoroutine(MovePerSecond());
            }
        }

        if (other.gameObject.name == "Box2D" || other.gameObject.tag == "Dead")
        {
            if (other.gameObject.transform.position.x > this.transform.position.x)
            {
                this.gameObject.transform.position -= new Vector3(0.01f, 0.0f, 0.0f);
            }
            else
            {
                this.gameObject.transform.position += new Vector3(0.01f, 0.0f, 0.0f);
            }
        }
       
    }

    IEnumerator MovePerSecond()
    {

        // Waits a random 0 to 5 seconds, then resumes following with the Jalan animation.
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 5.0f));
        follow = true;
        SkelAnim.AnimationName = "Jalan";
    }
}
