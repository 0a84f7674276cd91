/*
 * Runs a hide-and-seek round with a ghost. When the player enters its trigger while
 * StartPlayingFirst is set, the player is frozen and a chat panel appears, and the next key press
 * starts the round and gives control back. The ghost counts down 3, 2, 1, 0, faster the closer the
 * player is, and while 0 is shown any horizontal input beyond 0.2 or Jump kills the player.
 * Leaving the trigger within 1 unit ends the round with a Nooo message and a fade-out.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CountingHideAndSeekGhostBehaviour : MonoBehaviour
{
    public GameObject Player;
    public GameObject DustParticles;
    public Animator Anim;
    public GameObject CanvasPanel;
    public GameObject PanelChat;
    public GameObject PanelCounting;
    /// <summary>
    /// Scale read from the scene before Start sets it to zero. The scaling code at the end of
    /// Update grows the panel back to this size.
    /// </summary>
    public Vector3 CanvasPanelOriScale;
    public float SpeedBaloonDialouge;
    public float distance;
    public bool StartPlayingFirst;
    public bool StartPlaying;
    public bool StartInputFirst;
    public float Timer;
    public float Counter;
    public Color TransparentColor;
    public GameObject Smoke;
    public GameObject Smoke1;
    private ParticleSystem PS;
    // Start is called before the first frame update
    void Start()
    {
        StartPlaying = false;
        Player = GameObject.FindGameObjectWithTag("Player");
        Anim = GetComponent<Animator>();
        DustParticles.SetActive(false);
        CanvasPanelOriScale = CanvasPanel.transform.localScale;
        CanvasPanel.transform.localScale = new Vector3(0, 0, 0);
        CanvasPanel.SetActive(false);
        PanelChat.SetActive(false);
        PanelCounting.SetActive(false);
        StartInputFirst = false;
    }

    // Update is called once per frame
    void Update()
    {
        CanvasPanel.transform.rotation = Camera.main.transform.rotation;
        // PlayerMoving is false here because OnTriggerEnter2D froze the player and cleared
        // StartPlayingFirst. StartInputFirst makes this run only once, and the 0.5 s Timer delays
        // the first number.
        if(!Player.GetComponent<PlayerPlatformerController>().PlayerMoving && Input.anyKeyDown && !StartInputFirst && !StartPlayingFirst )
        {
            StartPlaying = true;
            StartInputFirst = true;
            Player.GetComponent<PlayerPlatformerController>().PlayerMoving = true;
            Counter = 3;
            Timer = 0.5f;
            PanelChat.SetActive(false);
        }
        // The chat text also serves as the state flag for the ending set in OnTriggerExit2D. Each
        // frame moves the sprite, text and panel colour 2*deltaTime of the way to
        // TransparentColor, and hides the canvas once sprite alpha is at most 0.01.
        if (PanelChat.transform.Find("Text").GetComponent<Text>().text == "Nooo.... !!!!")
        {
            transform.Find("Sprites").GetComponent<SpriteRenderer>().color = Color.Lerp(transform.Find("Sprites").GetComponent<SpriteRenderer>().color, TransparentColor, Time.deltaTime*2);
            PanelChat.transform.Find("Text").GetComponent<Text>().color = Color.Lerp(PanelChat.transform.Find("Text").GetComponent<Text>().color, TransparentColor, Time.deltaTime*2);
            PanelChat.transform.Find("Text (1)").GetComponent<Text>().text = string.Empty;
            PanelChat.transform.Find("Text (1)").transform.Find("Image").GetComponent<Image>().enabled = false;
            PanelChat.GetComponent<Image>().color = Color.Lerp(PanelChat.GetComponent<Image>().color, TransparentColor, Time.deltaTime*2);
            if(transform.Find("Sprites").GetComponent<SpriteRenderer>().color.a <= 0.01f && CanvasPanel.activeSelf)
            {
                CanvasPanel.SetActive(false);
            }
        }
        if (StartPlaying)
        {
            // Tests the shown text, not Counter. 0 is written on the same tick that fires Peek,
            // and it stays until the next tick writes 3 after 2 to 3 s; that gap is the window in
            // which moving is caught.
            if (PanelCounting.transform.Find("Text").GetComponent<Text>().text == "0")
            {
                if (Input.GetAxis("Horizontal") > 0.2f || Input.GetAxis("Horizontal") < -0.2f || Input.GetButton("Jump"))
                {
                    GetComponent<BoxCollider2D>().enabled = false;
                    CanvasPanel.SetActive(true);
                    PanelChat.SetActive(true);
                    PanelChat.transform.Find("Text").GetComponent<Text>().text = "Got You !!!!";
                    PanelChat.transform.Find("Text (1)").GetComponent<Text>().text = string.Empty;
                    PanelCounting.SetActive(false);
                    StartPlaying = false;
                    Player.GetComponent<PlayerPlatformerController>().DeathByHideAndSeekGhost();
                    // Smoke and Smoke1 are replaced by the spawned instances and parented to the
                    // player so they follow it. The first one's child particles get a 1 s
                    // non-looping burst drawn at sorting order 8.
                    Smoke = Instantiate(Smoke, Player.transform.position - new Vector3(0, 0.2f, 0), Quaternion.identity);
                    Smoke1 = Instantiate(Smoke1, Player.transform.position - new Vector3(0, 0.1f, 0), Quaternion.identity);
                    Smoke.transform.parent = Player.transform;
                    Smoke1.transform.parent = Player.transform;
                    PS = Smoke.transform.GetChild(0).GetComponent<ParticleSystem>();
                    var SmokeMain = PS.main;
                    SmokeMain.startLifetime = 1;
                    SmokeMain.loop = false;
                    Smoke.transform.GetChild(0).GetComponent<ParticleSystemRenderer>().sortingOrder = 8;
                    // StartPlaying is already cleared, so this runs once. The object is removed 5
                    // s later, which leaves time for the smoke and the message.
                    Destroy(this.gameObject,5f);
                }
            }
            if (StartPlaying)
            {
                Debug.Log(Input.GetAxis("Horizontal"));
            }

            // distance is only refreshed while the round runs, so OnTriggerExit2D sees the last
            // value from here.
            distance = Vector3.Distance(Player.transform.position, transform.position);
            
            if (Timer > 0)
            {
                Timer -= Time.deltaTime;
                // Below 0.2 s left the panel is hidden, so each number blinks off and shrinks
                // before the next one shows.
                if (Timer < 0.2f)
                {
                    if (CanvasPanel.activeSelf)
                    {
                        CanvasPanel.SetActive(false);
                        PanelCounting.SetActive(false);
                    }
                }
            }
            else
            {
                CanvasPanel.SetActive(true);
                PanelCounting.SetActive(true);
                PanelCounting.transform.Find("Text").GetComponent<Text>().text = Counter.ToString();
                // Delay per number is 0.5 to 1 s beyond 2.5 units, 0.25 to 0.5 s between 1 and
                // 2.5, and 0.15 to 0.25 s otherwise, including exactly 2.5. At distance 3 the
                // three steps before 0 take 1.5 to 3 s. Seek fires as 3 is shown, and Peek fires
                // with 0 and resets Counter to 3.
                if (distance > 2.5f)
                {
                    if (Counter != 0)
                    {
                        if (Counter == 3)
                        {
                            Anim.SetTrigger("Seek");
                        }
                        Counter--;
                        Timer = Random.Range(0.5f, 1f);
                    }
                    else
                    {
                        Anim.SetTrigger("Peek");
                        Counter = 3;
                        Timer = Random.Range(2f, 3f);
                    }
                }
                else if (distance < 2.5f && distance > 1f)
                {
                    if (Counter != 0)
                    {
                        if (Counter == 3)
                        {
                            Anim.SetTrigger("Seek");
                        }
                        Counter--;
                        Timer = Random.Range(0.25f, 0.5f);
                    }
                    else
                    {
                        Anim.SetTrigger("Peek");
                        Counter = 3;
                        Timer = Random.Range(2f, 3f);
                    }
                }
                else
                {
                    if (Counter != 0)
                    {
                        if (Counter == 3)
                        {
                            Anim.SetTrigger("Seek");
                        }
                        Counter--;
                        Timer = Random.Range(0.15f, 0.25f);
                    }
                    else
                    {
                        Anim.SetTrigger("Peek");
                        Counter = 3;
                        Timer = Random.Range(2f, 3f);
                    }
                }
            }
        }

        if (CanvasPanel.activeSelf)
        {
            if(CanvasPanel.transform.localScale.x != CanvasPanelOriScale.x)
            {
                CanvasPanel.transform.localScale = Vector3.MoveTowards(CanvasPanel.transform.localScale, CanvasPanelOriScale, Time.deltaTime * SpeedBaloonDialouge);
            }
        }
        // Shrinking while hidden is not visible, but it resets the scale so the next activation
        // grows from zero. Only x is checked to decide whether to keep scaling.
        if (!CanvasPanel.activeSelf)
        {
            if(CanvasPanel.transform.localScale.x != 0)
            {
                CanvasPanel.transform.localScale = Vector3.MoveTowards(CanvasPanel.transform.localScale, new Vector3(0, 0, 0), Time.deltaTime * SpeedBaloonDialouge);
            }
        }
    }
    /// <summary>
    /// Runs only once, because StartPlayingFirst is cleared here. It zeroes the player's velocity
    /// animator values, sets Grounded and freezes the player until the key press in Update.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && StartPlayingFirst)
        {
            other.GetComponent<Animator>().SetFloat("velocityX", 0);
            other.GetComponent<Animator>().SetFloat("velocityY", 0);
            other.GetComponent<Animator>().SetBool("Grounded", true);
            other.GetComponent<PlayerPlatformerController>().PlayerMoving = false;
            StartPlayingFirst = false;
            CanvasPanel.SetActive(true);
            PanelChat.SetActive(true);
        }
    }
    /// <summary>
    /// The text set here is what the fade block in Update looks for. Disabling the collider stops
    /// further trigger calls on this object.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player" && distance < 1f)
        {
            GetComponent<BoxCollider2D>().enabled = false;
            CanvasPanel.SetActive(true);
            PanelChat.SetActive(true);
            PanelChat.transform.Find("Text").GetComponent<Text>().text = "Nooo.... !!!!";
            PanelCounting.SetActive(false);
            StartPlaying = false;
        }
    }
}
