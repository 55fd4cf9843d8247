/*
 * Pushes a dropped bomb along its local down axis every physics step and handles its first
 * collision only. On impact it spawns an explosion and sends ApplyDamage up the hit collider's
 * hierarchy. If the hit object carries objectDestructibleTag, it destroys that object with smoke
 * and a large explosion, and the bomb goes 0.2 s later.
 */
using UnityEngine;

namespace ZallaNor
{
public class BBBombTraiectory : MonoBehaviour
	{
	public GameObject explosion; 
	public GameObject bigExplosion; 
	public GameObject smoke; 
	private bool explosed;

		void Start ()
		{
		}
		
		void FixedUpdate()
		{
			GetComponent<Rigidbody>().AddForce (transform.TransformDirection (Vector3.down) * forceForward);
		}
		void OnCollisionEnter (Collision collision)
		{
			// explosed stops further contacts during the 0.2 s before removal from repeating
			// damage and effects.
			if(explosed)
				return;
			explosed=true;
			GameObject clone = Instantiate (explosion, transform.position,Quaternion.identity);
			Destroy(clone,4f);
			collision.collider.SendMessageUpwards("ApplyDamage",damage,SendMessageOptions.DontRequireReceiver);

			if(collision.gameObject.tag==objectDestructibleTag)
			{
			GameObject cloneSmoke = Instantiate (smoke, collision.gameObject.transform.position, Quaternion.identity);
			GameObject cloneBig = Instantiate (bigExplosion, collision.gameObject.transform.position, Quaternion.identity);
			Destroy (cloneSmoke,5f);
			Destroy (cloneBig,5f);
			Destroy(collision.gameObject);
			}
			Destroy (gameObject,.2f);
		}
	
		public float forceForward = 100f;
		public float damage = 5f;
		public string objectDestructibleTag = "destructible";
	}
}
