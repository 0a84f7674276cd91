using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the player's text prompt up and takes it down, as DoorBehaviour does. InfoToShow is the
/// text the scene sets.
/// </summary>
public class PlayerSetInfoBehaviour : MonoBehaviour
{
    public string InfoToShow;
    public GameObject Player;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    public void ShowText()
    {
        Player.GetComponent<PlayerPlatformerController>().InfoPlayerToPress = true;
        Player.transform.Find("Canvas").Find("Panel").Find("Text").GetComponent<Text>().text = InfoToShow;
    }

    public void HideText()
    {
        Player.GetComponent<PlayerPlatformerController>().InfoPlayerToPress = false;
    }
}
