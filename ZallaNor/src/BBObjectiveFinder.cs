using UnityEngine;

/// <summary>
/// Steers a heat-seeking missile to its target. Without a target it takes the nearest object
/// tagged targetTag; with none it keeps flying straight on. The hit stays with MissileTrajectory.
/// </summary>
public class BBObjectiveFinder : MonoBehaviour {

	public string targetTag = "enemy";
	public Transform target;

	public float rotationSpeed = 20f;
	public float moveSpeed = 60f;

	void FixedUpdate () {

		if (!target && targetTag != string.Empty) {
			GameObject closest = GetClosestObject (targetTag);
			if (closest) {
				target = closest.transform;
			}
		}

		if (target) {
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.position - transform.position), rotationSpeed * Time.deltaTime);
		}
		transform.position += transform.forward * moveSpeed * Time.deltaTime;
	}

	GameObject GetClosestObject (string _tag) {

		GameObject closestObject = null;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag (_tag)) {
			if (!closestObject || Vector3.Distance (transform.position, go.transform.position) <= Vector3.Distance (transform.position, closestObject.transform.position)) {
				closestObject = go;
			}
		}
		return closestObject;
	}
}
