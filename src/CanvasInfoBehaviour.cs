/*
 * Runs an intro of five images that light one at a time, one step per press of Interact, Jump,
 * HoldBreath or DontLook, then fades everything out and removes itself. Start freezes the player
 * through PlayerPlatformerController.PlayerMoving, unless a saved SpawnPosX key exists, in which
 * case the object is destroyed. Each frame Update reads Count and eases each image toward ColorOn
 * or ColorFade, so only the current step's image is lit. Steps 2 and 4 also fire the player's
 * WakeUp animator trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasInfoBehaviour : MonoBehaviour
{
    public Image Image1;
    public Image Image2;
    public Image Image3;
    public Image Image4;
    public Image Image5;
    public Image Image6;
    public Text PressAnyKey;
    /// <summary>
    /// Current step, starting at 1: values 1 to 5 light one image each, and 6 or more starts the
    /// final fade.
    /// </summary>
    public int Count;
    public Color ColorOn;
    public Color ColorFade;
    /// <summary>
    /// Lerp factor per second: with speed 5 and a 0.02 s frame, t is 0.1, so each frame closes 10%
    /// of the remaining gap to the target colour, approaching it without quite reaching it.
    /// </summary>
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("SpawnPosX"))
        {
            // Destroy takes effect at the end of the frame, so the two lines below still run.
            Destroy(this.gameObject);
        }
        Count = 1;
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerPlatformerController>().PlayerMoving = false;
    }

    // Update is called once per frame
    void Update()
    {
        // GetButtonDown is true only on the frame the button goes down, so holding a button
        // advances one step, and pressing two of these buttons in one frame also advances only
        // one.
        if (Input.GetButtonDown("Interact") || Input.GetButtonDown("Jump") || Input.GetButtonDown("HoldBreath") || Input.GetButtonDown("DontLook"))
        {
            Count++;
        }
        if (Count == 1)
        {
            Image1.color = Color.Lerp(Image1.color, ColorOn, Time.deltaTime * speed);
            Image2.color = Color.Lerp(Image2.color, ColorFade, Time.deltaTime * speed);
            Image3.color = Color.Lerp(Image3.color, ColorFade, Time.deltaTime * speed);
            Image4.color = Color.Lerp(Image4.color, ColorFade, Time.deltaTime * speed);
            Image5.color = Color.Lerp(Image5.color, ColorFade, Time.deltaTime * speed);
        }
        if (Count == 2)
        {
            Image1.color = Color.Lerp(Image1.color, ColorFade, Time.deltaTime * speed);
            Image2.color = Color.Lerp(Image2.color, ColorOn, Time.deltaTime * speed);
            Image3.color = Color.Lerp(Image3.color, ColorFade, Time.deltaTime * speed);
            Image4.color = Color.Lerp(Image4.color, ColorFade, Time.deltaTime * speed);
            Image5.color = Color.Lerp(Image5.color, ColorFade, Time.deltaTime * speed);
            // Runs on every frame while Count is 2, so the trigger is set again for as long as
            // this step lasts.
            WakeUp();
        }
        if (Count == 3)
        {
            Image1.color = Color.Lerp(Image1.color, ColorFade, Time.deltaTime * speed);
            Image2.color = Color.Lerp(Image2.color, ColorFade, Time.deltaTime * speed);
            Image3.color = Color.Lerp(Image3.color, ColorOn, Time.deltaTime * speed);
            Image4.color = Color.Lerp(Image4.color, ColorFade, Time.deltaTime * speed);
            Image5.color = Color.Lerp(Image5.color, ColorFade, Time.deltaTime * speed);
        }
        if (Count == 4)
        {
            Image1.color = Color.Lerp(Image1.color, ColorFade, Time.deltaTime * speed);
            Image2.color = Color.Lerp(Image2.color, ColorFade, Time.deltaTime * speed);
            Image3.color = Color.Lerp(Image3.color, ColorFade, Time.deltaTime * speed);
            Image4.color = Color.Lerp(Image4.color, ColorOn, Time.deltaTime * speed);
            Image5.color = Color.Lerp(Image5.color, ColorFade, Time.deltaTime * speed);
            WakeUp();
        }
        if (Count == 5)
        {
            Image1.color = Color.Lerp(Image1.color, ColorFade, Time.deltaTime * speed);
            Image2.color = Color.Lerp(Image2.color, ColorFade, Time.deltaTime * speed);
            Image3.color = Color.Lerp(Image3.color, ColorFade, Time.deltaTime * speed);
            Image4.color = Color.Lerp(Image4.color, ColorFade, Time.deltaTime * speed);
            Image5.color = Color.Lerp(Image5.color, ColorOn, Time.deltaTime * speed);
        }
        if (Count >= 6)
        {
            Image1.color = Color.Lerp(Image1.color, ColorFade, Time.deltaTime * speed);
            Image2.color = Color.Lerp(Image2.color, ColorFade, Time.deltaTime * speed);
            Image3.color = Color.Lerp(Image3.color, ColorFade, Time.deltaTime * speed);
            Image4.color = Color.Lerp(Image4.color, ColorFade, Time.deltaTime * speed);
            Image5.color = Color.Lerp(Image5.color, ColorFade, Time.deltaTime * speed);
            Image6.color = Color.Lerp(Image6.color, ColorFade, Time.deltaTime * speed);
            PressAnyKey.color = Color.Lerp(PressAnyKey.color, ColorFade, Time.deltaTime * speed);
            // Image6 and the text fade only in this step. The object is removed once the text
            // alpha reaches 0.05, since the easing never reaches zero exactly.
            if (PressAnyKey.color.a <= 0.05f)
            {
                Destroy(this.gameObject);
            }
        }
    }
    public void WakeUp()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("WakeUp");
    }
}
