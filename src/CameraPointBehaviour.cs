/*
 * Takes over the camera when the player enters this trigger. While Collided and
 * PlayerInsideCollider are both set, the main camera moves toward CameraPoint at speed and
 * CameraBehaviour is disabled. After the player leaves, the next frame re-enables it and clears
 * the flag. Entering also turns on Heartbeat if set and shows Yurei. In Stage5, any of four
 * buttons ends this, restores PlayerMoving and destroys this object; with UseTimer the coroutine
 * does the same after 31 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraPointBehaviour : MonoBehaviour
{
	public Transform MainCamera;
	public Transform CameraPoint;
	public float speed;
	public bool Collided;

	public bool UseTimer;

	public bool PlayerInsideCollider;

	public GameObject Player;
	public GameObject Heartbeat;
	public GameObject Yurei;

	// Use this for initialization
	void Start()
	{
		Player = GameObject.FindGameObjectWithTag("Player");
		if(Heartbeat != null)
		{
			Heartbeat.SetActive(false);
		}
		// Yurei must be assigned, unlike Heartbeat, which is checked for null.
		Yurei.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		if (Collided && PlayerInsideCollider)
		{
			MainCamera.position = Vector3.MoveTowards(MainCamera.position, CameraPoint.position, Time.deltaTime * speed);
			MainCamera.GetComponent<CameraBehaviour>().enabled = false;
		}

		else if (Collided == false && PlayerInsideCollider)
		{
			MainCamera.GetComponent<CameraBehaviour>().enabled = true;
			PlayerInsideCollider = false;
		}

		if (SceneManager.GetActiveScene().name == "Stage5" && PlayerInsideCollider)
		{
			if (Input.GetButtonDown("Interact") || Input.GetButtonDown("Jump") || Input.GetButtonDown("HoldBreath") || Input.GetButtonDown("DontLook"))
			{
				Collided = false;
				MainCamera.GetComponent<CameraBehaviour>().enabled = true;
				PlayerInsideCollider = false;
				Player.GetComponent<PlayerPlatformerController>().PlayerMoving = true;
				Destroy(gameObject);
			}
		}
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			Collided = true;
			PlayerInsideCollider = true;

			if (Heartbeat != null)
			{
				Heartbeat.SetActive(true);
			}

			if (UseTimer)
			{
				// Each entry starts another 31 s coroutine; the first to finish destroys this
				// object, which also stops the others.
				StartCoroutine(DestroyInMinutes());
			}
			Yurei.SetActive(true);
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			Collided = false;
		}
	}

	IEnumerator DestroyInMinutes()
	{
		yield return new WaitForSeconds(31f);
		Collided = false;
		MainCamera.GetComponent<CameraBehaviour>().enabled = true;
		PlayerInsideCollider = false;
		Player.GetComponent<PlayerPlatformerController>().PlayerMoving = true;
		Destroy(gameObject);
	}
}
