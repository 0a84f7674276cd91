using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class BigClownBehaviour : MonoBehaviour
{
    //SkeletonAnimation
    public SkeletonAnimation UpperBody, LeftHand, RightHand;

    //Clown Doll
    public GameObject ClownDoll;

    //Timer if Player already failed for 2 minutes
    public float Timer;

    //Dead
    public bool Dead;

    //Hit if being hit 2 times
    public int Hit = 0;

    //Counter for color and particle system
    public int CounterLight;

    //Color
    private Color32 OriColor;

    //Particles
    public GameObject[] DustParticles;

    //Originalm Scale
    private Vector3 OriginalScale;

    //Original Pos
    private Vector3 OriginalPos;

    //Audio
    public AudioSource Audio1;
    public AudioSource Audio2;

    //Boom Sound only once
    public bool BaloonBoomSoundOnce;

    //Defeat sequence only once
    private bool DeadSequenceOnce;

    // Use this for initialization
    void Start()
    {
        Audio1.Stop();
        Audio2.Stop();
        BaloonBoomSoundOnce = false;
        //Skeletonanimation gameobject get.
        UpperBody = transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>();
        // Once an animation ends while "Kena hit" is set, this returns to "Atas2" at normal
        // speed, undoing the 20x speed set by a tomato hit. Both handlers are added once.
        UpperBody.AnimationState.End += delegate (Spine.TrackEntry entry)
        {
            if (UpperBody.AnimationName == "Kena hit")
            {
                UpperBody.AnimationName = "Atas2";
                UpperBody.timeScale = 1f;
            }
        };
        //Hit Clown if Hit twice, Clown Dead.
        UpperBody.AnimationState.End += delegate (Spine.TrackEntry entry)
        {
            if (Hit >= 2)
            {
                Dead = true;
            }
        };
        //Hit = 0
        Hit = 0;
        //Dead = false
        Dead = false;
        //Original Color
        OriColor = UpperBody.skeleton.GetColor();
        //If you want particle system to be false well here's the code.
        for (int i = 0; i < DustParticles.Length; i++)
        {
            DustParticles[i].SetActive(false);
        }
        //Clown Doll false;
        ClownDoll.SetActive(false);
        //Original Scale.
        OriginalScale = this.transform.localScale;
        //Lergn tangan
        LeftHand.timeScale = 0f;
        RightHand.timeScale = 0f;
        //Original Position
        OriginalPos = this.transform.position;
        //New Pos at sky
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 1f, this.transform.position.z);
        //Animation that sky
        StartCoroutine(StartAnimationDelay());

    }

    // Update is called once per frame
    void Update()
    {
        // While the camera's Animator is enabled, the hands stay frozen; afterwards they play at
        // quarter speed. Only the exact values 0 and 0.25 are switched.
        if (Camera.main.GetComponent<Animator>().enabled == true)
        {
            if (LeftHand.timeScale == 0.25f && RightHand.timeScale == 0.25f)
            {
                LeftHand.timeScale = 0f;
                RightHand.timeScale = 0f;
            }
        }
        else
        {
            if (Dead == false)
            {
                if (LeftHand.timeScale == 0f && RightHand.timeScale == 0f)
                {
                    LeftHand.timeScale = 0.25f;
                    RightHand.timeScale = 0.25f;
                }
                //Timer
                Timer = Timer + Time.deltaTime;
                // Kills the player once the clown has been alive for 134 seconds, and keeps doing
                // so every frame after that.
                if (Timer > 134f)
                {
                    //Play Death Animation
                    GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("Death");
                    GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>().Death = true;
                }

                //BoomSOund
                if (Timer >= 133 && BaloonBoomSoundOnce == false)
                {
                    //Not Playing Death animation
                    if (GameObject.FindWithTag("Player").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death") == false)
                    {
                        Audio1.time = 2.5f;
                        Audio1.Play();
                        BaloonBoomSoundOnce = true;
                    }

                }

            }
            
        }
        // CounterLight 100 runs the long defeat sequence (scale pulses, dust, doll) once, while a
        // tomato hit's 10 only flashes.
        if (Dead && DeadSequenceOnce == false)
        {
            DeadSequenceOnce = true;
            //Movement stop
            UpperBody.timeScale = 0f;
            LeftHand.timeScale = 0f;
            RightHand.timeScale = 0f;
            //Color white again easily
            CounterLight = 100;
            StartCoroutine(ColorLights());
        }


    }

    private void OnTriggerEnter2D(Collider2D hit)
    {
        if (Dead == false)
        {
            //Hit Hit hit hit //Hit By Tomatoes
            if (hit.gameObject.tag == "Tomatoes")
            {
                UpperBody.AnimationName = "Kena hit";
                // Speeds the hit animation up so it ends quickly and the End handler restores
                // "Atas2".
                UpperBody.timeScale = 20f;
                Hit = Hit + 1;
                //Turn color to red
                CounterLight = 10;
                StartCoroutine(ColorLights());
            }

            if (hit.gameObject.tag == "Player")
            {
                // On touch, the kick plays once at double speed and the player dies 0.25 s later.
                UpperBody.loop = false;
                UpperBody.timeScale = 2f;
                UpperBody.AnimationName = "Injek kaki";
                //Inject player, death.
                StartCoroutine(SetDeathPlayer());
            }
        }
    }

    IEnumerator SetDeathPlayer()
    {
        //Delay
        yield return new WaitForSeconds(0.25f);
        //Animation Player
        GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("Death");
        // Speed 20 makes the player's death animation finish almost at once.
        GameObject.FindWithTag("Player").GetComponent<Animator>().speed = 20;
        GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>().DeathSound = true;
        GameObject.FindWithTag("Player").GetComponent<PlayerPlatformerController>().Death = true;
        yield return new WaitForSeconds(.05f);
        // The last four DustParticles are reserved: Length-4 for the kick, Length-1 to Length-3
        // for the landing. The rest appear on defeat, so the array needs at least four entries.
        DustParticles[DustParticles.Length - 4].SetActive(true);
        Audio1.time = 2.5f;
        Audio1.Play();

    }
    IEnumerator StartAnimationDelay()
    {
        //Anim play
        yield return new WaitForSeconds(4f);
        StartCoroutine(StartAnimation());
    }
    IEnumerator StartAnimation()
    {
        yield return new WaitForSeconds(0.0001f);
        // Each restart moves the clown up to 3 units per second toward OriginalPos. MoveTowards
        // lands exactly on the target, so the equality check ends the loop.
        if (this.transform.position.y != OriginalPos.y)
        {

            this.transform.position = Vector3.MoveTowards(this.transform.position, OriginalPos, Time.deltaTime * 3f);
            //Continue again
            StartCoroutine(StartAnimation());
        }
        //Landed
        else
        {
            DustParticles[DustParticles.Length - 1].SetActive(true);
            DustParticles[DustParticles.Length - 2].SetActive(true);
            DustParticles[DustParticles.Length - 3].SetActive(true);
            Audio1.time = 2.5f;
            Audio1.Play();
        }
    }

    IEnumerator ColorLights()
    {

        // Each call toggles the colour every 0.025 s and restarts itself until CounterLight
        // reaches 0. From 10 that gives ten toggles in about 0.25 s, ending on the colour it
        // started with.
        yield return new WaitForSeconds(0.025f);
        if (UpperBody.skeleton.GetColor() == OriColor)
        {
            UpperBody.skeleton.SetColor(Color.red);
            LeftHand.skeleton.SetColor(Color.red);
            RightHand.skeleton.SetColor(Color.red);
        }
        else
        {
            UpperBody.skeleton.SetColor(OriColor);
            LeftHand.skeleton.SetColor(OriColor);
            RightHand.skeleton.SetColor(OriColor);
        }
        CounterLight--;
        if (CounterLight > 0)
        {
            StartCoroutine(ColorLights());
        }

        // At 20, the collider is turned off so no more hits or touches register, and the
        // non-reserved dust appears 0.05 s apart. The clown's size is restored first, since the
        // count has moved on by the time the dust loop ends.
        if (CounterLight == 20 && DustParticles[0].activeSelf == false)
        {
            //Destroy Collider then set the particles to come and appear.
            GetComponent<BoxCollider2D>().enabled = false;
            this.transform.localScale = OriginalScale;
            for (int i = 0; i < DustParticles.Length - 4; i++)
            {
                yield return new WaitForSeconds(0.05f);
                DustParticles[i].SetActive(true);
                Audio2.Play();
            }



        }
        // At 25, the body hides and the doll appears 0.25 s later.
        if (CounterLight == 25 && CounterLight > 0)
        {
            //Body Clown hide
            this.transform.Find("Body").gameObject.SetActive(false);
            StartCoroutine(InstantiateClownDoll());
        }

        // Counts ending in 5 shrink the clown to a random size between 0.5 and its original x
        // scale, and the following tens restore it.
        if (CounterLight == 95 || CounterLight == 85 || CounterLight == 75 || CounterLight == 65
            || CounterLight == 55 || CounterLight == 45 || CounterLight == 35 || CounterLight == 25)
        {
            //Randomize The Scale Then Resize Back.
            float ScaleTemp = Random.Range(0.5f, OriginalScale.x);

            this.transform.localScale = new Vector3(ScaleTemp, ScaleTemp, ScaleTemp);
        }
        if (CounterLight == 90 || CounterLight == 80 || CounterLight == 70 || CounterLight == 60 ||
            CounterLight == 50 || CounterLight == 40 || CounterLight == 30 || CounterLight == 20)
        {
            this.transform.localScale = OriginalScale;
        }
    }

    //Clown Doll will show up, and the ghost will kena , then teruh particle destroyed into that doll.
    IEnumerator InstantiateClownDoll()
    {
        yield return new WaitForSeconds(0.25f);
        ClownDoll.SetActive(true);
        StartCoroutine(DeathbyBigClown());

    }

    IEnumerator DeathbyBigClown()
    {
        yield return new WaitForSeconds(1f);
        GameObject[] Ghosts;
        // Once a second, one object tagged "Dead" has its root disabled and gets dust. This
        // repeats until the search finds none, which works because disabled objects are no longer
        // found.
        Ghosts = GameObject.FindGameObjectsWithTag("Dead");
        if (Ghosts.Length > 0)
        {
            Ghosts[0].transform.root.gameObject.SetActive(false);
            Instantiate(DustParticles[1], Ghosts[0].transform.root.transform.position, Quaternion.identity);
            Audio2.Play();

            StartCoroutine(DeathbyBigClown());
        }
    }

}
