/*
 * Applies area damage once when an explosion object starts, and destroys the object after
 * autodestroyInSeconds. customControlled hits colliders whose name contains customNameToFind,
 * sending the message upwards. isToSoldierExplosion sets radius and damage to 20 and hits anything
 * not tagged Player or enemy. Otherwise radius and damage come from BBCommonStaticData, and only
 * colliders tagged Player or enemy are hit, as explosionToPlayer selects. Damage falls off
 * linearly with distance. The file also holds a damped follow camera and a tag-selector attribute.
 */
using UnityEngine;
using System.Collections;
using galladex.utility;

namespace galladex.planeFramework.enemyPlane {
	public class ExplosionOnAir : MonoBehaviour {

		[HideInInspector]
		public bool explosionToPlayer;
		[HideInInspector]
		public bool customControlled;
		[HideInInspector]
		public string customNameToFind = "flak";
		public bool isToSoldierExplosion;
		public float radiusImpact = 100f;
		public float damage = 10f;
		public float autodestroyInSeconds = 20f;

		private void autodestroy() {
			Destroy (this.gameObject);
		}

		IEnumerator Start () {

			Invoke ("autodestroy", autodestroyInSeconds);
			
			if (customControlled) {
				Collider[] objs = Physics.OverlapSphere (transform.position, radiusImpact);
				foreach (Collider col in objs) {
					if (col.name.Contains (customNameToFind)) {
						Debug.Log ("*************************** : " + col.name + " : " + customNameToFind);
						float distance = (transform.position - col.transform.position).magnitude;
						// At 25 units inside a radius of 100 the factor is 0.75, so damage 10
						// sends 7.5. This mode has no minimum, so even tiny amounts are sent.
						float damageFactor = 1 - (distance / radiusImpact);

						col.gameObject.SendMessageUpwards ("ApplyDamage", damage * damageFactor, SendMessageOptions.DontRequireReceiver);
					}
				}


			} 
			else if (isToSoldierExplosion) {
				// Overwrites the fields, so inspector values for radius and damage have no effect
				// in this mode.
				radiusImpact = 20f;
				damage = 20f;
				Collider[] objs = Physics.OverlapSphere (transform.position, radiusImpact);
				foreach (Collider col in objs) {
					if (!col.tag.Equals ("Player") && !col.tag.Equals ("enemy")) {
						float distance = (transform.position - col.transform.position).magnitude;
						float damageFactor = 1 - (distance / radiusImpact);
						// With radius 20 and damage 20, a collider 18 units away gets 20 × 0.1 = 2
						// and is hit, while one at 19.5 gets 0.5 and is skipped.
						if (damage * damageFactor > 1) {
							col.gameObject.SendMessage ("ApplyDamage", damage * damageFactor, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			} else {
				radiusImpact = BBCommonStaticData.explosionOnAirRadiusImpact;
				damage = BBCommonStaticData.explosionOnAirDamageFactor;
				// explosionToPlayer picks which single tag is damaged, so one explosion never hits
				// both sides.
				string TAGTOManage = explosionToPlayer ? "Player" : "enemy";
				Debug.Log ("************* ExplosionOnAir ************** : " + TAGTOManage);
				Collider[] objs = Physics.OverlapSphere (transform.position, radiusImpact);
				foreach (Collider col in objs) {
					if (col.tag == TAGTOManage) {
						float distance = (transform.position - col.transform.position).magnitude;
						float damageFactor = 1 - (distance / radiusImpact);
						if (damage * damageFactor > 1) {
							col.gameObject.SendMessage ("ApplyDamage", damage * damageFactor, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}


			yield break;
		}
	}

	/// <summary>
	/// Each LateUpdate eases its yaw toward the target's yaw and its height toward the target's
	/// height plus height. It then places itself distance units behind the target along that eased
	/// yaw and looks at it. The damping values act as rates per second through Time.deltaTime.
	/// </summary>
	public class NewSmoothFollow : MonoBehaviour {

		public Transform target;
		public float distance = 10.0f;
		public float height = 5.0f;
		public float heightDamping = 2.0f;
		public float rotationDamping = 3.0f;

		void LateUpdate () {
			if (!target)
				return;

			// Calculate the current rotation angles
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;

			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;

			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle,
				wantedRotationAngle, rotationDamping * Time.deltaTime);

			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;
			transform.position -= currentRotation * Vector3.forward * distance;

			// Only the height is eased; x and z follow the target without lag.
			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
			// Always look at the target
			transform.LookAt (target);
		}
	}

	public class TagSelectorAttribute : PropertyAttribute
	{
		public bool UseDefaultTagFieldDrawer = false;
	}

}
