/*
 * Opens a door once all three referenced painter objects report ThePaintingsBool as true. Update
 * reads the three flags again every frame. When all three hold, the GameManager's BoxCollider2D is
 * enabled, the door sprite's alpha rises by deltaTime per frame and the sound object is activated.
 * Otherwise the collider is disabled, the alpha falls and the sound is deactivated. Start disables
 * the collider first so that it stays off until the condition is met.
 */
using UnityEngine;

public class PaintingOpenDoorBehaviour : MonoBehaviour
{
   
    [HideInInspector]
    public bool Painting1, Painting2, Painting3;
    public GameObject Painters1, Painters2, Painters3;
    public GameObject Game_Manager;

    public GameObject Door;
    public Color OriDoorColor;

    public GameObject OpenDoorSound;

    private void Start()
    {
        Game_Manager = GameObject.FindWithTag("GameManager");
        Game_Manager.GetComponent<BoxCollider2D>().enabled = false;

        // OriDoorColor is overwritten every frame from the door's current color, so it acts as a
        // working copy rather than a saved start color.
        OriDoorColor = Door.GetComponent<SpriteRenderer>().color;
        OpenDoorSound.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        Painting1 = Painters1.GetComponent<ChildGameobjectPainting>().ThePaintingsBool;
        Painting2 = Painters2.GetComponent<ChildGameobjectPainting>().ThePaintingsBool;
        Painting3 = Painters3.GetComponent<ChildGameobjectPainting>().ThePaintingsBool;

        if (Painting1 == true && Painting2 == true && Painting3 == true)
        {
            Game_Manager.GetComponent<BoxCollider2D>().enabled = true;

            Debug.Log("Open");
           OriDoorColor = Door.GetComponent<SpriteRenderer>().color;
           // At one alpha unit per second, going from 0 to fully opaque takes one second; undoing
           // a painting fades the door out at the same rate.
           OriDoorColor.a = Mathf.Clamp01(OriDoorColor.a + Time.deltaTime);
           // The step is clamped to 0..1, so the last step reaches full alpha.
           if(OriDoorColor.a >= 0 && OriDoorColor.a <= 1)
            {
                Door.GetComponent<SpriteRenderer>().color = OriDoorColor;
            }

            OpenDoorSound.SetActive(true);
        }
        else
        {
            Game_Manager.GetComponent<BoxCollider2D>().enabled = false;

            OriDoorColor = Door.GetComponent<SpriteRenderer>().color;
            OriDoorColor.a = Mathf.Clamp01(OriDoorColor.a - Time.deltaTime);
            if (OriDoorColor.a >= 0 && OriDoorColor.a <= 1)
            {
                Door.GetComponent<SpriteRenderer>().color = OriDoorColor;
            }

            OpenDoorSound.SetActive(false);
        }
    }

   
}
