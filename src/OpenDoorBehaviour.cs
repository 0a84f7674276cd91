/*
 * Opens a door by letting a paused Animator play when the grounded player, standing in the
 * trigger, presses up, and activates an optional enemy at the same moment. While the player walks
 * through the trigger before the door opens, it shows a "Press Up to open" prompt on the player's
 * canvas. The player's PlayerPlatformerController flags ensure the prompt is set once and cleared
 * on exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenDoorBehaviour : MonoBehaviour
{
    /// <summary>
    /// Set once Vertical goes positive and cleared only when it returns to zero. The open check
    /// runs before this is set, so holding up counts on the first frame only.
    /// </summary>
    public bool ButtonPush;
    public bool PlayerStandBy;
    public GameObject Player;
    public Animator Anim;


    public bool ShowInfo;
    public GameObject Enemy;
    // Start is called before the first frame update
    void Start()
    {
        PlayerStandBy = false;
        Player = GameObject.FindGameObjectWithTag("Player");
        Anim = gameObject.GetComponent<Animator>();
        // Speed zero holds the door animation still until the open check sets it to 1.
        Anim.speed = 0;
        if(Enemy!=null)
        {
            Enemy.SetActive(false);
        }


    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerStandBy == true && Input.GetAxis("Vertical") > 0 && ButtonPush == false && Player.gameObject.GetComponent<PlayerPlatformerController>().InfoGrounded == true)
        { 
            Anim.speed = 1;
            if (Enemy != null)
            {
                Enemy.SetActive(true);
            }

        }
        if(Input.GetAxis("Vertical") > 0 && ButtonPush == false )
        {
            ButtonPush = true;
        }
        if(Input.GetAxis("Vertical") == 0 && ButtonPush == true)
        {
            ButtonPush = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            PlayerStandBy = true;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player" && Anim.speed != 1 && Input.GetAxis("Vertical") != 1 && Player.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving == true && Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress == false && collision.GetComponent<PlayerPlatformerController>().InfoGrounded == true && ShowInfo == true)
        {
            Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress = true;
            // Anim.speed != 1 limits the prompt to before the door opens. The text and hidden
            // image are found by the child names Canvas, Panel, Text and Image under the player.
            Player.transform.Find("Canvas").Find("Panel").Find("Text").GetComponent<Text>().text = "Press Up to open";
            Player.transform.Find("Canvas").Find("Panel").Find("Image").GetComponent<Image>().enabled = false;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerStandBy = false;
            if (Input.GetAxis("Vertical") != 1 && Player.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving == true && Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress == true)
            {
                Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress = false;
            }
        }
    }
}
