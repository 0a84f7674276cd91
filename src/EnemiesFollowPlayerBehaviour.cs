/*
 * Makes an enemy chase the object tagged Player once triggered. Entering its trigger or calling
 * FollowTruePocong sets follow and disables its own BoxCollider2D, so the trigger fires once.
 * While following and not paused, Update moves it toward the player (only along x when OnlyXAxis),
 * switches the sprite's Animator between Jump and a frozen Idle, and flips localScale.x to face
 * the player. Going left of Stopper spawns dust and deactivates the enemy. A PlayerPrefs "Restart"
 * value of 1 resets it, and the player's death ends the chase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class EnemiesFollowPlayerBehaviour : MonoBehaviour
{
    public GameObject Player;
    public float Speed;
    /// <summary>
    /// World position captured in Start; it is restored whenever the Restart flag reads 1.
    /// </summary>
    Vector3 StartPos;
    public bool follow;
    public bool OnlyXAxis;
    public GameObject HeavyDustParticles;
    public GameObject PocongSprite;
    public GameObject Stopper;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        StartPos = gameObject.transform.position;
        follow = false;
    }

    void Update()
    {
        // A timeScale of 0 (paused) skips all movement and instead holds the sprite on a frozen
        // Idle.
        if (Time.timeScale > 0)
        {
            // The flag is read on every frame, so while it stays 1 the enemy is pinned to StartPos
            // and cannot follow.
            if (PlayerPrefs.GetInt("Restart") == 1)
            {
                gameObject.transform.position = StartPos;
                follow = false;
            }
            if (follow == true)
            {
                if (OnlyXAxis == false)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, Player.transform.position, Speed * Time.deltaTime);
                }
                else
                {
                    // y and z keep the enemy's own values, so the chase is purely horizontal.
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(Player.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Speed * Time.deltaTime);
                }
                if (Stopper != null)
                {
                    // Example: with Stopper at x = -3, an enemy moving left to -3.01 with a
                    // visible sprite spawns dust at the sprite and deactivates itself, which also
                    // stops its Update.
                    if (gameObject.transform.position.x < Stopper.transform.position.x)
                    {
                        if (follow == true)
                        {
                            if (PocongSprite.GetComponent<SpriteRenderer>().enabled == true)
                            {
                                Instantiate(HeavyDustParticles, PocongSprite.transform.position, Quaternion.identity);
                                gameObject.SetActive(false);
                            }
                        }
                    }
                }
                // Exact equality can happen because MoveTowards lands on the target once it is
                // within one step; the jump animation then pauses.
                if (gameObject.transform.position.x == Player.transform.position.x)
                {
                    PocongSprite.GetComponent<Animator>().SetTrigger("Idle");
                    PocongSprite.GetComponent<Animator>().speed = 0;
                }
                else
                {
                    PocongSprite.GetComponent<Animator>().SetTrigger("Jump");
                    PocongSprite.GetComponent<Animator>().speed = 1;
                }
                // The sign is flipped only when it is wrong, so the scale's size is kept: positive
                // x faces right, negative faces left. Equal x leaves the scale unchanged.
                if (Player.transform.position.x > gameObject.transform.position.x)
                {
                    if (gameObject.transform.localScale.x < 0)
                    {
                        gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
                    }
                    Debug.Log("FlipX True");
                }
                else if (Player.transform.position.x < gameObject.transform.position.x)
                {
                    if (gameObject.transform.localScale.x > 0)
                    {
                        gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
                    }
                    Debug.Log("FlipX False");
                }
            }
        }
        else
        {
            PocongSprite.GetComponent<Animator>().SetTrigger("Idle");
            PocongSprite.GetComponent<Animator>().speed = 0;
        }
        // Both death checks run on every frame, paused or not. They also disable the own collider
        // and the child DeadTriggerPocong's collider, so the enemy can no longer trigger anything.
        if (Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DeathPocongRight") || Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DeathPocongLeft"))
        {
            follow = false;
            PocongSprite.GetComponent<Animator>().SetTrigger("Idle");
            GetComponent<BoxCollider2D>().enabled = false;
            transform.Find("DeadTriggerPocong").GetComponent<BoxCollider2D>().enabled = false;
        }
        if (Player.GetComponent<PlayerPlatformerController>().Death == true)
        {
            follow = false;
            PocongSprite.GetComponent<Animator>().SetTrigger("Idle");
            GetComponent<BoxCollider2D>().enabled = false;
            transform.Find("DeadTriggerPocong").GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    /// <summary>
    /// This fires only while the own BoxCollider2D is enabled, and disabling it makes the trigger
    /// one-shot. Only an object named "Pocong" also gets the Jump trigger here.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            follow = true;
            GetComponent<BoxCollider2D>().enabled = false;
            if (gameObject.name == "Pocong")
            {
                PocongSprite.GetComponent<Animator>().SetTrigger("Jump");
            }
        }
    }
    public void FollowTruePocong()
    {
        follow = true;
        GetComponent<BoxCollider2D>().enabled = false;
        PocongSprite.gameObject.GetComponent<Animator>().SetTrigger("Jump");
    }
    public void StageDemoAnimationPocong()
    {
        StartCoroutine(SetActivePocong2());
    }
    /// <summary>
    /// Dust appears at StartPocongAnimPos. 0.1 s later the StageDemo trigger is set, and 3.4 s
    /// after that the enemy is moved to "StartPocongAnimPos (1)" and starts following.
    /// </summary>
    IEnumerator SetActivePocong2()
    {
        Instantiate(HeavyDustParticles, GameObject.Find("StartPocongAnimPos").transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.1f);
        PocongSprite.gameObject.GetComponent<Animator>().SetTrigger("StageDemo");
        yield return new WaitForSeconds(3.4f);
        transform.position = GameObject.Find("StartPocongAnimPos (1)").transform.position;
        FollowTruePocong();
    }
}
