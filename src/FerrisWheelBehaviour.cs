/*
 * Cycles a hazard stand through three phases, one every timer seconds. In each phase one of
 * Collider1–3 is tagged Dead and shows its electric particles and sprite, while the other two are
 * tagged Land. A Player entering the trigger calls TurnOnFerrisWheel, which sets TurnOn and zeroes
 * the countdown so the next Update switches mode. In that mode the Spine animation runs at
 * timeScale 0.1, every object tagged Chains is unparented and dropped, all colliders become Dead,
 * and the sprite alternates every timer/3 seconds. ChainsSoundDelay staggers three chain sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
public class FerrisWheelBehaviour : MonoBehaviour
{
    public Sprite Stand_A;
    public Sprite Stand_B;
    public Sprite Stand_C;
    public Sprite Stand_On_A;
    public Sprite Stand_On_B;
    public GameObject Collider1;
    public GameObject Collider2;
    public GameObject Collider3;
    public GameObject Chains1;
    public GameObject Chains2;
    public GameObject ElectricParticles1;
    public GameObject ElectricParticles2;
    public GameObject ElectricParticles3;
    public GameObject ChainSound1;
    public GameObject ChainSound2;
    public GameObject ChainSound3;
    public GameObject UpperChains;
    public SkeletonAnimation SkelAnim;
    public float timer;
    /// <summary>
    /// Counts down by deltaTime; at zero or below, Update performs one phase step and reloads it.
    /// </summary>
    float countingtimer;
    public int counter;
    public bool TurnOn;
    public GameObject Sound;
    void Start()
    {
        TurnOn = false;
        // The first step after timer seconds moves the cycle to phase 2, with Collider2 dead.
        // Before that step, the tags keep whatever the scene gave them.
        counter = 1;
        countingtimer = timer;
        SkelAnim.timeScale = 0;
        Sound.SetActive(false);
        ChainSound1.SetActive(false);
        ChainSound2.SetActive(false);
        ChainSound3.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The player is looked up by tag on every frame. Below y 1.4 the stand draws at order 5,
        // otherwise at 7.
        if (GameObject.FindGameObjectWithTag("Player").transform.position.y < 1.4f)
        {
            gameObject.GetComponent<SpriteRenderer>().sortingOrder = 5;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().sortingOrder = 7;
        }
        if (countingtimer> 0f)
        {
            countingtimer -= Time.deltaTime;
        }
        else
        {
            if (TurnOn == false)
            {
                countingtimer = timer;
                // The order is 1 → 2 → 3 → 1, and the dead collider is 2, 3 and 1 respectively.
                if (counter == 1)
                {
                    counter = 2;
                    Collider1.tag = "Land";
                    Collider2.tag = "Dead";
                    Collider3.tag = "Land";
                    gameObject.GetComponent<SpriteRenderer>().sprite = Stand_B;
                    ElectricParticles1.SetActive(false);
                    ElectricParticles2.SetActive(true);
                    ElectricParticles3.SetActive(false);
                }
                else if (counter == 2)
                {
                    counter = 3;
                    Collider1.tag = "Land";
                    Collider2.tag = "Land";
                    Collider3.tag = "Dead";
                    gameObject.GetComponent<SpriteRenderer>().sprite = Stand_C;
                    ElectricParticles1.SetActive(false);
                    ElectricParticles2.SetActive(false);
                    ElectricParticles3.SetActive(true);
                }
                else
                {
                    counter = 1;
                    Collider1.tag = "Dead";
                    Collider2.tag = "Land";
                    Collider3.tag = "Land";
                    gameObject.GetComponent<SpriteRenderer>().sprite = Stand_A;
                    ElectricParticles1.SetActive(true);
                    ElectricParticles2.SetActive(false);
                    ElectricParticles3.SetActive(false);
                }
            }
            else
            {
                // Example: with timer 3, the On_A/On_B alternation steps every 1 second.
                countingtimer = timer / 3;
                    // The timeScale of 0.1 also serves as a marker, so the chains are released
                    // only on the first step. The exact comparison holds because the same literal
                    // is assigned.
                    if (SkelAnim.timeScale != 0.1f)
                    {
                    ElectricParticles1.SetActive(false);
                    ElectricParticles2.SetActive(false);
                    ElectricParticles3.SetActive(false);
                        SkelAnim.timeScale = 0.1f;
                        GameObject[] Chains = GameObject.FindGameObjectsWithTag("Chains");
                        for (int i = 0; i < Chains.Length; i++)
                        {
                            Chains[i].transform.parent = null;
                            Chains[i].GetComponent<Rigidbody2D>().gravityScale = 1;
                            // Both arguments are ints, so this is the integer overload: mass is a
                            // whole number from 0 to 199.
                            Chains[i].GetComponent<Rigidbody2D>().mass = Random.Range(0, 200);
                            if (Chains[i].GetComponent<HingeJoint2D>() != null)
                            {
                                Chains[i].GetComponent<HingeJoint2D>().enabled = false;
                            }
                            if (Chains[i].GetComponent<DistanceJoint2D>() != null)
                            {
                                Chains[i].GetComponent<DistanceJoint2D>().enabled = false;
                            }
                        }
                    }
                // Counters 1–3 left from the idle cycle, and 5, all lead to 4, so the sprite
                // alternates Stand_On_A and Stand_On_B.
                if (counter == 5 || counter == 1 || counter == 2 || counter == 3)
                {
                    counter = 4;
                    Collider1.tag = "Dead";
                    Collider2.tag = "Dead";
                    Collider3.tag = "Dead";
                    gameObject.GetComponent<SpriteRenderer>().sprite = Stand_On_A;
                }
                else if (counter == 4)
                {
                    counter = 5;
                    Collider1.tag = "Dead";
                    Collider2.tag = "Dead";
                    Collider3.tag = "Dead";
                    gameObject.GetComponent<SpriteRenderer>().sprite = Stand_On_B;
                }
            }
        }
    }
    /// <summary>
    /// Zeroing the countdown makes the next Update take a step at once. Each call starts another
    /// ChainsSoundDelay.
    /// </summary>
    public void TurnOnFerrisWheel()
    {
        TurnOn = true;
        countingtimer = 0;
        StartCoroutine(ChainsSoundDelay());
    }
    /// <summary>
    /// Every Player entry calls TurnOnFerrisWheel again and restarts the chain sounds.
    /// </summary>
    void OnTriggerEnter2D(Collider2D Coll)
    {
        if (Coll.tag == "Player")
        {
            TurnOnFerrisWheel();
            Sound.SetActive(true);
        }
    }
    /// <summary>
    /// ChainSound1 plays at 0.1 s, ChainSound2 at 0.15 s, and ChainSound3 at 0.25 s, when
    /// UpperChains is also hidden.
    /// </summary>
    IEnumerator ChainsSoundDelay()
    {
        yield return new WaitForSeconds(0.1f);
        ChainSound1.SetActive(true);
        yield return new WaitForSeconds(0.05f);
        ChainSound2.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        ChainSound3.SetActive(true);
        UpperChains.SetActive(false);
    }
}
