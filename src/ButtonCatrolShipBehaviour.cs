/*
 * Moves the Catrol object up or down while the player stands in this trigger in the "IdleAnim"
 * state. Up input moves its local y toward 11 and down input toward 0, at Speed units per second.
 * After each move the y is clamped to ClampedBottom..ClampedTop.
 */
using UnityEngine;

public class ButtonCatrolShipBehaviour : MonoBehaviour
{

	public float Speed;
	public GameObject Catrol;

	public float ClampedTop;
	public float ClampedBottom;
	Vector3 ClampedPosition;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			if(other.transform.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IdleAnim"))
			{
				if (Input.GetAxis("Vertical") > 0)//tanggaan up 
			{
				// The targets 11 and 0 only give the direction; the clamp sets the real limit,
				// e.g. with ClampedTop 5 the Catrol stops at 5, not 11.
				Catrol.transform.localPosition = Vector3.MoveTowards(Catrol.transform.localPosition, new Vector3(Catrol.transform.localPosition.x, 11, Catrol.transform.localPosition.z), Time.deltaTime * Speed);
				ClampedPosition = Catrol.transform.localPosition;
				ClampedPosition.y = Mathf.Clamp(ClampedPosition.y, ClampedBottom, ClampedTop);
				Catrol.transform.localPosition = ClampedPosition;
			}
			if (Input.GetAxis("Vertical") < 0)// tanggaan down
			{
				Catrol.transform.localPosition = Vector3.MoveTowards(Catrol.transform.localPosition, new Vector3(Catrol.transform.localPosition.x, 0, Catrol.transform.localPosition.z), Time.deltaTime * Speed);
				ClampedPosition = Catrol.transform.localPosition;
				ClampedPosition.y = Mathf.Clamp(ClampedPosition.y, ClampedBottom, ClampedTop);
				Catrol.transform.localPosition = ClampedPosition;
			}
			}
			
		}
	}




}
