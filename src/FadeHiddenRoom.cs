/*
 * Fades this sprite toward its starting colour while the Player is inside its trigger and toward
 * FadeColor otherwise. While the player is inside, the player's "Sprites" child is shown only
 * within a sprite mask.
 */
using UnityEngine;

public class FadeHiddenRoom : MonoBehaviour
{
    public Color OriColor;
    public Color FadeColor;
    public bool PlayerStay;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        OriColor = GetComponent<SpriteRenderer>().color;
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerStay == true)
        {
            // Lerp with t = deltaTime * speed closes a fixed share of the remaining gap each
            // frame. For example, speed 5 at 60 fps gives t ≈ 0.083, about 8% per frame.
            GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, OriColor, Time.deltaTime * speed);
        }
        else
        {
            GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, FadeColor, Time.deltaTime * speed);
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            PlayerStay = true;
            other.transform.Find("Sprites").gameObject.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            PlayerStay = false;
            other.transform.Find("Sprites").gameObject.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
        }
    }
}
