/*
 * Makes a painting pulse while the Yurei follows the player. When an object named "YureiSprite"
 * touches it, it plays its animation and later opens a door. Start freezes and disables the
 * Animator and hides the door, its sound and the GameManager collider. Until Animating becomes
 * true, Update swings SpriteChild's color between GlowingColor and FadedColor and hides CollInfo1.
 * OnTriggerEnter2D enables the Animator, hides DoorIsLocked and starts DelaySound.
 */
using UnityEngine;
using System.Collections;

public class PaintingYureiBehaviour : MonoBehaviour
{
    Animator Anim;
    public GameObject Sound;
    public bool Animating;
    public bool Glowing;
    public YureiBehaviour _YureiBehaviour;

    public Color FadedColor;
    public Color GlowingColor;

    public GameObject SpriteChild;

    public GameObject GameManager;

    ///Open Door 
    public GameObject Door;
    public GameObject DoorSound;
    public GameObject DoorIsLocked;

    public GameObject CollInfo1;
    void Start()
    {
        Anim = GetComponent<Animator>();
        // Setting speed 0 as well as disabling keeps the Animator frozen until contact sets it
        // back to 1 and enables it.
        Anim.speed = 0;

        if (Sound != null)
        {
            Sound.SetActive(false);
        }
        
        Anim.enabled = false;
        GameManager.GetComponent<BoxCollider2D>().enabled = false;
        Door.SetActive(false);
        DoorSound.SetActive(false);
    }

    private void Update()
    {
        if (Animating == false)
        {
            if (_YureiBehaviour.Follow == true)
            {
                if (Glowing == true)
                {
                    // The lerps run only while alpha is at most 0.95 going up or at least 0.1
                    // going down, and the flips below happen past 0.94 and under 0.15. The pulse
                    // therefore needs a GlowingColor alpha above 0.94 and a FadedColor alpha below
                    // 0.15, or the lerp levels off before Glowing flips.
                    if (SpriteChild.GetComponent<SpriteRenderer>().color.a <= 0.95f)
                    {
                        SpriteChild.GetComponent<SpriteRenderer>().color = Color.Lerp(SpriteChild.GetComponent<SpriteRenderer>().color, GlowingColor, Time.deltaTime);
                        Debug.Log("2");
                    }
                }

                if (Glowing == false)
                {
                    if (SpriteChild.GetComponent<SpriteRenderer>().color.a >= 0.1f)
                    {
                        SpriteChild.GetComponent<SpriteRenderer>().color = Color.Lerp(SpriteChild.GetComponent<SpriteRenderer>().color, FadedColor, Time.deltaTime);
                        Debug.Log("3");
                    }
                }

                // The flips come after both lerps, so a new direction takes effect on the next
                // frame. For example, alpha 0.14 while fading sets Glowing to true, and the
                // following frame lerps toward GlowingColor.
                if(Glowing == true)
                {
                    if(SpriteChild.GetComponent<SpriteRenderer>().color.a > 0.94f)
                    {
                        Glowing = false;
                        Debug.Log("4");
                    }
                }

                if (Glowing == false)
                {
                    if (SpriteChild.GetComponent<SpriteRenderer>().color.a < 0.15f)
                    {
                        Glowing = true;
                        Debug.Log("5");
                    }
                }



                if (CollInfo1 != null)
                {
                    CollInfo1.SetActive(false);
                }
                
                Debug.Log("Glowing is " + Glowing + " and Color = " + SpriteChild.GetComponent<SpriteRenderer>().color.a);
                Debug.Log("1");
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Matches by object name, not by tag.
        if (other.name == "YureiSprite")
        {
           
            Anim.enabled = true;
            Anim.speed = 1;

            StartCoroutine(DelaySound());
            // Once Animating is true, Update's pulse stops for good; nothing in this class sets it
            // back to false.
            Animating = true;

            DoorIsLocked.SetActive(false);
        }
    }

    /// <summary>
    /// Sound, if set, starts 0.5 s after contact. The GameManager collider, door and door sound come 3 s
    /// after that, at 3.5 s.
    /// </summary>
    IEnumerator DelaySound()
    {
        yield return new WaitForSeconds(0.5f);

        if (Sound != null)
        {
            Sound.SetActive(true);
        }

        yield return new WaitForSeconds(3);

        GameManager.GetComponent<BoxCollider2D>().enabled = true;

        Door.SetActive(true);
        DoorSound.SetActive(true);
    }
}
