/*
 * Makes a ghost follow the player horizontally to a point 0.2 units ahead of the way the player's
 * sprite faces, walking with a sped-up Walk animation and a looping sound, and idling once close
 * enough. Reaching the player while its sprite is shown and not in DeathFall starts a coroutine
 * that shows ParticleHair and holds the ghost in place for 5 seconds.
 */
using Spine.Unity;
using Spine.Unity.Examples;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CeilingghostBehaviour : MonoBehaviour
{
    public GameObject ParticleHair;
    public GameObject Player;
    public Vector3 TargetPosition;
    public float Distance;
    public float Speed;
    public SkeletonAnimation SkelAnim;
    public bool move;
    public AudioSource AS;
    // Start is called before the first frame update
    void Start()
    {
        ParticleHair.SetActive(false);
        move = true;
        AS = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX)
        {
            TargetPosition = new Vector3(Player.transform.position.x + 0.2f, Player.transform.position.y, Player.transform.position.z);
        }
        else
        {
            TargetPosition = new Vector3(Player.transform.position.x - 0.2f, Player.transform.position.y, Player.transform.position.z);
        }
        // AnimationName is set at the end of Update, so this branch acts on the state picked the
        // frame before. Volume only rises toward 0.3 within 3 units of the target; farther away it
        // keeps its level.
        if (SkelAnim.AnimationName == "Walk")
        {
            SkelAnim.timeScale = 3;
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(TargetPosition.x, transform.position.y, transform.position.z), Time.deltaTime * Speed);
            if (Mathf.Abs(transform.position.x - TargetPosition.x) < 3)
            {
                AS.volume = Mathf.MoveTowards(AS.volume, 0.3f, Time.deltaTime * 2);
            }
            if (AS.volume > 0.05f)
            {
                AS.UnPause();
            }
        }
        else
        {
            AS.volume = Mathf.MoveTowards(AS.volume, 0, Time.deltaTime * 2);
            if (AS.volume < 0.05f)
            {
                AS.Pause();
            }
            SkelAnim.timeScale = 1;
        }
        // Only x is compared, so vertical distance never makes the ghost walk. While the hair
        // coroutine holds move at false, the ghost stays idle.
        if (Mathf.Abs(transform.position.x - TargetPosition.x) > Distance && move)
        {
            SkelAnim.loop = true;
            SkelAnim.AnimationName = "Walk";
        }
        else
        {
            SkelAnim.loop = true;
            SkelAnim.AnimationName = "Idle2";
            if (!ParticleHair.activeSelf)
            {
                if (Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled)
                {
                    if (!Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DeathFall"))
                    {
                        StartCoroutine(SetActiveParticleHair());
                    }
                }
            }
        }
    }

    /// <summary>
    /// ParticleHair becomes active at once, so the activeSelf check in Update stops a second start.
    /// The hair is hidden 6.5 s in, after which the sequence can start again if the ghost is still
    /// idle.
    /// </summary>
    IEnumerator SetActiveParticleHair()
    {
        ParticleHair.SetActive(true);
        move = false;
        yield return new WaitForSeconds(5);
        move = true;
        yield return new WaitForSeconds(1.5f);
        ParticleHair.SetActive(false);
    }
}
