/*
 * Moves a painting's eyes toward the player while the player stands in its trigger, and eases them
 * back toward rest every frame. The eyes are kept inside a box whose vertical range narrows the
 * further they stray sideways. Entering and leaving the trigger also drive a Spine
 * SkeletonAnimation. For Painting1 this means an opening clip followed by a slow looping idle,
 * then a closing clip that freezes. Other paintings simply play or pause through timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Picture1Behaviour : MonoBehaviour
{
    /// <summary>
    /// True while the player is inside the trigger; it enables the clamp in LateUpdate.
    /// </summary>
    public bool Player;
    public GameObject Eyes;
    public float ClampedLeft;
    public float ClampedRight;
    public float ClampedTop;
    public float ClampedBottom;
    /// <summary>
    /// The bounds as set in the inspector, kept so that the narrowed bounds can be rebuilt each
    /// frame.
    /// </summary>
    public float tempClampedLeft;
    public float tempClampedRight;
    public float tempClampedTop;
    public float tempClampedBottom;
    public Vector3 OriginalPosEyes;
    private Vector3 ClampPosition;
    private float DeltaPos;
    public SkeletonAnimation SA;
    public string NameAnimationOpenEyes;
    public string NameAnimation;
    public string NameAnimationCloseEyes;
    public bool Painting1;

    void Start()
    {
        OriginalPosEyes = Eyes.transform.localPosition;
        tempClampedBottom = ClampedBottom;
        tempClampedLeft = ClampedLeft;
        tempClampedRight = ClampedRight;
        tempClampedTop = ClampedTop;
    }

    void LateUpdate()
    {
        if (Player)
        {
            // The vertical band shrinks by half the sideways offset from rest. With rest x 0.15,
            // eyes at 0.05, bottom -0.2 and top 0.2, DeltaPos is 0.05 and the band becomes -0.15
            // to 0.15. At exactly 0.15 neither branch runs and the last bounds stay.
            if (Eyes.transform.localPosition.x < 0.15f)
            {
                //left
                DeltaPos = (OriginalPosEyes.x - Eyes.transform.localPosition.x) / 2f;
                ClampedBottom = tempClampedBottom + DeltaPos;
                ClampedTop = tempClampedTop - DeltaPos;
            }

            if (Eyes.transform.localPosition.x > 0.15f)
            {
                //right
                DeltaPos = (Eyes.transform.localPosition.x - OriginalPosEyes.x) / 2f;
                ClampedBottom = tempClampedBottom + DeltaPos;
                ClampedTop = tempClampedTop - DeltaPos;
            }

            ClampPosition = Eyes.transform.localPosition;
            ClampPosition.x = Mathf.Clamp(ClampPosition.x, ClampedLeft, ClampedRight);
            ClampPosition.y = Mathf.Clamp(ClampPosition.y, ClampedBottom, ClampedTop);
            Eyes.transform.localPosition = ClampPosition;
        }

        // Runs even while the player is present, so the eyes settle where this pull back, at three
        // times the frame time, balances the pull toward the player in OnTriggerStay2D.
        Eyes.transform.localPosition = Vector3.Lerp(Eyes.transform.localPosition, OriginalPosEyes, Time.deltaTime * 3f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (Painting1)
            {
                // timeScale 0 means the painting is paused or closed, and the close clip that it
                // may still be playing counts as closed, so opening runs once per visit and stops
                // a pending close.
                if (SA.timeScale == 0 || SA.AnimationName == NameAnimationCloseEyes)
                {
                    StopAllCoroutines();
                    SA.AnimationName = NameAnimationOpenEyes;
                    SA.timeScale = 1;
                    StartCoroutine(StartIdlePaintingSpine());
                }

            }
            else
            {
                if (SA.timeScale == 0)
                {
                    SA.timeScale = 1;
                }
            }
        }


    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // The eyes chase the player's x and y in world space while keeping their own depth.
            Eyes.transform.position = Vector3.Lerp(Eyes.transform.position, new Vector3(other.transform.position.x, other.transform.position.y, Eyes.transform.position.z), Time.deltaTime);

            if (!Player)
            {
                Player = true;
            }
        }

    }



    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (Player)
            {
                Player = false;
            }

            if (Painting1)
            {
                SA.loop = false;
                SA.timeScale = 1;
                SA.AnimationName = NameAnimationCloseEyes;
                // A pending switch to the idle is stopped.
                StopAllCoroutines();
                StartCoroutine(StartClosePaintingSpine());
            }
            else
            {
                // Other paintings just pause their animation where it is.
                if (SA.timeScale == 1)
                {
                    SA.timeScale = 0;
                }

            }

        }

    }

    IEnumerator StartIdlePaintingSpine()
    {
        // After 0.2 s the opening clip gives way to the looping idle at half speed.
        yield return new WaitForSeconds(0.2f);
        SA.loop = true;
        SA.timeScale = 0.5f;
        SA.AnimationName = NameAnimation;
    }

    IEnumerator StartClosePaintingSpine()
    {
        // After 0.2 s the close clip is frozen with timeScale 0, which OnTriggerEnter2D reads as
        // closed.
        yield return new WaitForSeconds(0.2f);
        SA.loop = false;
        SA.timeScale = 0;        
    }



}
