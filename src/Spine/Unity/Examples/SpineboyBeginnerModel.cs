using UnityEngine;

namespace Spine.Unity.Examples {
	/// <summary>
	/// The character state that SpineboyBeginnerInput drives: speed, facing, and idle, running or
	/// jumping. A jump lasts jumpDuration; a shot needs shootInterval since the last one.
	/// </summary>
	public class SpineboyBeginnerModel : MonoBehaviour {

		public enum BodyState { Idle, Running, Jumping }

		public BodyState state;
		public bool facingLeft;
		public float speed;
		public float maxSpeed = 8f;
		public float jumpDuration = 0.5f;
		public float shootInterval = 0.12f;
		public int shots;
		float lastShotTime = float.NegativeInfinity;

		public void TryMove (float x) {
			speed = x * maxSpeed;
			if (x != 0) facingLeft = x < 0;
			if (state != BodyState.Jumping) state = x == 0 ? BodyState.Idle : BodyState.Running;
		}

		public void TryJump () {
			if (state == BodyState.Jumping) return;
			state = BodyState.Jumping;
			StartCoroutine(Land());
		}

		public void TryShoot () {
			if (Time.time - lastShotTime < shootInterval) return;
			lastShotTime = Time.time;
			shots++;
		}

		System.Collections.IEnumerator Land () {
			yield return new WaitForSeconds(jumpDuration);
			state = speed == 0 ? BodyState.Idle : BodyState.Running;
		}
	}
}
