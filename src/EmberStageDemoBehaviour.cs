/*
 * Runs a bucket-lift sequence. When a Player enters this trigger, it plays a splash, switches the
 * bucket's two Spine halves to their climb animations, parents the player to Embers and sets
 * EmbersMove. While EmbersMove is set, Update slides the bucket and this object's BoxCollider2D
 * offset toward x = 6.1 at Speed units per second. On the way it shows SpineRambut once, swaps it
 * for SpriteWaterSplash on arrival, and gives control back to the child "P1" past x = 6.
 * ActiveRipple runs in parallel: it freezes the player and stages the ripple animations on timed
 * waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
public class EmberStageDemoBehaviour : MonoBehaviour
{
    public GameObject Splash;
    public GameObject Embers;
    public GameObject SpineRambut;
    public GameObject SpriteWaterSplash;
    public bool EmbersMove;
    public float Speed;
    public GameObject WaterCollider;

    void Start()
    {
        Splash.SetActive(false);
        SpineRambut.SetActive(false);
        // The Animator on SpineRambut's parent stays frozen at speed 0 until Update reaches the
        // hair band and sets it to 1.
        SpineRambut.transform.parent.GetComponent<Animator>().speed = 0;
        SpriteWaterSplash.SetActive(false);
        EmbersMove = false;
        // One End handler, added here once: when the climb ends, both halves of the bucket go
        // back to their looping idles.
        Embers.transform.Find("EmberBlakang").GetComponent<SkeletonAnimation>().AnimationState.End += (TrackEntry a) =>
        {
            if (Embers.transform.Find("EmberBlakang").GetComponent<SkeletonAnimation>().AnimationName ==
                "Naik (ember) belakang")
            {
                Embers.transform.Find("EmberBlakang").GetComponent<SkeletonAnimation>().AnimationName =
                    "Idle ember belakang";
                Embers.transform.Find("EmberDepan").GetComponent<SkeletonAnimation>().AnimationName =
                    "Idle ember depan";
                Embers.transform.Find("EmberBlakang").GetComponent<SkeletonAnimation>().loop = true;
                Embers.transform.Find("EmberDepan").GetComponent<SkeletonAnimation>().loop = true;
            }
        };
    }

    // Update is called once per frame
    void Update()
    {
        if(EmbersMove == true)
        {
            // MoveTowards never overshoots and returns the exact target once the remaining
            // distance fits in one step, so the bucket stops at exactly 6.1. That is what lets the
            // exact equality checks further down succeed.
            if (Embers.transform.localPosition.x <= 6.1f)
            {
                Embers.transform.localPosition = Vector3.MoveTowards(Embers.transform.localPosition, new Vector3(6.1f, 0,
             0), Time.deltaTime * Speed);

                // The collider offset steps toward x = 6.1 by the same per-frame amount as the
                // bucket and keeps its own y.
                GetComponent<BoxCollider2D>().offset = Vector2.MoveTowards(GetComponent<BoxCollider2D>().offset, new 
             Vector2(6.1f, GetComponent<BoxCollider2D>().offset.y), Time.deltaTime * Speed);
                // Example: with Speed 2 and deltaTime 0.02 the step is 0.04. This test then passes
                // once x is at most 1.24, and the inner check still needs x of at least 1.124.
                if (Embers.transform.localPosition.x - Time.deltaTime * Speed <= 1.2f)
                {
                    // The narrow band from 1.124 to 1.2, widened by this frame's step so that no
                    // step can pass over it, fires the hair effect once on the way past; the
                    // activeSelf check stops it firing again.
                    if (Embers.transform.localPosition.x >= 1.124f)
                    {
                        if (SpineRambut.activeSelf == false)
                        {
                            SpineRambut.transform.parent.GetComponent<Animator>().speed = 1;
                            SpineRambut.SetActive(true);
                            // The splash sprite is hidden while the hair effect plays; it comes
                            // back only on arrival.
                            SpriteWaterSplash.SetActive(false);
                        }
                    }
                }
            }
        }
        if (EmbersMove == true)
        {
            // Once the bucket sits exactly on 6.1, movement stops, and Update starts setting the
            // ripple to its idle name.
            if (Embers.transform.localPosition.x == 6.1f)
            {
                EmbersMove = false;
            }
        }
        // This runs on every frame the bucket is at 6.1, but the activeSelf test limits the swap
        // to once. The splash sprite takes the hair effect's local x, then the hair is hidden.
        if (Embers.transform.localPosition.x == 6.1f && SpriteWaterSplash.activeSelf == false)
        {
            SpriteWaterSplash.transform.localPosition = new Vector3(SpineRambut.transform.localPosition.x,
           SpriteWaterSplash.transform.localPosition.y, SpriteWaterSplash.transform.localPosition.z);
            SpineRambut.SetActive(false);
            SpriteWaterSplash.SetActive(true);
        }
        // Find returns null once the player is no longer a child named P1 of Embers, and then this
        // hand-back is skipped.
        if (Embers.transform.localPosition.x > 6)
        {
            if (Embers.transform.Find("P1") != null)
            {
                if (Embers.transform.Find("P1").GetComponent<PlayerPlatformerController>().PlayerMoving == false)
                {
                    Embers.transform.Find("P1").GetComponent<PlayerPlatformerController>().PlayerMoving = true;
                }
            }
        }
        // The name is reassigned on every frame EmbersMove is false. Any name ActiveRipple sets
        // therefore stays in place only while the bucket is moving.
        if (EmbersMove == false)
        {
            Embers.transform.Find("RippleIdle").GetComponent<SkeletonAnimation>().AnimationName = "Idle Ripple";
        }
    }
    /// <summary>
    /// Every Player entry restarts the whole sequence, including a new ActiveRipple coroutine.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // The splash is switched off first so that the SetActive(true) below is a fresh
            // activation.
            if (Splash.activeSelf == true)
            {
                Splash.SetActive(false);
            }
            Splash.transform.position = new Vector3(Embers.transform.position.x, Splash.transform.position.y,
           Splash.transform.position.z);
            Splash.GetComponent<SkeletonAnimation>().Skeleton.SetToSetupPose();
            // The third argument is an assignment expression: it sets loop to false and passes
            // that false as the loop flag for track 0.
            Splash.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "Naik (spash)", Splash.
           GetComponent<SkeletonAnimation>().loop = false);
            Splash.SetActive(true);
            EmbersMove = true;
            // The water collider stays off while the player is inside this trigger;
            // OnTriggerExit2D turns it back on.
            WaterCollider.SetActive(false);
            Embers.transform.Find("EmberBlakang").GetComponent<SkeletonAnimation>().AnimationName = "Naik (ember) belakang";
            Embers.transform.Find("EmberDepan").GetComponent<SkeletonAnimation>().AnimationName = "Naik (ember) depan";
            Embers.transform.Find("EmberBlakang").GetComponent<SkeletonAnimation>().loop = false;
            Embers.transform.Find("EmberDepan").GetComponent<SkeletonAnimation>().loop = false;
            // The ripple is hidden here; ActiveRipple shows it again 1.25 seconds later.
            Embers.transform.Find("RippleIdle").gameObject.SetActive(false);
            StartCoroutine(ActiveRipple());
            // Parenting makes the player ride along as Update moves Embers. Update and
            // ActiveRipple find the player later as Embers' child named P1.
            other.transform.parent = Embers.transform;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            WaterCollider.SetActive(true);
        }
    }
    /// <summary>
    /// Timeline: at 0.5 s the player is frozen (PlayerMoving false, both velocity parameters 0). At
    /// 1.25 s the ripple reappears playing Jalan1 once, with its renderer hidden for 0.15 s. At
    /// 6.25 s it loops Jalan2. Find("P1") must succeed at each step.
    /// </summary>
    IEnumerator ActiveRipple()
    {
        yield return new WaitForSeconds(0.5f);
        Embers.transform.Find("P1").gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving = false;
        Embers.transform.Find("P1").gameObject.GetComponent<Animator>().SetFloat("velocityX", 0);
        Embers.transform.Find("P1").gameObject.GetComponent<Animator>().SetFloat("velocityY", 0);
        yield return new WaitForSeconds(0.75f);
        Embers.transform.Find("RippleIdle").gameObject.SetActive(true);
        Embers.transform.Find("RippleIdle").GetComponent<SkeletonAnimation>().loop = false;
        Embers.transform.Find("RippleIdle").GetComponent<SkeletonAnimation>().AnimationName = "Jalan1";
        Embers.transform.Find("RippleIdle").GetComponent<MeshRenderer>().enabled = false;
        yield return new WaitForSeconds(0.15f);
        Embers.transform.Find("RippleIdle").GetComponent<MeshRenderer>().enabled = true;
        yield return new WaitForSeconds(4.85f);
        Embers.transform.Find("RippleIdle").GetComponent<SkeletonAnimation>().loop = true;
        Embers.transform.Find("RippleIdle").GetComponent<SkeletonAnimation>().AnimationName = "Jalan2";
    }
}
