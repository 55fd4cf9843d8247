/*
 * Moves a missile each physics step and resolves its impact. In single player, a hit spawns an
 * explosion, sends ApplyDamage upward from the struck collider and replaces objects tagged
 * objectDestructibleTag with smoke and a big explosion. In multiplayer it instead sends
 * ApplyDamageMultiplayer with the damage, the owner name and the struck root's name. Every missile
 * destroys itself after autodestroySec if nothing else destroys it first.
 */
using UnityEngine;

namespace ZallaNor{
	/// <summary>
	/// This script is for missile flight and impact
	/// 
	/// </summary>
	public class MissileTrajectory : MonoBehaviour {

		public GameObject explosion;
		public GameObject smoke;
		public GameObject bigExplosion;
		[HideInInspector]
		public string ownerName;
		// Handed on by the launcher from its helicopter.
		[HideInInspector]
		public bool isMultiplayer;

		public bool isMissileAntiSoldier;
		[HideInInspector]
		public bool is2DGame;
		[HideInInspector]
		public bool isHeatSeeking;
		[HideInInspector]
		public bool isEnemyControlled;
		[HideInInspector]
		public Transform targetToHit;
		public float damage = 5f;

		public float speedFactor = 200;
		public float autodestroySec = 10;
		public string objectDestructibleTag ="destructible";

		/// <summary>
		/// Unit vector to the target, fixed once in Start; it stays zero for missiles that are not
		/// enemy controlled.
		/// </summary>
		Vector3 direction = Vector3.zero;

		public string targetTag ="Player";
		

		// Use this for initialization
		void Awake () {

		}
		/// <summary>
		/// An enemy-controlled missile aims once at the first object tagged targetTag and does not
		/// track it afterwards; such an object must exist at launch.
		/// </summary>
		void Start () {

			Destroy (gameObject, autodestroySec);
			if(isEnemyControlled)
			{
				float mag; 
				Vector3 relativeTarget = GameObject.FindGameObjectWithTag(targetTag).transform.position - transform.position;
				mag = relativeTarget.magnitude;
				// Dividing by the length normalises the vector: a target 30 units ahead along z
				// gives (0, 0, 1).
				direction =  relativeTarget/mag;
			}
		}
		
	
		void FixedUpdate () {

			// Heat-seeking missiles get no force here; player missiles are pushed along their own
			// forward axis, and enemy ones along the fixed direction.
			if(!isHeatSeeking)
			{
				if (isEnemyControlled)
				{
					if(direction !=Vector3.zero)
					{
                        GetComponent<Rigidbody>().AddForce(direction * speedFactor);
						return;
					}
				}
				else
				{

					GetComponent<Rigidbody>().AddForce(transform.TransformDirection(Vector3.forward) * speedFactor);
				
					return;
				}


			}
		}

		void OnCollisionEnter(Collision collision) {
			ContactPoint contact = collision.contacts[0];
			
			if(isMultiplayer) {
				GameObject expl = Instantiate(explosion, contact.point, Quaternion.identity);
				Destroy (expl, 3);
				// Receivers get strings: the damage as text, then the owner name, then the name of
				// the struck object's root.
				string [] dataString = new string[3];
				dataString[0] = damage.ToString() ;
				dataString[1] = ownerName;
				dataString[2] = collision.collider.transform.root.gameObject.name;
				collision.collider.SendMessageUpwards("ApplyDamageMultiplayer", dataString, SendMessageOptions.DontRequireReceiver);
			}
			else{
				if(!isMissileAntiSoldier){
					if(explosion)
					{
						GameObject go = Instantiate(explosion, contact.point, Quaternion.identity) ;
						// An explosion with ExplosionOnAir is flagged and left alive; any other
						// explosion is removed after 2 seconds.
						ExplosionOnAir currentEA = go.GetComponent<ExplosionOnAir>();
						if(currentEA)
						{
							currentEA.isToSoldierExplosion = true;
						}
						else{
							Destroy(go,2);
						}
					}
					
					// Returning here skips the missile's Destroy at the end, leaving its removal
					// to the timer set in Start.
					if(!collision.collider){
						return;
                    }
						
							collision.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
					
							if(collision.collider.tag == objectDestructibleTag){
								if(is2DGame){

								Instantiate(smoke, collision.gameObject.transform.position, Quaternion.identity);
								Instantiate(bigExplosion, collision.gameObject.transform.position, Quaternion.identity);
								// In the 2D game the objective controller is detached before its
								// parent is destroyed, so it survives to run executeGoUp.
								BB2DGame.BBOnObjectiveController onObjCont = collision.collider.gameObject.GetComponentInChildren<BB2DGame.BBOnObjectiveController>();
								onObjCont.transform.SetParent(null);
								onObjCont.executeGoUp();
								Destroy(collision.gameObject);
								}
								else{
									GameObject smoke_to_destroy = Instantiate(smoke, collision.gameObject.transform.position, Quaternion.identity);
									GameObject bigExplosion_to_destroy = Instantiate(bigExplosion, collision.gameObject.transform.position, Quaternion.identity);
									
									Destroy(smoke_to_destroy, 10);
									Destroy(bigExplosion_to_destroy, 10);
                                    Destroy(collision.gameObject);
								}
							}			
				}
				else{				    
                        GameObject go = Instantiate(explosion, contact.point, Quaternion.identity);
                        ExplosionOnAir currentEA = go.GetComponent<ExplosionOnAir>();
                        // Anti-soldier missiles always spawn an explosion and require it to carry
                        // ExplosionOnAir.
                        currentEA.isToSoldierExplosion = true;
                	
				}
			}
			Destroy(gameObject);
		}
	}
}
