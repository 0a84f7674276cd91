using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is script used for stage doors, it can check if the door is locked or not,
/// if it is locked or not the player can use it.
/// Locked, Grab the boolean if door locked or not.
/// UsingCollider, This is used to activate or not the box collider trigger so the player can click the up button or use the door instantly.
/// ButtonPush, when button push true block everything while button is pressed, it gave me some troubles because this script is used for more thing. 
/// InfoLockedToShow, What locked doors show when player press the up button
/// PlayerStandBy, detect if player is inside trigger so another script does not take over.
/// Stage, prefs where door can bring the player to another stage.
/// </summary>
public class DoorBehaviour : MonoBehaviour
{
   
    public bool Locked;
    public bool UsingCollider;
    public bool ButtonPush;
    public string InfoLockedToShow;
    public bool PlayerStandBy;
	
    public string Stage;
	
    public bool ShowTextPressUp;

    public GameObject Game_Manager;
	
    public GameObject Player;
	
	public OpenAndLockDoorBehaviour _OALDB;
	
    private void Start()
    {
        PlayerStandBy = false;
        Game_Manager = GameObject.Find("GameManager");
        Player = GameObject.FindGameObjectWithTag("Player");
        // Places the player at the door whose Stage matches the saved pref, then deletes the key
        // so it only applies once.
        if (PlayerPrefs.GetString("PlayerSetPositionAtDoor") == Stage && Stage != "Stage9d")
        {
            Player.transform.position = this.transform.position;
            PlayerPrefs.DeleteKey("PlayerSetPositionAtDoor");
        }
        else if(PlayerPrefs.GetString("PlayerSetPositionAtDoor") == Stage && Stage == "Stage9d")
        {
            // Stage9d spawns the player 0.25 units left of the door and facing flipped.
            Player.transform.position = new Vector3(this.transform.position.x - 0.25f, this.transform.position.y, this.transform.position.z);
            Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX = true;
            PlayerPrefs.DeleteKey("PlayerSetPositionAtDoor");
        }
    }
    private void Update()
    {
        if (!Locked)
        {
            // ButtonPush blocks repeat use while Up stays held; it is set below, after these
            // checks, so the first frame of a press still counts.
            if (PlayerStandBy && Input.GetAxis("Vertical") > 0 && !ButtonPush && Player.gameObject.GetComponent<PlayerPlatformerController>().InfoGrounded)
            {
                // Stage9 never records a return door, so entering it from here leaves no spawn
                // point.
                if (Stage != "Stage9")
                    PlayerPrefs.SetString("PlayerSetPositionAtDoor", Stage);
                // Entering Stage10 clears the three key prefs, the door spawn pref and the other
                // script's prefs before the scene change.
                if (Stage == "Stage10")
                {
                    PlayerPrefs.DeleteKey("Key1");
                    PlayerPrefs.DeleteKey("Key2");
                    PlayerPrefs.DeleteKey("Key3");
                    PlayerPrefs.DeleteKey("PlayerSetPositionAtDoor");
                    _OALDB.DeletePlayerPref();
                }
                Game_Manager.GetComponent<GameManager>().SpecificScene(Stage);

            }
        }
        //If the door is locked this will trigger what shows 
        #region Locked

        //If player is Standby and the player press the up button, show the text that the door is locked and block all of the scripts for remantic purpose
        else if (Locked)
        {
            // A locked door shows InfoLockedToShow with its image and stops the player in idle
            // until a button releases it.
            if (PlayerStandBy && Input.GetAxis("Vertical") > 0 && !ButtonPush && Player.gameObject.GetComponent<PlayerPlatformerController>().InfoGrounded)
            {
                Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress = true;
                Player.transform.Find("Canvas").Find("Panel").Find("Text").GetComponent<Text>().text = InfoLockedToShow;
                Player.gameObject.GetComponent<Animator>().SetTrigger("IdleAnim");
                Player.gameObject.GetComponent<Animator>().SetFloat("velocityX", 0);
                Player.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving = false;
                Player.transform.Find("Canvas").Find("Panel").Find("Image").GetComponent<Image>().enabled = true;

            }

            //This will detect with a boolean and when the player is standing by and press the button the coroutine DelayPlayerMovingTrue handle the player motion
            if (Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress && !Player.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving && PlayerStandBy)
            {
                // Any of these four buttons dismisses the locked notice.
                if (Input.GetButtonDown("Interact") || Input.GetButtonDown("Jump") || Input.GetButtonDown("HoldBreath") || Input.GetButtonDown("DontLook"))
                {
                    StartCoroutine(DelayPlayerMovingTrue());
                }
            }

        }
        #endregion

        // Latches while Up is held and clears only when the axis returns to exactly 0.
        if (Input.GetAxis("Vertical") > 0 && !ButtonPush)
        {
            ButtonPush = true;
        }

        if (Input.GetAxis("Vertical") == 0 && ButtonPush)
        {
            ButtonPush = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerStandBy = true;
            // UsingCollider doors act on touch, with no Up press needed.
            if (UsingCollider)
            {
                if (!Locked && Game_Manager != null)
                {
                    if (Stage != "Stage9")
                        PlayerPrefs.SetString("PlayerSetPositionAtDoor", Stage);

                    Game_Manager.GetComponent<GameManager>().SpecificScene(Stage);
					
                    // Disabled after starting the scene change so the trigger cannot call it
                    // again.
                    gameObject.GetComponent<BoxCollider2D>().enabled = false;
                }
                if (Locked && other.GetComponent<PlayerPlatformerController>().InfoGrounded)
                {
                    Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress = true;
                    Player.transform.Find("Canvas").Find("Panel").Find("Text").GetComponent<Text>().text = InfoLockedToShow;
                    Player.gameObject.GetComponent<Animator>().SetTrigger("IdleAnim");
                    Player.gameObject.GetComponent<Animator>().SetFloat("velocityX", 0);
                    Player.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving = false;
                    Player.transform.Find("Canvas").Find("Panel").Find("Image").GetComponent<Image>().enabled = true;

                }
            }

        }


    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Shows the "Press Up" prompt only while no other notice is showing and the player is
        // grounded and free to move.
        if (collision.tag == "Player" && ShowTextPressUp && Input.GetAxis("Vertical") != 1 && Player.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving && !Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress && collision.GetComponent<PlayerPlatformerController>().InfoGrounded)
        {
            Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress = true;
            Player.transform.Find("Canvas").Find("Panel").Find("Text").GetComponent<Text>().text = "Press Up to go inside";
            Player.transform.Find("Canvas").Find("Panel").Find("Image").GetComponent<Image>().enabled = false;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerStandBy = false;
            if (Input.GetAxis("Vertical") != 1 && Player.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving && Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress)
            {
                Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress = false;
            }
        }
    }

    IEnumerator DelayPlayerMovingTrue()
    {
        // The short delay keeps the dismissing button press from also acting on the player this
        // frame.
        yield return new WaitForSeconds(0.1f);
        Player.gameObject.GetComponent<PlayerPlatformerController>().PlayerMoving = true;
        Player.gameObject.GetComponent<PlayerPlatformerController>().InfoPlayerToPress = false;
    }

}
