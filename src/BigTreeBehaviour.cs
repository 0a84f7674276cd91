/*
 * Makes a tree shake when the player bumps it. Each Player collision adds to Counter, plays
 * "Getar" at ten times speed, speeds up the "apple" Animator and turns on the sound object. Update
 * goes back to the looping "Normal" animation once "Getar" completes. On the third hit "Getar"
 * stops looping and, while the apple's body is still kinematic, AppleDrop is called on it.
 */
using UnityEngine;
using Spine.Unity;

public class BigTreeBehaviour : MonoBehaviour
{


	private SkeletonAnimation SkelAnim;
	private int Counter;
	public GameObject SoundGO;


	// Use this for initialization


	void Start()
	{
		SkelAnim = GetComponent<SkeletonAnimation>();
		Counter = 0;
		SoundGO.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		if (SkelAnim.state.GetCurrent(0).IsComplete && SkelAnim.state.GetCurrent(0).Animation.Name == "Getar")
		{
			SkelAnim.loop = true;
			SkelAnim.AnimationName = "Normal";
			SkelAnim.timeScale = 1f;
			if (Counter < 3)
			{
				GameObject.Find("apple").GetComponent<Animator>().speed = 1;
			}

			Debug.Log("3");
		}
	}
	void OnCollisionEnter2D(Collision2D Coll)
	{
		if (Coll.transform.tag == "Player")
		{
			Counter += 1;

			SkelAnim.AnimationName = "Getar";
			SkelAnim.timeScale = 10;

			if (Counter < 3)
			{
				GameObject.Find("apple").GetComponent<Animator>().speed = 10;
			}

			SoundGO.SetActive(true);
		}
		// This check runs for every collision, not only Player ones, so once Counter is exactly 3
		// any later contact replays the shake and retries the drop.
		if (Counter == 3)
		{
			Debug.Log("2");

			SkelAnim.loop = false;
			SkelAnim.AnimationName = "Getar";
			SkelAnim.timeScale = 10;
			if (GameObject.Find("apple").GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Kinematic)
			{
				GameObject.Find("apple").GetComponent<Animator>().speed = 1;
				GameObject.Find("apple").GetComponent<AppleBehaviour>().AppleDrop();
			}
		}
	}

	void OnCollisionExit2D(Collision2D Coll)
	{
		if (Coll.transform.tag == "Player")
		{
			SoundGO.SetActive(false);
		}
	}



}
