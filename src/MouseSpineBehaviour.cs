/*
 * Switches a Spine skeleton between its Idle and Jalan animations through Idle and Run. At start
 * it also picks one of two Animator idle-hole states from inspector flags.
 */
using UnityEngine;

public class MouseSpineBehaviour : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation SkelAnim; 
    public float Timer;
    public GameObject _player;

    public bool idleHole1;
    public bool idleHole2;

    // Start is called before the first frame update
    void Start()
    {
        SkelAnim = GetComponent<Spine.Unity.SkeletonAnimation>();
        SkelAnim.AnimationName = "Idle";
        _player = GameObject.FindGameObjectWithTag("Player");

        // If both flags are set, the second block runs last, so IdleHole2 ends true and IdleHole1
        // false.
        if(idleHole1 == true)
        {
            gameObject.GetComponent<Animator>().SetBool("IdleHole1",true);
            gameObject.GetComponent<Animator>().SetBool("IdleHole2", false);
        }
        if (idleHole2 == true)
        {
            gameObject.GetComponent<Animator>().SetBool("IdleHole1", false);
            gameObject.GetComponent<Animator>().SetBool("IdleHole2", true);
        }
    }
    public void Idle()
    {
        SkelAnim.AnimationName = "Idle";
    }
    public void Run()
    {
        SkelAnim.AnimationName = "Jalan";
    }
}
