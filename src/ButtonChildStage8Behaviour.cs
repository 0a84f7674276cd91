/*
 * A floor button pressed by the Player or by an object named "Box2D". First contact plays the
 * root's AudioSource unless already pressed. Staying on sets hit, shows child 0 and hides its own
 * sprite, and leaving reverts that. With YureiFollowPlayer set, a press enables A* pathfinding and
 * makes Yurei follow.
 */
using UnityEngine;

public class ButtonChildStage8Behaviour : MonoBehaviour
{

	public bool hit;
	GameObject Hitters;

	public bool YureiFollowPlayer;

	// Use this for initialization
	void Start()
	{
		hit = false;
		transform.GetChild(0).gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag == "Player" || other.gameObject.name == "Box2D")
		{

			if (hit == false)
			{
				transform.root.GetComponent<AudioSource>().Play();
			}
		}
	}

	void OnCollisionStay2D(Collision2D other)
	{
		if (other.gameObject.tag == "Player" || other.gameObject.name == "Box2D")
		{
			hit = true;
			Hitters = other.gameObject;
			transform.GetChild(0).gameObject.SetActive(true);
			gameObject.GetComponent<SpriteRenderer>().enabled = false;

			if (YureiFollowPlayer)
			{
				if (GameObject.Find("Yurei") != null)
				{
					AstarPath.active.enabled = true;
					GameObject.Find("Yurei").transform.GetChild(0).GetComponent<YureiBehaviour>().Follow = true;
				}
			}
		}
	}

	void OnCollisionExit2D(Collision2D other)
	{
		if (other.gameObject.tag == "Player" || other.gameObject.name == "Box2D")
		{
			// Hitters is rewritten on every stay, so only the object that last registered a stay,
			// matched by name, releases the button when it leaves.
			if (Hitters != null && Hitters.name == other.gameObject.name)
			{
				hit = false;
				Hitters = null;
				transform.GetChild(0).gameObject.SetActive(false);
				gameObject.GetComponent<SpriteRenderer>().enabled = true;
			}

		}
	}
}
