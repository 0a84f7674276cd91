/*
 * On collision with a Player-tagged object, spawns Blood and hides that object's Sprites renderer.
 * It then shows the separate Player object hidden at Start, places it, and flags the controller
 * for death and its sound.
 */
using UnityEngine;

public class DeadByWoodThorn : MonoBehaviour
{
    public GameObject Blood;
    public GameObject Player;
    public Vector3 PlayerPos;
    public bool Horizontal;
    // Start is called before the first frame update
    void Start()
    {
        Player.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnCollisionEnter2D(Collision2D hit)
    {
        if(hit.gameObject.tag == "Player")
        {
            Instantiate(Blood, hit.gameObject.transform.position, Quaternion.identity);
            hit.transform.Find("Sprites").GetComponent<SpriteRenderer>().enabled = false;
            Player.SetActive(true);
            // Vertical mode keeps y within -0.4 to 0. A y between those two values takes the hit
            // object's y, and the two later checks clamp it. For example, starting at -0.2 with
            // the hit at -0.7 gives -0.4, and starting at 0.3 gives 0.
            if(!Horizontal)
            {
                if (Player.transform.position.y < 0)
                {
                    if (Player.transform.position.y > -0.4f)
                    {
                        Player.transform.position = new Vector3(Player.transform.position.x, hit.transform.position.y, Player.transform.position.z);
                    }
                }
                if (Player.transform.position.y > 0)
                {
                    Player.transform.position = new Vector3(Player.transform.position.x, 0f, Player.transform.position.z);
                }
                if (Player.transform.position.y < -0.4f)
                {
                    Player.transform.position = new Vector3(Player.transform.position.x, -0.4f, Player.transform.position.z);
                }
            }
            else
            {
                // Horizontal mode copies the hit object's x and y and keeps its own z.
                Player.transform.position = new Vector3(hit.transform.position.x, hit.transform.position.y, Player.transform.position.z);
            }
            
            
            hit.transform.GetComponent<PlayerPlatformerController>().PlayerMoving = true;
            hit.transform.GetComponent<PlayerPlatformerController>().Death = true;
            hit.transform.GetComponent<PlayerPlatformerController>().DeathSound = true;

        }
    }
}
