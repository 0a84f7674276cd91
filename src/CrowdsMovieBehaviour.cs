/*
 * When the Player enters this trigger from the left, a video is shown, the crowd sequence on the
 * same object's CroudsGrupBehaviour is begun, and the video is hidden after the clip has had time
 * to finish. Entry from either side parents the Player here and stops it. The collider is then
 * disabled so this happens once. Update fades the RawImage toward FadedColor once playback reaches
 * the clip length, and back toward Original otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class CrowdsMovieBehaviour : MemoryBehaviour
{
    public GameObject VideoPlayer;
    public string NameMemory;
    public PlayerSetInfoBehaviour _PSIB;
    public double time;
    public double currenttime;
    public VideoPlayer VP;
    public GameObject RawImage;
    public Color Original;
    public Color FadedColor;
    // Start is called before the first frame update
    void Start()
    {
        VideoPlayer.SetActive(false);
        // Clip length in seconds, so VP.clip must be set by Start.
        time = VP.clip.length;
    }

    // Update is called once per frame
    void Update()
    {
        currenttime = VP.time;

        if(currenttime >= time)
        {
            // unscaledDeltaTime makes the fade run while time scale is zero.
            RawImage.GetComponent<RawImage>().color = Color.Lerp(RawImage.GetComponent<RawImage>().color, FadedColor, Time.unscaledDeltaTime * 2);

        }
        else
        {
            RawImage.GetComponent<RawImage>().color = Color.Lerp(RawImage.GetComponent<RawImage>().color, Original, Time.unscaledDeltaTime * 2);

        }
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.DeleteKey(NameMemory);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (other.transform.position.x < transform.position.x)
            {
                StartCoroutine(DelayMemory(other.gameObject));
            }
            // Parenting makes the Player one of the children that the crowd component counts when
            // it rebuilds its arrays.
            other.transform.parent = transform;
            other.gameObject.GetComponent<Animator>().SetTrigger("CrowdsIdle");
            other.gameObject.GetComponent<Animator>().SetFloat("velocityX", 0);
            other.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving = false;
            GetComponent<BoxCollider2D>().enabled = false;
            
         }
    }

    public override void ClearMemoryPlayerPref()
    {
        PlayerPrefs.DeleteKey(NameMemory);
    }


    IEnumerator DelayMemory(GameObject _Player)
    {
        yield return new WaitForSeconds(0.1f);
        VideoPlayer.SetActive(true);
        yield return new WaitForSeconds(9.5f);
        GetComponent<CroudsGrupBehaviour>().FirstCall();
        // For example, a 20 s clip is hidden 0.1 + 9.5 + 20.5 = 30.1 s after entry.
        yield return new WaitForSeconds((float)time + 0.5f);
        VideoPlayer.SetActive(false);
    }
}
