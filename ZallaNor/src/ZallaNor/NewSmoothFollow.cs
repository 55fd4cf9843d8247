using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

namespace ZallaNor{
	/// <summary>
	/// This is a simple and basic camera follow - main camera and other cameras were made by another script
	/// For put this in action we have to assign target in public parameter.
	/// </summary>
	public class NewSmoothFollow : MonoBehaviour {
		public Transform target;
		//Distance
		public float distance = 10.0f;
		//Height
		public float height = 5.0f;
		public float heightDamping = 2.0f;
		public float rotationDamping = 3.0f;

		IEnumerator Start () 
		{		
			yield return new WaitForSeconds(2);
		} 



		/// <summary>
		/// Restart game after a delta time!
		/// </summary>
		/// <returns>The level.</returns>
		public IEnumerator restartLevel()
		{
			yield return new WaitForSeconds(10);
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
		
		void LateUpdate () {
			// With no target set, the camera stays where it is.
			if(!target) return;

			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
			
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			

			// Damping times deltaTime sets how far it moves each frame; at 60 fps with a damping
			// of 3 it covers about 5% of the remaining gap.
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime );
			
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime );
			
			Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

			transform.position = target.position;
			// The camera sits distance units behind the target along the smoothed heading; only
			// its height is smoothed on its own.
			transform.position -= currentRotation * Vector3.forward * distance;
			
			transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
			transform.LookAt (target);	
		}
	}
}
