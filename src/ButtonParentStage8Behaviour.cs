/*
 * Copies the hit flags of the first four children into Button1Hit to Button4Hit, once in Start and
 * then every frame. Each of those children must carry ButtonChildStage8Behaviour, and there must
 * be at least four, or the lookups throw.
 */
using UnityEngine;

public class ButtonParentStage8Behaviour : MonoBehaviour
{

	public bool Button1Hit;
	public bool Button2Hit;
	public bool Button3Hit;
	public bool Button4Hit;

	// Use this for initialization
	void Start()
	{

		Button1Hit = transform.GetChild(0).gameObject.GetComponent<ButtonChildStage8Behaviour>().hit;
		Button2Hit = transform.GetChild(1).gameObject.GetComponent<ButtonChildStage8Behaviour>().hit;
		Button3Hit = transform.GetChild(2).gameObject.GetComponent<ButtonChildStage8Behaviour>().hit;
		Button4Hit = transform.GetChild(3).gameObject.GetComponent<ButtonChildStage8Behaviour>().hit;
	}

	// Update is called once per frame
	void Update()
	{

		Button1Hit = transform.GetChild(0).gameObject.GetComponent<ButtonChildStage8Behaviour>().hit;
		Button2Hit = transform.GetChild(1).gameObject.GetComponent<ButtonChildStage8Behaviour>().hit;
		Button3Hit = transform.GetChild(2).gameObject.GetComponent<ButtonChildStage8Behaviour>().hit;
		Button4Hit = transform.GetChild(3).gameObject.GetComponent<ButtonChildStage8Behaviour>().hit;
	
	}
}
