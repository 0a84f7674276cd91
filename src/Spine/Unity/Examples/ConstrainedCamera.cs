/*
 * Each frame, after other updates, eases this object toward the target plus offset, with each axis
 * clamped between min and max.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class ConstrainedCamera : MonoBehaviour {

		public Transform target;
		public Vector3 offset;
		public Vector3 min;
		public Vector3 max;
		public float smoothing = 5f;

		void LateUpdate () {
			Vector3 actualTargetPos = target.position + offset;
			actualTargetPos.x = Mathf.Clamp(actualTargetPos.x, min.x, max.x);
			actualTargetPos.y = Mathf.Clamp(actualTargetPos.y, min.y, max.y);
			actualTargetPos.z = Mathf.Clamp(actualTargetPos.z, min.z, max.z);
			// Lerp clamps t to 1; smoothing 5 at 0.02s per frame closes 10% of the remaining gap.
			transform.position = Vector3.Lerp(transform.position, actualTargetPos, smoothing * Time.deltaTime);
		}

	}
}
