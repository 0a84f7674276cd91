/*
 * Runs a timed sequence over this object's children. A countdown paces the crowd stepping forward,
 * and a right press must come in a short window after the countdown runs out. StartCallingFirst,
 * begun from FirstCall, rebuilds the child arrays and targets and then sets StartCallingTheChild,
 * which turns on the Update loop. The loop reads input, decrements TempCallingPerMinute and moves
 * each child toward its TempPositionX entry. Pressing too early, pressing left or missing the
 * window starts coroutines that bump slot Length-2, run a death sequence and set
 * DeadAlreadyCalled, which ends input. Slot Length-2 has no SkeletonAnimation, and the last child
 * walks in from x = -4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CroudsGrupBehaviour : MonoBehaviour
{

    /// <summary>
    /// Switch for the Update loop. It is set only at the end of StartCallingTheChild's setup in
    /// StartCallingFirst, and cleared by the end sequence, TurnAround and DeathByCrowds.
    /// </summary>
    public bool StartCallingTheChild;
    [SerializeField]
    private bool StartCalling;
    public float CallingMaxPerMinute;
    /// <summary>
    /// Countdown in seconds. It is reduced by deltaTime every frame the loop is on, and reset to a
    /// random value between 3 and CallingMaxPerMinute after a step.
    /// </summary>
    public float TempCallingPerMinute;
    public GameObject[] Crowds;
    /// <summary>
    /// Target local x per child. Most steps add 0.2 to most entries.
    /// </summary>
    public float[] TempPositionX;
    public float Speed;
    /// <summary>
    /// False until the first press of any kind. While it is false, the last child closes on its
    /// target at triple Speed.
    /// </summary>
    private bool Switch;
    /// <summary>
    /// Set as soon as either death coroutine starts, so no further input is read.
    /// </summary>
    public bool DeadAlreadyCalled;
    public bool AnimationCrashFront;
    public bool AnimationCrashBack;
    public float TempLerp;
    public GameObject Cracks;
    private Vector3 CrackVector3;
    public GameObject Colliders;
    public Spine.Unity.SkeletonAnimation[] SkelAnim;
    public GameObject BloodParticles;
    /// <summary>
    /// Blocks repeated presses from a held axis. It is cleared when any child reaches its
    /// TempPositionX entry.
    /// </summary>
    public bool OncePush;
    /// <summary>
    /// Set once the child at index 9 passes x 0.78. After that, presses are ignored.
    /// </summary>
    public bool LockButton;
    // Start is called before the first frame update
    void Start()
    {
        
        // The timer keeps this value until the loop is switched on, because it is only decremented
        // inside the StartCallingTheChild block.
        TempCallingPerMinute = Random.Range(3, CallingMaxPerMinute);
        StartCalling = true;
        StartCallingTheChild = false;
        

        Crowds = new GameObject[transform.childCount];
        TempPositionX = new float[Crowds.Length];
        SkelAnim = new Spine.Unity.SkeletonAnimation[Crowds.Length];
        Switch = false;
        DeadAlreadyCalled = false;

        for(int i =0; i < Crowds.Length;i++)
        {
            Crowds[i] = transform.GetChild(i).gameObject;
            // Every child except the last targets 0.2 to the right of where it stands. The last
            // child is moved to x = -4 and targets its original x, so it walks in from the left.
            // Index Length-2 gets no SkeletonAnimation.
            if(i != Crowds.Length -1  )
            {
                TempPositionX[i] = Crowds[i].transform.localPosition.x + 0.2f;
                if(i != Crowds.Length - 2)
                {
                SkelAnim[i] = Crowds[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                }

            }
            else
            {
                TempPositionX[i] = Crowds[i].transform.localPosition.x;
                Crowds[i].transform.localPosition = new Vector3(-4,Crowds[i].transform.localPosition.y,Crowds[i].transform.localPosition.z);
                if (i != Crowds.Length - 2)
                {
                    SkelAnim[i] = Crowds[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                }

            }
        }

        AnimationCrashFront = false;
        AnimationCrashBack = false;
        TempLerp = 0f;
        // Cracks start at zero width. The end sequence widens them to 0.15, and that width also
        // stops the end sequence from running twice.
        Cracks.transform.localScale = new Vector3(0, Cracks.transform.localScale.y, Cracks.transform.localScale.z);
        CrackVector3 = Cracks.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(Crowds != null)
        {
            // Crash slides move toward TempLerp at 1 unit per second and end on exact arrival. The
            // back crash also pulls the last child to a point 0.25 behind.
            if(AnimationCrashFront)
            {
                Crowds[Crowds.Length - 2].transform.localPosition = Vector3.MoveTowards(Crowds[Crowds.Length - 2].transform.localPosition, new Vector3(TempLerp, Crowds[Crowds.Length - 2].transform.localPosition.y, Crowds[Crowds.Length - 2].transform.localPosition.z), Time.deltaTime);
                if (Crowds[Crowds.Length - 2].transform.localPosition.x == TempLerp)
                {
                    AnimationCrashFront = false;
                }
            }
            if (AnimationCrashBack)
            {
                Crowds[Crowds.Length - 2].transform.localPosition = Vector3.MoveTowards(Crowds[Crowds.Length - 2].transform.localPosition, new Vector3(TempLerp, Crowds[Crowds.Length - 2].transform.localPosition.y, Crowds[Crowds.Length - 2].transform.localPosition.z), Time.deltaTime);
                Crowds[Crowds.Length - 1].transform.localPosition = Vector3.MoveTowards(Crowds[Crowds.Length - 1].transform.localPosition, new Vector3(TempLerp - 0.25f, Crowds[Crowds.Length - 1].transform.localPosition.y, Crowds[Crowds.Length - 1].transform.localPosition.z), Time.deltaTime);
                if (Crowds[Crowds.Length - 2].transform.localPosition.x == TempLerp)
                {
                    AnimationCrashBack = false;
                }
            }
        }

        if(StartCallingTheChild == true)
        {
            // The end sequence fires once the last child is past x 0.55 while the timer is at or
            // below 0.1. It stops the loop, swaps the canvas children under Crowds[0], disables
            // Colliders and makes the player's animator jump.
            if(Crowds[Crowds.Length - 1].transform.localPosition.x > 0.55f && TempCallingPerMinute <= 0.1f)
            {
                if(Cracks.transform.localScale.x != 0.15f)
                {
                    StartCallingTheChild = false;
                    StartCalling = false;
                    Cracks.transform.localScale = new Vector3(0.15f, Cracks.transform.localScale.y, Cracks.transform.localScale.z);
                    Crowds[0].transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
                    Crowds[0].transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
                    Crowds[0].transform.GetChild(0).transform.GetChild(2).gameObject.SetActive(false);
                    Crowds[0].transform.GetChild(0).GetComponent<NextCanvasBehaviour>().Call();
                    Crowds[0].transform.GetChild(0).GetComponent<NextCanvasBehaviour>().Timer = 5f;
                    Colliders.SetActive(false);

                    GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("Jump");
                    GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetBool("Grounded", false);
                    GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetFloat("velocityY", 0.5f);


                }
            }

            if (DeadAlreadyCalled == false)
            {
                // This is a correct step: right is pressed while the timer is between -0.5 and 0,
                // the half second after the countdown ran out. It restarts the countdown, advances
                // every target but index 0 by 0.2, and starts the walk on all children except
                // index 0 and Length-2. For example, a 4 s countdown opens the window at 4 s, and
                // a press at 4.3 s counts.
                if (Input.GetAxis("Horizontal") > 0 && StartCalling == false && TempCallingPerMinute < 0f && TempCallingPerMinute > -0.5f && OncePush == false && LockButton == false)
                {
                    Debug.Log("Pressed = " + TempCallingPerMinute);
                    OncePush = true;
                    TempCallingPerMinute = Random.Range(3f, CallingMaxPerMinute);
                    StartCalling = true;
                    GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("CrowdWalk");

                    for (int i = 0; i < Crowds.Length; i++)
                    {
                        if (i != 0)
                        {
                            TempPositionX[i] = TempPositionX[i] + 0.2f;
                        }
                        if (i != Crowds.Length - 2 && i != 0)
                        {
                            SkelAnim[i].loop = true;
                            SkelAnim[i].AnimationName = "Jalan";
                            SkelAnim[i].timeScale = 3f;
                        }

                    }

                    if (Switch == false)
                    {
                        Switch = true;
                    }
                }
                else if (Input.GetAxis("Horizontal") > 0 && OncePush == false && TempCallingPerMinute > 0 && LockButton == false)
                {
                    // This is an early press: right while the timer is still above 0. The timer
                    // drops to 0.5, slot Length-2 targets 0.1 further, and TurnAround,
                    // DeathByCrowds and CrashWithFrontCrowds start together.
                    Debug.Log("Pressed = " + TempCallingPerMinute);
                    OncePush = true;
                    TempCallingPerMinute = 0.5f;
                    GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("CrowdBumpFront");
                    for (int i = 0; i < Crowds.Length; i++)
                    {
                        if (i != 0 && i != Crowds.Length - 2)
                        {
                            TempPositionX[i] = TempPositionX[i];
                        }
                        else if (i == Crowds.Length - 2)
                        {
                            TempPositionX[i] = TempPositionX[i] + 0.1f;
                        }

                    }


                    if (Switch == false)
                    {
                        Switch = true;
                    }
                    StartCoroutine(TurnAround());
                    StartCoroutine(DeathByCrowds());
                    StartCoroutine(CrashWithFrontCrowds());
                }
                else if (Input.GetAxis("Horizontal") < 0 && OncePush == false && LockButton == false)
                {
                    // A left press at any timer value resets the countdown, puts the last child in
                    // Idle3, and starts DeathByCrowds2 and CrashWithBackCrowds. StartCalling is
                    // forced back on, so the crowd keeps moving in the meantime.
                    Debug.Log("Pressed = " + TempCallingPerMinute);
                    OncePush = true;
                    TempCallingPerMinute = Random.Range(3, CallingMaxPerMinute);
                    GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("CrowdBumpBack");
                    for (int i = 0; i < Crowds.Length; i++)
                    {
                        if (i != 0 && i != Crowds.Length - 2 && i != Crowds.Length - 1)
                        {
                            TempPositionX[i] = TempPositionX[i];
                        }
                        else if (i == Crowds.Length - 2)
                        {
                            TempPositionX[i] = TempPositionX[i];
                        }
                        if (i == Crowds.Length - 1)
                        {
                            SkelAnim[i] = Crowds[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                            SkelAnim[i].loop = true;
                            SkelAnim[i].AnimationName = "Idle3";
                            SkelAnim[i].timeScale = 1f;
                        }

                    }



                    if (Switch == false)
                    {
                        Switch = true;
                    }
                    if (StartCalling == false)
                    {
                        StartCalling = true;
                    }
                    StartCoroutine(DeathByCrowds2());
                    StartCoroutine(CrashWithBackCrowds());
                }
                else if (TempCallingPerMinute < -0.5f)
                {
                    // This is a missed window: no press came before the timer fell below -0.5. It
                    // takes the same back-crash and death path as a left press, and also advances
                    // the other regular children by 0.2.
                    Debug.Log("Not Pressed = " + TempCallingPerMinute);
                    TempCallingPerMinute = Random.Range(3, CallingMaxPerMinute);
                    GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("CrowdBumpBack");
                    for (int i = 0; i < Crowds.Length; i++)
                    {
                        if (i != 0 && i != Crowds.Length - 2 && i != Crowds.Length - 1)
                        {
                            TempPositionX[i] = TempPositionX[i] + 0.2f;
                        }
                        else if (i == Crowds.Length - 2)
                        {
                            TempPositionX[i] = TempPositionX[i];
                        }
                        if (i == Crowds.Length - 1)
                        {
                            SkelAnim[i] = Crowds[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                            SkelAnim[i].loop = true;
                            SkelAnim[i].AnimationName = "Idle3";
                            SkelAnim[i].timeScale = 1f;
                        }
                    }



                    if (Switch == false)
                    {
                        Switch = true;
                    }
                    if (StartCalling == false)
                    {
                        StartCalling = true;
                    }
                    StartCoroutine(DeathByCrowds2());
                    StartCoroutine(CrashWithBackCrowds());
                }
            }

            // The countdown keeps running on every frame of the loop, even after a death sequence
            // has started.
            TempCallingPerMinute -= Time.deltaTime;

            if (StartCalling == true)
            {

                if (TempCallingPerMinute > 0f)
                {
                    for (int i = 0; i < Crowds.Length; i++)
                    {
                        if (i != 0)
                        {
                            // Children past x 0.78 leave the line. They keep walking to x 3 and
                            // hide their mesh on arrival.
                            if (Crowds[i].transform.localPosition.x > 0.78f)
                            {
                                
                                Crowds[i].transform.localPosition = Vector3.MoveTowards(Crowds[i].transform.localPosition, new Vector3(3f, Crowds[i].transform.localPosition.y, Crowds[i].transform.localPosition.z), Time.deltaTime * Speed);
                                if(i == 9)
                                {
                                    LockButton = true;
                                }
                                if(Crowds[i].transform.localPosition.x >= 3f)
                                {
                                    Crowds[i].GetComponent<MeshRenderer>().enabled = false;
                                }

                            }
                            else
                            {
                                if (Crowds[i].transform.localPosition.x != TempPositionX[i] && i != Crowds.Length - 1)
                                {
                                    Crowds[i].transform.localPosition = Vector3.MoveTowards(Crowds[i].transform.localPosition, new Vector3(TempPositionX[i], Crowds[i].transform.localPosition.y, Crowds[i].transform.localPosition.z), Time.deltaTime * Speed);
                                }
                                else if (Switch == false)
                                {
                                    Crowds[i].transform.localPosition = Vector3.MoveTowards(Crowds[i].transform.localPosition, new Vector3(TempPositionX[i], Crowds[i].transform.localPosition.y, Crowds[i].transform.localPosition.z), Time.deltaTime * (Speed * 3f));
                                }
                                else
                                {
                                    Crowds[i].transform.localPosition = Vector3.MoveTowards(Crowds[i].transform.localPosition, new Vector3(TempPositionX[i], Crowds[i].transform.localPosition.y, Crowds[i].transform.localPosition.z), Time.deltaTime * Speed);
                                }
                                
                            }



                            
                        }

                        // Exact equality holds because MoveTowards lands on the target. Any
                        // arrival clears OncePush so the next press is accepted, and walking
                        // children switch to Idle2.
                        if (Crowds[i].transform.localPosition.x == TempPositionX[i])
                        {
                            if (OncePush == true)
                            {
                                OncePush = false;
                            }
                            if (i != Crowds.Length - 2 && i != 0)
                            {
                                if (SkelAnim[i].AnimationName == "Jalan3" || SkelAnim[i].AnimationName == "Jalan")
                                {
                                    SkelAnim[i].loop = true;
                                    SkelAnim[i].AnimationName = "Idle2";
                                    SkelAnim[i].timeScale = 1f;
                                }

                            }




                        }

                    }
                    if (SkelAnim[0].AnimationName != "Liat")
                    {
                        SkelAnim[0].AnimationName = "Liat";
                        SkelAnim[0].loop = true;
                        SkelAnim[0].timeScale = 0.5f;
                    }
                }
                else
                {
                    // The countdown is over: movement stops, the canvas is called, and its child 0
                    // is shown. This opens the press window checked above on the following frames.
                    StartCalling = false;
                    Crowds[0].transform.GetChild(0).GetComponent<NextCanvasBehaviour>().Call();
                    SkelAnim[0].AnimationName = "Idle";
                    SkelAnim[0].loop = true;
                    SkelAnim[0].timeScale = 1f;
                    Crowds[0].transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
                    Crowds[0].transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
                    Crowds[0].transform.GetChild(0).transform.GetChild(2).gameObject.SetActive(false);
                }
            }
        }

        
    }


    /// <summary>
    /// Shows canvas child 2, moves the Player to sibling index Crowds.Length-1 of the array built
    /// in Start, and begins StartCallingFirst. If the Player has become a child since Start, the
    /// rebuilt array is one longer, so the Player ends up at Length-2, the slot without a
    /// SkeletonAnimation.
    /// </summary>
    public void FirstCall()
    {
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        
        Crowds[0].transform.GetChild(0).GetComponent<NextCanvasBehaviour>().FirstCall();
        Crowds[0].transform.GetChild(0).transform.GetChild(2).gameObject.SetActive(true);
        Player.transform.SetSiblingIndex(Crowds.Length -1);
        StartCallingCrowds();
    }
    public void StartCallingCrowds()
    {
        StartCoroutine(StartCallingFirst());
    }

    /// <summary>
    /// Waits 5 s, then rebuilds Crowds, SkelAnim and TempPositionX from the current children, and
    /// finally sets StartCallingTheChild to start the loop.
    /// </summary>
    IEnumerator StartCallingFirst()
    {
        yield return new WaitForSeconds(5f);
        Crowds[0].transform.GetChild(0).transform.GetChild(2).gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("CrowdWalk");

        Crowds = new GameObject[transform.childCount];
        SkelAnim = new Spine.Unity.SkeletonAnimation[Crowds.Length];
        TempPositionX = new float[Crowds.Length];
        Switch = false;

        for (int i = 0; i < Crowds.Length; i++)
        {
            
            Crowds[i] = transform.GetChild(i).gameObject;

            
            
            // Regular children target +0.2 and walk at timeScale 3. Slot Length-2 targets +0.25.
            // The last child is moved to x = -4 and targets 0.4 left of Crowds[Length-4], walking
            // at timeScale 5, so at least four children are needed. For example, with that child
            // at x 0.3, the target is -0.1.
            if(i != Crowds.Length - 1 && i != Crowds.Length - 2)
            {
                TempPositionX[i] = Crowds[i].transform.localPosition.x + 0.2f;
                if (i != Crowds.Length - 2)
                {
                    SkelAnim[i] = Crowds[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                }
                if (i != Crowds.Length - 2 && i != 0)
                {
                    SkelAnim[i].loop = true;
                    SkelAnim[i].AnimationName = "Jalan";
                    SkelAnim[i].timeScale = 3f;
                }
            }
            else if(i == Crowds.Length - 2)
            {
                TempPositionX[i] = Crowds[i].transform.localPosition.x + 0.25f;
                
            }
            else
            {
                TempPositionX[i] = Crowds[i-3].transform.localPosition.x - 0.4f;
                Crowds[i].transform.localPosition = new Vector3(-4, Crowds[i].transform.localPosition.y, Crowds[i].transform.localPosition.z);
                if (i != Crowds.Length - 2 && i != 0)
                {
                    SkelAnim[i] = Crowds[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                    SkelAnim[i].loop = true;
                    SkelAnim[i].AnimationName = "Jalan3";
                    SkelAnim[i].timeScale = 5f;
                }
            }
            
        }
        Crowds[0].transform.GetChild(0).GetComponent<NextCanvasBehaviour>().Call();
        StartCallingTheChild = true;



    }

    /// <summary>
    /// Walks down from the last child to index 1, waiting 0.2 s before each. It sets Idle3 on every
    /// child but Length-2 and turns the children other than the last by 180° about y, then stops
    /// the loop. For example, 10 children take 1.8 s.
    /// </summary>
    IEnumerator TurnAround()
    {
        for (int i = Crowds.Length - 1; i > 0 ; i--)
        {
            yield return new WaitForSeconds(0.2f);
            if (i != Crowds.Length - 2 && i != 0)
            {
                SkelAnim[i] = Crowds[i].GetComponent<Spine.Unity.SkeletonAnimation>();
                SkelAnim[i].loop = true;
                SkelAnim[i].AnimationName = "Idle3";
                SkelAnim[i].timeScale = 1f;
            }
            if(i != 0 && i != Crowds.Length - 2 && i != Crowds.Length - 1)
            {
                SkelAnim[i].transform.eulerAngles = new Vector3(0, 180f, 0);
            }
        }

        StartCallingTheChild = false;
        StartCalling = false;


    }

    /// <summary>
    /// Input stops at once. After 3 s, the child at Length-3 swaps its mesh for its child 0
    /// animation. That animation is frozen 0.35 s later, when the player is marked dead and blood
    /// spawns at the player.
    /// </summary>
    IEnumerator DeathByCrowds()
    {
        DeadAlreadyCalled = true;
        yield return new WaitForSeconds(3f);
        Crowds[Crowds.Length-3].GetComponent<MeshRenderer>().enabled = false;
        Crowds[Crowds.Length - 3].transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.35f);
        Crowds[Crowds.Length - 3].transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 0f;
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPlatformerController>().Death = true;
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPlatformerController>().DeathSound = true;
        GameObject.FindGameObjectWithTag("Player").transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        Instantiate(BloodParticles, GameObject.FindGameObjectWithTag("Player").transform.position, Quaternion.identity);
        StartCallingTheChild = false;
        StartCalling = false;

        yield return new WaitForSeconds(15f);
    }

    /// <summary>
    /// Same sequence with the last child, but StartCallingTheChild and StartCalling are left as
    /// they are.
    /// </summary>
    IEnumerator DeathByCrowds2()
    {
        DeadAlreadyCalled = true;
        yield return new WaitForSeconds(3f);
        Crowds[Crowds.Length - 1].GetComponent<MeshRenderer>().enabled = false;
        Crowds[Crowds.Length - 1].transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(0.35f);
        Crowds[Crowds.Length - 1].transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 0f;
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPlatformerController>().Death = true;
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPlatformerController>().DeathSound = true;
        GameObject.FindGameObjectWithTag("Player").transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        Instantiate(BloodParticles, GameObject.FindGameObjectWithTag("Player").transform.position, Quaternion.identity);
        yield return new WaitForSeconds(15f);
    }

    /// <summary>
    /// After 0.2 s, slides slot Length-2 0.1 toward lower x, which takes 0.1 s at 1 unit per
    /// second.
    /// </summary>
    IEnumerator CrashWithFrontCrowds()
    {
        yield return new WaitForSeconds(0.2f);
        AnimationCrashFront = true;
        TempLerp = Crowds[Crowds.Length - 2].transform.localPosition.x -0.1f;
    }

    /// <summary>
    /// After 0.2 s, slides slot Length-2 0.1 toward higher x, with the last child following to 0.25
    /// behind it.
    /// </summary>
    IEnumerator CrashWithBackCrowds()
    {
        yield return new WaitForSeconds(0.2f);
        AnimationCrashBack = true;
        TempLerp = Crowds[Crowds.Length - 2].transform.localPosition.x + 0.1f;
    }
}
