/*
 * Drives a soldier carrying a wall. After 3 seconds idle, it plays run or idle to match whether
 * the root SGTroopGroupController's agent is stopped. createWall places wallPrefab once, hides the
 * carried wall, switches to idle and disables the component. ApplyDamage kills the soldier on any
 * positive hit against its health of 1. It drops the carried wall as a physics body if still held,
 * spawns a ragdoll and reports the death to the group.
 */
using UnityEngine;
using System.Collections;

namespace ZallaNor {
	public class SGWallBuilderController : MonoBehaviour {

		public Animation anim;

		private SGTroopGroupController sGTroopGroupController;
		public GameObject wallPrefab;
		public Transform toInstantiateWallPos;
		public string animIdleName = "carryngIdle";
		public string animRunName = "running_inPlace";
		public float animRunSpeed = 1f;

		bool forceStopWolk;
		public GameObject wallOnHands;

		public GameObject dieRagDoll;
		bool wallCreated = false;

		float myHealt = 1;

		public IEnumerator createWall() {
			// wallCreated makes repeat calls do nothing; disabling the component stops Update, so
			// the crossfade here is the last animation change it makes.
			if (!wallCreated) {
				wallCreated = true;
				Object.Instantiate (wallPrefab, toInstantiateWallPos.position, toInstantiateWallPos.rotation);
				forceStopWolk = true;
				anim.CrossFade (animIdleName);
				wallOnHands.SetActive (false);
				this.enabled = false;
			}
			yield break;
		}

		IEnumerator Start () {
				
			anim.Play (animIdleName);
			yield return new WaitForSeconds (3f);
			// Looked up only after the 3 second wait, so until then Update plays no run/idle
			// switching. ApplyDamage looks the group up itself.
			sGTroopGroupController = this.transform.root.gameObject.GetComponent<SGTroopGroupController> ();
		}

		void Update () {
			
			if (forceStopWolk) {
				if (!anim.IsPlaying (animIdleName)) {
					anim.CrossFade (animIdleName);
				}
			} else {

				if (sGTroopGroupController) {
					if (!sGTroopGroupController.agent.isStopped) {
						if (!anim.IsPlaying (animRunName)) {
							anim.CrossFade (animRunName);
						}
					} else if (!anim.IsPlaying (animIdleName)) {
						anim.CrossFade (animIdleName);
					}
				}
			}

		}

		void ApplyDamage(float damage) { 
			// Health starts at 1, so after the first positive hit this guard turns away every
			// later one.
			if (myHealt < 1)
				return;

			myHealt -= damage;

			if (myHealt < 1) {
				//DESTROY
				if (wallOnHands.activeSelf) {
					wallOnHands.transform.SetParent (null);
					wallOnHands.AddComponent<Rigidbody> ();
					wallOnHands.AddComponent<BoxCollider> ();
				}
				GameObject obj = Instantiate (dieRagDoll,transform.position,transform.rotation);
				Destroy (obj, 20f);
				this.transform.root.gameObject.GetComponent<SGTroopGroupController> ().GotTroopElementDie (this.gameObject);

				Destroy (this.gameObject);
			} 
		}
	}

}
