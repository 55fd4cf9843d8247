/*
 * Pushes a projectile forward with its Rigidbody. launchClustersAfterSecons after Start, it blows
 * up its body and drops its external parts as loose physics objects. It then spawns clusterPrefab
 * copies every 0.2 seconds at random positions before exploding again and destroying itself.
 */
using UnityEngine;

namespace ZallaNor {
	public class ClusterBombController : MonoBehaviour {

		public GameObject bodyPart;
		public GameObject[] externalParts;
		public GameObject clusterPrefab;
		public GameObject explosionOnFreeClusters;
		bool launched;
		public float speedFactor = 50f;
		public float launchClustersAfterSecons = 3f;
		public int numberOfCluster = 10;
		public Transform[] instatiatePositions;

		void Start () {
			Invoke ("launchClusters", launchClustersAfterSecons);
		}

		void FixedUpdate () {
			if (!launched) {
				GetComponent<Rigidbody> ().AddForce (this.transform.TransformDirection (Vector3.forward) * speedFactor);
			}
		}

		void launchClusters() {
			Instantiate(explosionOnFreeClusters,bodyPart.transform.position,Quaternion.identity);

			Destroy (bodyPart);
			foreach (GameObject go in externalParts) {
				Destroy (go, 6f);
				go.transform.SetParent (null);
				go.AddComponent<CapsuleCollider> ();
				go.AddComponent<Rigidbody> ();
			}
			InvokeRepeating ("instantiateClusters", 0.2f, 0.2f);
		}

		void instantiateClusters() {
			// Decrementing first means numberOfCluster 10 yields 9 clusters; the tenth call ends
			// the run.
			numberOfCluster--;

			if (numberOfCluster > 0) {
				// The int overload of Random.Range excludes the upper bound, so any entry of
				// instatiatePositions can be picked.
				int index = Random.Range (0, instatiatePositions.Length);
				
				GameObject go = Instantiate (clusterPrefab, instatiatePositions [index].position, this.transform.rotation);
				go.GetComponent<ShellExplosion> ().isClusterBomb = true;
				go.GetComponent<Rigidbody> ().mass = 100;
			} else {
				// launched is set only here, so forward thrust continues through the whole cluster
				// phase.
				launched = true;
				CancelInvoke ("instantiateClusters");
				Instantiate(explosionOnFreeClusters,transform.position,Quaternion.identity);

				Destroy (gameObject);
			}
		}
	}

}
