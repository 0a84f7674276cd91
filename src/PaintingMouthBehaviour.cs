/*
 * Drives a biting painting. While the player stays in its trigger and DontLook is false, the
 * Animator's "Bite" trigger is set on every physics step. TriggerDeadPlayer marks the player dead,
 * hides the player sprite and plays blood sprays where the player stands. Separately, whenever the
 * player is not moving, the first child image of the player's DontLookBackBackgroundCanvas is
 * tinted toward DontLookColorCanvasToLerp.
 */
using UnityEngine;

public class PaintingMouthBehaviour : MonoBehaviour
{
    public GameObject Player;
    public Animator animator;

    public GameObject BloodSpraysParticles;
    public Color DontLookColorCanvasToLerp;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        animator = GetComponent<Animator>();

        BloodSpraysParticles = transform.Find("BloodSprays").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Player.GetComponent<PlayerPlatformerController>().PlayerMoving)
        {
            // The rate of 5 per second brings the tint close to its target within about a second.
            Player.transform.Find("DontLookBackBackgroundCanvas").GetChild(0).GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(Player.transform.Find("DontLookBackBackgroundCanvas").GetChild(0).GetComponent<UnityEngine.UI.Image>().color, DontLookColorCanvasToLerp, Time.deltaTime * 5f);
        }
           
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (Player.GetComponent<PlayerPlatformerController>().DontLook == false)
            {
                animator.SetTrigger("Bite");
            }
        }
    }

    public void TriggerDeadPlayer()
    {
        Player.GetComponent<PlayerPlatformerController>().Death = true;
        Player.GetComponent<PlayerPlatformerController>().DeathSound = true;
        Player.GetComponent<Animator>().SetTrigger("Death");
        Player.GetComponent<PlayerPlatformerController>().PlayerMoving = false;

        //Particle
        BloodSpraysParticles.transform.position = Player.transform.position;
        // Hides the player's sprite so only the blood sprays show at that spot.
        Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled = false;
        // Turning the object off and then on restarts it, so the sprays replay even if they were
        // still active from an earlier death.
        BloodSpraysParticles.SetActive(false);
        BloodSpraysParticles.SetActive(true);

    }
}
