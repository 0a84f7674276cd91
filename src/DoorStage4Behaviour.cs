using UnityEngine;

/// <summary>
/// This is script works for some stage when just want to make disappear a door just for lore purpose, even if the door is locked.
/// This script check if the box collider of the game manager is active or not and use the door fade color for activate.
/// OpenDoorSound refers to the sound that the game produce when the door opens.
/// </summary>
public class DoorStage4Behaviour : MonoBehaviour
{
    public GameObject Game_Manager;

    public GameObject Door;

    public Color OriDoorColor;

    public GameObject OpenDoorSound;
    // Use this for initialization
    void Start()
    {
        Game_Manager = GameObject.FindWithTag("GameManager");
        OriDoorColor = Door.GetComponent<SpriteRenderer>().color;
        OpenDoorSound.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        // The GameManager's BoxCollider2D being enabled is the signal that this door opens.
        if (Game_Manager.GetComponent<BoxCollider2D>().enabled)
        {
            Debug.Log("Open");
            if (!OpenDoorSound.activeSelf)
            {
                OpenDoorSound.SetActive(true);
            }
            // Alpha is read back from the renderer each frame and moves 1 per second, clamped to 0
            // to 1, so the fade ends exactly at full or none.
            OriDoorColor = Door.GetComponent<SpriteRenderer>().color;
            OriDoorColor.a = Mathf.Clamp01(OriDoorColor.a + Time.deltaTime * 1);
            if (OriDoorColor.a >= 0 && OriDoorColor.a <= 1)
            {
                Door.GetComponent<SpriteRenderer>().color = OriDoorColor;
            }
        }

        else
        {
            OriDoorColor = Door.GetComponent<SpriteRenderer>().color;
            OriDoorColor.a = Mathf.Clamp01(OriDoorColor.a - Time.deltaTime * 1);
            if (OriDoorColor.a >= 0 && OriDoorColor.a <= 1)
            {
                Door.GetComponent<SpriteRenderer>().color = OriDoorColor;
            }
        }





    }
}
