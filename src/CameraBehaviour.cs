/*
 * Makes the camera follow a target in LateUpdate: the Crane if set, otherwise the object tagged
 * Player. With no touches it eases toward the target by SmoothDamp over DistanceDamp; with touches
 * it lerps toward the target offset by the look axes. In Stage2Demo, Start can enable the Animator
 * and trigger the player's demo animation; StopAnimation turns that Animator off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraBehaviour : MonoBehaviour
{
	public GameObject P1;
	private Vector3 P1Pos;

	public float Speed;
	public float DistanceDamp;

	public Vector2 TouchControlVector;

	private Vector3 velocity = Vector3.zero;

	private Vector3 ClampPosition;
	public float ClampedLeft;
	public float ClampedRight;
	public float ClampedTop;
	public float ClampedBottom;

	public GameObject Crane;

	private Animator Anim;

	// Use this for initialization
	void Start()
	{
		if (Crane == null)
		{
			P1 = GameObject.FindWithTag("Player");
		}
		else
		{
			P1 = Crane;
		}

		Anim = GetComponent<Animator>();

		// The demo only plays when no "SpawnPosX" key is saved in PlayerPrefs.
		if (!PlayerPrefs.HasKey("SpawnPosX"))
		{
			if (SceneManager.GetActiveScene().name == "Stage2Demo")
			{
				GetComponent<Animator>().enabled = true;
				AnimationPlayerStage2Demo();
			}
		}

	}

	// Update is called once per frame
	void Update()
	{

	}

	void LateUpdate()
	{

		// A ClampedTop of exactly 0 selects the x-only mode, keeping the camera's own y, so a top
		// bound of 0 cannot be used in the two-axis mode.
		if (P1 != null && ClampedTop == 0)
		{
			P1Pos = P1.transform.position;
			// The look axes are halved only in this branch; e.g. an axis value of 1 shifts the
			// target 0.5 units, while the two-axis branch uses the full value.
			TouchControlVector = new Vector2(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("LookHorizontal"), UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("LookVertical")) / 2;

			if (Input.touchCount == 0)
			{
				// velocity carries SmoothDamp's state between frames and is shared by both
				// branches.
				gameObject.transform.position = Vector3.SmoothDamp(gameObject.transform.position, new Vector3(P1Pos.x, gameObject.transform.position.y, gameObject.transform.position.z), ref velocity, DistanceDamp);
			}
			else
			{
				// Each frame the camera moves a Speed * deltaTime fraction of the remaining
				// distance; Speed 2 at 60 fps is about 3.3%.
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(TouchControlVector.x + P1Pos.x, gameObject.transform.position.y, gameObject.transform.position.z), Speed * Time.deltaTime);
			}

			ClampPosition = transform.position;
			ClampPosition.x = Mathf.Clamp(ClampPosition.x, ClampedLeft, ClampedRight);
			transform.position = ClampPosition;
		}

		if (P1 != null && ClampedTop != 0)
		{
			P1Pos = P1.transform.position;
			TouchControlVector = new Vector2(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("LookHorizontal"), UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("LookVertical"));

			if (Input.touchCount == 0)
			{
				gameObject.transform.position = Vector3.SmoothDamp(gameObject.transform.position, new Vector3(P1Pos.x, P1Pos.y, gameObject.transform.position.z), ref velocity, DistanceDamp);
			}
			else
			{
				gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(TouchControlVector.x + P1Pos.x, TouchControlVector.y + P1Pos.y, gameObject.transform.position.z), Speed * Time.deltaTime);
			}

			ClampPosition = transform.position;
			ClampPosition.x = Mathf.Clamp(ClampPosition.x, ClampedLeft, ClampedRight);
			ClampPosition.y = Mathf.Clamp(ClampPosition.y, ClampedBottom, ClampedTop);
			transform.position = ClampPosition;
		}




	}

	public void StopAnimation()
	{
		if (Anim.isActiveAndEnabled)
		{
			Anim.enabled = false;
		}
	}

	public void AnimationPlayerStage2Demo()
	{
		P1.GetComponent<Animator>().SetTrigger("AnimasiStage2Demo");
	}


}
