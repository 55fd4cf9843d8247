/*
 * A rocket that stays inert until Activate is set. Once active it unfreezes its Rigidbody, shows
 * its trail and gets a forward force of 400 every frame. After ten seconds of flight, Dead spawns
 * an explosion 1.4 units ahead and removes the rocket. On its first counted collision it either
 * explodes or destroys a destructible target, and it removes itself one second later.
 */
using UnityEngine;
namespace GallaDex.FPSSoldierOnHeli
{
	public class Rocket : MonoBehaviour {

		public bool Activate;
		public float Speed;
		
		float timeout = 0 ;
		float lifetimeout = 0;
		bool exploded;
		public Transform physicExplosion;
		public TrailRenderer trail;
		public float damage = 20.0f;
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {

			if(Activate == true)
			{
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				if(trail != null && !trail.enabled)
				{
					trail.enabled = true;
				}
				timeout += Time.deltaTime;
				lifetimeout += Time.deltaTime;

				if(timeout > 2)
				{
				timeout = 0;
				}

			GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.forward) * 400);
				
			if(lifetimeout > 10)
			{
					Dead ();
			}
			
			}
		
		}



		public void Dead ()
		{
		Instantiate(physicExplosion, transform.position + transform.TransformDirection(Vector3.forward) * 1.4f, transform.rotation);
			Destroy(this.gameObject);
		}

		void OnCollisionEnter(Collision collision)
		{
			// Colliders whose name contains FPSController are skipped before exploded is set, so a
			// later hit can still count.
			if(collision.collider.name.Contains("FPSController"))
				return;
			// Only the first other contact counts; the rocket lives one more second after it.
			if(exploded)
				return;
			exploded = true;

			if(collision.collider.tag == "destructible")
			{
				Destroy(collision.gameObject);
			}
			else {
				ContactPoint contact = collision.contacts[0];
			
				GameObject explosion = Instantiate(physicExplosion.gameObject, contact.point, Quaternion.identity);
				Destroy(explosion, 1);
				// Calls ApplyDamage on the hit collider's object or any parent, for example
				// SGSoldierController, and does not fail if nothing receives it.
				collision.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			}

			Destroy(this.gameObject, 1);

		}
	}
}
