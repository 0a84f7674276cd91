/*
 * Plays a memory video when the player walks into the trigger from its left, and holds the player
 * still until the clip is nearly over. OnTriggerEnter2D disables its own collider in both cases,
 * so it fires only once. From the left it shows text, switches the player to the looking animation
 * and starts DelayMemory. Update fades RawImage toward FadedColor while VP.time is below the clip
 * length and back to Original afterwards. The PlayerPrefs key NameMemory is deleted on quit and by
 * ClearMemoryPlayerPref.
 */
using UnityEngine;
using System.Collections;

public class PhotoLookingBehaviour : MemoryBehaviour
{
    public GameObject VideoPlayer;
    public string NameMemory;
    public PlayerSetInfoBehaviour _PSIB;

    public double time;
    public double currenttime;

    public UnityEngine.Video.VideoPlayer VP;
    public GameObject RawImage;
    public Color Original;
    public Color FadedColor;

    private void Start()
    {
        VideoPlayer.SetActive(false);
        // Clip length in seconds, read once; VP.clip must be assigned before Start runs.
        time = VP.clip.length;

        Original = RawImage.GetComponent<UnityEngine.UI.RawImage>().color;
    }

    private void Update()
    {
        currenttime = VP.time;

        // RawImage stays faded until playback time reaches the clip length. unscaledDeltaTime
        // keeps the fade's speed the same at any frame rate, and running while time scale is zero.
        if(currenttime >= time)
        {
            RawImage.GetComponent<UnityEngine.UI.RawImage>().color = Color.Lerp(RawImage.GetComponent<UnityEngine.UI.RawImage>().color, Original, Time.unscaledDeltaTime * 2f);
        }
        else
        {
            RawImage.GetComponent<UnityEngine.UI.RawImage>().color = Color.Lerp(RawImage.GetComponent<UnityEngine.UI.RawImage>().color, FadedColor, Time.unscaledDeltaTime * 2f);
        }
       
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.DeleteKey(NameMemory);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            // Coming from the right also uses up the trigger, but without playing the memory.
            if(other.transform.position.x < transform.position.x)
            {
                //Condition for once
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
                _PSIB.ShowText();
                //Knight 
                other.gameObject.GetComponent<Animator>().SetTrigger("LookingAtBackground");
                other.gameObject.GetComponent<Animator>().SetFloat("velocityX", 0);
                other.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving = false;

                StartCoroutine(DelayMemory(other.gameObject));
            }
            else
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

    }

    public override void ClearMemoryPlayerPref()
    {
        PlayerPrefs.DeleteKey(NameMemory);
    }

    IEnumerator DelayMemory(GameObject _Player)
    {
        yield return new WaitForSeconds(1);
        VideoPlayer.SetActive(true);

        // Timing from contact: the video appears at 1 s, and with a 10 s clip the player is freed
        // at 1 + 9.5 = 10.5 s and the video is hidden at 12 s.
        yield return new WaitForSeconds((float)time - 0.5f);

        _PSIB.HideText();
        _Player.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving = true;
        _Player.gameObject.GetComponent<Animator>().SetTrigger("Idle");

        yield return new WaitForSeconds(1.5f);
        VideoPlayer.SetActive(false);
    }
}
