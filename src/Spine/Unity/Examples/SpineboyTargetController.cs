/*
 * Makes a named skeleton bone follow the mouse. The bone is looked up once in Start, then each
 * Update converts the cursor from screen space to world space and then into the skeleton's local
 * space.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class SpineboyTargetController : MonoBehaviour {

		public SkeletonAnimation skeletonAnimation;
		[SpineBone(dataField:"skeletonAnimation")]
		public string boneName;
		public Camera camera;
		Bone bone;

		void OnValidate () {
			if (skeletonAnimation == null)
				skeletonAnimation = GetComponent<SkeletonAnimation>();
		}

		void Start () {
			bone = skeletonAnimation.Skeleton.FindBone(boneName);
		}

		void Update () {
			Vector3 mousePosition = Input.mousePosition;
			Vector3 worldPos = camera.ScreenToWorldPoint(mousePosition);
			Vector3 targetPos = skeletonAnimation.transform.InverseTransformPoint(worldPos);

			// Local x is mirrored when the skeleton is flipped horizontally, because bone
			// positions are set in unflipped skeleton space.
			if (skeletonAnimation.Skeleton.FlipX) targetPos.x = targetPos.x * -1;

			bone.SetPosition(targetPos);
		}

	}
}
