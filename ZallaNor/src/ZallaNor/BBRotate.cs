/*
 * Spins an object every frame, either by the rot step times 10 or at 30 degrees per second about
 * local z. While its MeshRenderer is off screen, it stops unless ignoreRenderer is set. Awake
 * forces ignoreRenderer when the root helicopter is in multiplayer.
 */
using UnityEngine;

namespace ZallaNor {
public class BBRotate : MonoBehaviour {

		public Vector3 rot = Vector3.zero;
		public bool useRot = false;
		MeshRenderer rend;
		public bool ignoreRenderer = false;
	
		void Awake() {
			rend = GetComponent<MeshRenderer> ();
			BBHelicopterScript bBHelicopterScript = this.transform.root.GetComponent<BBHelicopterScript> ();
			if (bBHelicopterScript) {
				if (bBHelicopterScript.isMultiplayer) {
					ignoreRenderer = true;
				}
			}
		}

		void Update() {
		if (ignoreRenderer) {
					if (useRot) {
						// The rot path is applied per frame without Time.deltaTime, so its spin
						// speed follows the frame rate.
						transform.Rotate (rot * 10);
					} else {
						transform.Rotate (0f, 0f, Time.deltaTime * 30);
					}
		} else {
			if (!rend) {
				return;
			}
			if (rend.isVisible) {
				if (useRot) {
					transform.Rotate (rot*10);
				} else {
					transform.Rotate (0f, 0f, Time.deltaTime * 30);
				}
			} 
		}
	}

	/// <summary>
	/// Disables itself while off screen, unless ignoreRenderer is set; the visibility callbacks
	/// still re-enable it.
	/// </summary>
	void OnBecameInvisible() {
		if (!ignoreRenderer) {
			this.enabled = false;
		}
	}
	void OnBecameVisible() {
		this.enabled = true;
	}

}
}
