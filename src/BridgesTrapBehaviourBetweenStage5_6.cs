/*
 * Drops two bridge pieces a while after the player enters the trigger. Player latches to 1, and
 * counter follows to start counting down from the Inspector value of timer. During the first 2.5%
 * of that countdown, dust spawns and the audio plays. At zero both pieces become dynamic
 * rigidbodies and are also spun apart.
 */
using UnityEngine;

public class BridgesTrapBehaviourBetweenStage5_6 : MonoBehaviour
{

	public GameObject LeftBridge;
	public GameObject RightBridge;
	public GameObject DustParticle;
	public AudioSource _AS;

	public float timer;
	float OriginalTimer;
	public int counter;
	public int Player;

	public bool Done;

	// Use this for initialization
	void Start()
	{
		counter = 0;
		OriginalTimer = timer;
		Done = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (counter == 1 && timer > 0)
		{
			timer -= Time.deltaTime;
		}

		// E.g. with timer 4 the window is 4 down to 3.9, so dust and Play repeat every frame for
		// 0.1 s.
		if (timer < OriginalTimer && timer > OriginalTimer - (OriginalTimer * .025f))
		{
			Destroy(Instantiate(DustParticle, transform.position, Quaternion.identity), 5);
			_AS.Play();
		}

		if (timer <= 0 && Done == false)
		{
			Destroy(Instantiate(DustParticle, transform.position, Quaternion.identity), 5);

			LeftBridge.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			RightBridge.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;


			Done = true;
		}

		if (LeftBridge != null && Done)
		{
			LeftBridge.transform.eulerAngles -= new Vector3(0, 0, Time.deltaTime * 100f);

			RightBridge.transform.eulerAngles += new Vector3(0, 0, Time.deltaTime * 100f);
		}

		// Player is never reset to 0, so once entered the countdown always runs to the end.
		counter = Player;



	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player")
		{
			Player = 1;
		}
	}
}
