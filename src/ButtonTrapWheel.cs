/*
 * When the player enters the trigger, swaps in the pressed sprite and turns on the button sound.
 * It also fires "WhellTrapPlay" on the wheel trap's Animator and activates the trap's children at
 * index 1 and 2. This repeats on every entry.
 */
using UnityEngine;

public class ButtonTrapWheel : MonoBehaviour
{

	public Sprite ButtonPress;
	public GameObject WheelTrapGameobjet;
	public GameObject ButtonsSound;

	// Use this for initialization
	void Start()
	{

		ButtonsSound.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
			{
				 
				GetComponent<SpriteRenderer>().sprite = ButtonPress;
				ButtonsSound.SetActive(true);
				WheelTrapGameobjet.GetComponent<Animator>().SetTrigger("WhellTrapPlay");
				WheelTrapGameobjet.transform.GetChild(1).gameObject.SetActive(true);
				WheelTrapGameobjet.transform.GetChild(2).gameObject.SetActive(true);
			}
	}




}
