/*
 * Carries the player across water. When the player lands on the boat it is parented to the boat,
 * set to idle, flagged OnBoat, and a splash is shown briefly. While the player is aboard,
 * horizontal input slides the boat at 0.3 units per second and keeps the player at the boat's x.
 * The boat's x is held between ClampedLeft and ClampedRight. Jumping releases the player, but only
 * after HideSplash has moved the splash to sorting order 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoatBehaviour : MonoBehaviour
{

	public GameObject Player;
	public GameObject Splash;

	public bool PlayerInside;

	public float ClampedLeft;
	public float ClampedRight;
	private Vector3 ClampPosition;


	// Use this for initialization
	void Start()
	{
		Splash.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		// Player becomes null when the player jumps off, so this and the later null checks guard
		// the Find and GetComponent calls below.
		if (PlayerInside && Player != null)
		{
			if (Input.GetAxis("Horizontal") < 0)
			{
				transform.position = new Vector3(transform.position.x - Time.deltaTime * .3f, transform.position.y, transform.position.z);
				Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX = true;

			}
			if (Input.GetAxis("Horizontal") > 0)
			{
				transform.position = new Vector3(transform.position.x + Time.deltaTime * .3f, transform.position.y, transform.position.z);
				Player.transform.Find("Sprites").GetComponent<SpriteRenderer>().flipX = false;
			}

			if (Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
			{
				if (Player != null)
				{
					// Order 4 is only set by HideSplash 0.25 s after landing, so a jump inside
					// that window leaves the player attached.
					if (Splash.GetComponent<SpriteRenderer>().sortingOrder == 4)
					{
						Player.GetComponent<PlayerPlatformerController>().OnBoat = false;
						Player.transform.parent = null;
						Player = null;
						PlayerInside = false;
					}
				}
			}

			if(Player != null)
			{
				if (!Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Jumping"))
				{
					// Skipped while jumping so the jump is not pinned; otherwise the x is copied
					// from the boat each frame on top of the parenting.
					Player.transform.position = new Vector3(transform.position.x,Player.transform.position.y,Player.transform.position.z);
					Player.GetComponent<Animator>().SetFloat("velocityX", 0);
					if(!Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IdleAnim"))
					{
								Player.GetComponent<Animator>().SetTrigger("Idle");
					Player.GetComponent<Animator>().SetFloat("velocityX", 0);
					Player.GetComponent<Animator>().SetFloat("velocityY", 0);
					Player.GetComponent<Animator>().SetBool("Grounded", true);
					}

				}
			}
			
			

			// Clamp runs after movement; e.g. with ClampedLeft -2 and ClampedRight 3, a boat
			// pushed to x 3.004 is set back to 3.
			ClampPosition = transform.position;
			ClampPosition.x = Mathf.Clamp(ClampPosition.x, ClampedLeft, ClampedRight);
			transform.position = ClampPosition;
		}
	}

	void FixedUpdate()
	{

	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			Player = collision.gameObject;
			Player.transform.parent = transform;
			Player.GetComponent<Animator>().SetTrigger("Idle");
			Player.GetComponent<Animator>().SetFloat("velocityX", 0);
			Player.GetComponent<Animator>().SetFloat("velocityY", 0);
			Player.GetComponent<Animator>().SetBool("Grounded", true);
			Player.GetComponent<PlayerPlatformerController>().OnBoat = true;
			PlayerInside = true;
			Splash.transform.position = new Vector3(transform.position.x, Splash.transform.position.y, Splash.transform.position.z);
			Splash.SetActive(true);
			Splash.GetComponent<SpriteRenderer>().sortingOrder = 2;
			Splash.GetComponent<SpriteRenderer>().sortingLayerName = "Front";
			StartCoroutine(HideSplash());


		}
 
	}

		/// <summary>
		/// Shows the splash in front (order 2, layer "Front") for 0.25 s, then behind (order 4,
		/// layer "Middle") for 0.5 s, then hides it: 0.75 s in total.
		/// </summary>
		IEnumerator HideSplash()
		{
			yield return new WaitForSeconds(.25f);
			Splash.GetComponent<SpriteRenderer>().sortingOrder = 4;
			Splash.GetComponent<SpriteRenderer>().sortingLayerName = "Middle";
			yield return new WaitForSeconds(.5f);
			Splash.SetActive(false);
		}

}
