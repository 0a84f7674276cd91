/*
 * Breaks a bridge once both the player and the trolley come within 0.4 units of it. Their flags
 * add up in counter; when it reaches 2 it latches and a 2 s timer runs down. As soon as the timer
 * dips below 2, broken sprites are swapped in, and during its first 0.05 s dust spawns and the
 * crack sound turns on. At zero the bridge is hidden, its collider disabled and four pieces
 * spawned that rotate apart at 100 degrees per second until destroyed after 5 s.
 */
using UnityEngine;

public class BridgeStage4Behaviour : MonoBehaviour
{

	public Sprite BrokenBridge;
	public Sprite BrokenFence;
	public GameObject LeftBridge;
	public GameObject RightBridge;
	public GameObject LeftHandle;
	public GameObject RightHandle;
	public GameObject DustParticle;
	public GameObject PlayerGO;
	public GameObject TroleyGO;
	public GameObject FirstCrackSound;

	public float timer;
	public int counter;
	public int Player;
	public int Troley;

	public bool Done;

	// Use this for initialization
	void Start()
	{
		counter = 0;
		timer = 2f;
		Done = false;
		FirstCrackSound.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		if (counter == 2 && timer > 0)
		{
			timer -= Time.deltaTime;
		}
		if (timer < 2f && timer > 0)
		{
			GetComponent<SpriteRenderer>().sprite = BrokenBridge;
			transform.Find("bridge (1)").GetComponent<SpriteRenderer>().sprite = BrokenFence;
		}

		// The window from 2 down to 1.95 spans several frames, so a dust particle spawns on each;
		// at 60 fps that is about three.
		if (timer < 2f && timer > 1.95f)
		{
			Destroy(Instantiate(DustParticle, transform.position, Quaternion.identity), 5);
			FirstCrackSound.SetActive(true);
		}

		if (timer <= 0 && Done == false)
		{
			Destroy(Instantiate(DustParticle, transform.position, Quaternion.identity), 5);
			gameObject.GetComponent<SpriteRenderer>().enabled = false;
			transform.Find("bridge (1)").GetComponent<SpriteRenderer>().enabled = false;
			gameObject.GetComponent<BoxCollider2D>().enabled = false;

			// The fields are overwritten with the spawned instances, so later frames rotate and
			// destroy the copies rather than the prefabs.
			LeftBridge = Instantiate(LeftBridge, transform.position, Quaternion.identity);
			RightBridge = Instantiate(RightBridge, transform.position, Quaternion.identity);
			LeftHandle = Instantiate(LeftHandle, transform.position, Quaternion.identity);
			RightHandle = Instantiate(RightHandle, transform.position, Quaternion.identity);
			Destroy(gameObject, 10);
			Destroy(LeftBridge, 5);
			Destroy(RightBridge, 5);
			Destroy(LeftHandle, 5);
			Destroy(RightHandle, 5);
			Done = true;
		}

		// Only LeftBridge is checked; the other three pieces share its 5 s lifetime, and its
		// destruction ends the rotation.
		if (LeftBridge != null && Done)
		{
			LeftBridge.transform.eulerAngles -= new Vector3(0, 0, Time.deltaTime * 100f);
			RightBridge.transform.eulerAngles += new Vector3(0, 0, Time.deltaTime * 100f);
			LeftHandle.transform.eulerAngles -= new Vector3(0, 0, Time.deltaTime * 100f);
			RightHandle.transform.eulerAngles += new Vector3(0, 0, Time.deltaTime * 100f);
		}

		// Uses last frame's Player and Troley, since they are refreshed below; once counter is 2
		// it stays 2 even if both move away.
		if (counter != 2)
		{
			counter = Player + Troley;
		}

		if (Vector3.Distance(PlayerGO.transform.position, transform.position) < .4f)
		{
			Player = 1;
		}
		else
		{
			Player = 0;
		}

		if (Vector3.Distance(TroleyGO.transform.position, transform.position) < .4f)
		{
			Troley = 1;
		}
		else
		{
			Troley = 0;
		}

	}
}
