/*
 * Each frame, reads a horizontal axis and two buttons and forwards them to the model as move,
 * shoot and jump requests.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class SpineboyBeginnerInput : MonoBehaviour {

		public SpineboyBeginnerModel model;
		public string horizontalAxis = "Horizontal";
		public string attackButton = "Fire1";
		public string jumpButton = "Jump";

		void OnValidate () {
			if(model == null)
				model = GetComponent<SpineboyBeginnerModel>();
		}

		void Update () {
			if (model == null) return;

			float x = Input.GetAxisRaw(horizontalAxis);
			model.TryMove(x);
			
			// A held attack button calls TryShoot every frame, while jump uses GetButtonDown so it
			// triggers once per press.
			if (Input.GetButton(attackButton))
				model.TryShoot();
			
			if (Input.GetButtonDown(jumpButton))
				model.TryJump();
		}
	}
}
