using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class BigHeadShowUp : MonoBehaviour
{
    public GameObject BigHead;
    public SkeletonAnimation SkelAnim;
    
    // Use this for initialization
    void Start()
    {
        SkelAnim = BigHead.GetComponent<SkeletonAnimation>();
        SkelAnim.loop = false;
        SkelAnim.AnimationName = "Appear";
        // "Appear" is chosen before hiding, so it plays when the trigger activates BigHead.
        BigHead.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The head shows up once: on a later entry it is already active and TiltingGhost hidden.
        if(collision.gameObject.tag == "Player" && BigHead.activeSelf == false)
        {
            BigHead.SetActive(true);
            
            // GameObject.Find sees only active objects, so TiltingGhost must be active here.
            GameObject.Find("TiltingGhost").SetActive(false);
            StartCoroutine(DelayMemory());
        }
    }

    /// <summary>
    /// Shows "Appear" for 2 s, loops "Idle" for 3 s, then plays "Dissapear" once.
    /// </summary>
    IEnumerator DelayMemory()
    {
        yield return new WaitForSeconds(2f);
        SkelAnim.loop = true;
        SkelAnim.AnimationName = "Idle";
        yield return new WaitForSeconds(3f);
        SkelAnim.loop = false;
        SkelAnim.AnimationName = "Dissapear";
    }
}
