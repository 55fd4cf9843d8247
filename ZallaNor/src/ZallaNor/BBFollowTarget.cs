/*
 * An enemy helicopter script. Start waits for a Player-tagged object, then locks onto the first
 * object carrying TargetTag and schedules missile fire. After three more seconds, it marks itself
 * active in any respawn entry that lists it. Update climbs first, then either flies straight at
 * the target, closes in to maxDistance while holding altitude, or only turns to face it.
 * ApplyDamage, reached through SendMessage, lowers health; the first time health drops below 1 it
 * stops firing, spawns an explosion, notifies the game controller, the player and the respawn
 * system, and removes the object.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


using System.Collections.Generic;

namespace ZallaNor
{
	/// <summary>
	/// Enemy helicopter: climbs to 25 units, then follows and faces its target, keeping the rotors
	/// spinning.
	/// </summary>
	public class BBFollowTarget : MonoBehaviour
	{
		/// <summary>
		/// Assigned only once, in Start. If the target is later destroyed, Unity's null check makes
		/// it false, and movement and firing stop because nothing looks it up again.
		/// </summary>
		Transform currentTarget;
		public float rotationSpeed = 10f;
		public float moveSpeed = 20f;
		/// <summary>
		/// Outside this distance the heli moves toward the target; inside it, the heli only turns
		/// to face it, unless wantHitTheTarget is set.
		/// </summary>
		public float maxDistance = 60f;
		public float distanceToShoot = 150f;
		[TagSelector]
		public string TargetTag;
		/// <summary>
		/// When true, the heli flies straight at the target every frame, ignoring maxDistance and
		/// the altitude hold.
		/// </summary>
		public bool wantHitTheTarget;
		//Rotors
		public GameObject main_Rotor_GameObject;
		public GameObject tail_Rotor_GameObject;
		public bool isEnemyHeli;
		private float rotor_Rotation;
		private float tail_Rotor_Rotation;
		public GameObject missilePrefab;
		public Transform missileLaunchingPoint;
        public GameObject explosionOnDestroy;
        private bool isDestroyed;
        private bool isTakingOff = true;
        public float heliHealt = 40f;

        EnemiesControllerOnScene enemiesControllerOnScene;
		/// <summary>
		/// For a heli placed as a child of another object; it is unparented when takeoff ends so it
		/// moves on its own.
		/// </summary>
		public bool isEmbeddedInOtherObject;
		void Awake ()
		{	
			enemiesControllerOnScene = FindObjectOfType<EnemiesControllerOnScene>();
		}
		IEnumerator Start ()
		{
            // Waits for the player to exist; the TargetTag lookup below throws if nothing has that
            // tag.
            yield return new WaitUntil(() => GameObject.FindGameObjectWithTag("Player") != null);
            currentTarget = GameObject.FindGameObjectWithTag (TargetTag).transform;
			InvokeRepeating ("missileLauncher", 10f, 20f);       


			//... STAYSVED (HELIS) ENEMY LOGIC
			yield return new WaitForSeconds (3f);
			if (enemiesControllerOnScene) 
			{
				if(enemiesControllerOnScene.isRespawnSystemHeliEnambled)
				{
				foreach (var x in enemiesControllerOnScene.respawnSystemHeli) 
				{
					// Only the respawn entry whose CurrentHeliOnScene is this object is marked
					// active.
					if (x.CurrentHeliOnScene == this.gameObject) 
					{
						x.CurrentActiveHeliOnScene = this.gameObject;
					}
				}
				}
			}
            



        }
		void executeTakeOff()
		{
		}
		void Update ()
		{
		// Climbs at 2 units per second, so from the ground takeoff lasts about 12.5 seconds.
		if (isTakingOff) 
		{
		transform.position += transform.up * 2f * Time.deltaTime;
		// Takeoff ends above y 25; until then the rotors spin but the target is ignored.
		if (transform.position.y > 25f) 
		{
		isTakingOff = false;
			if(isEmbeddedInOtherObject)
			transform.SetParent(null);
		}
		if (isEnemyHeli) 
		{
		//... main rotor
		main_Rotor_GameObject.transform.rotation = transform.rotation * Quaternion.Euler (-90f, 0f + rotor_Rotation, 0f);
		// The rotor angles grow without limit; at 500 degrees per second the main rotor turns
		// about 1.4 times a second.
		rotor_Rotation += 500f * Time.deltaTime;
		//... tail rotor
		tail_Rotor_GameObject.transform.rotation = transform.rotation * Quaternion.Euler (tail_Rotor_Rotation, 0f, 0f);
		tail_Rotor_Rotation += 250f * Time.deltaTime;
		}
		}else
		{
		if (currentTarget != false) 
		{
		if (wantHitTheTarget) 
		{
		// The Slerp factor is rotationSpeed times deltaTime; at 10 and 60 frames per second, about
		// 0.17 of the remaining turn happens each frame.
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (currentTarget.position - transform.position), rotationSpeed * Time.deltaTime);
		transform.position += transform.forward * moveSpeed * Time.deltaTime;
		}else
		if (Vector3.Distance(currentTarget.position, transform.position) > maxDistance) 
		{
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (currentTarget.position - transform.position), rotationSpeed * Time.deltaTime);
		transform.position += transform.forward * moveSpeed * Time.deltaTime;
            //Stay at y 25 or fp.y.
            if (currentTarget.position.y < 10f)
                {transform.position = new Vector3( transform.position.x, 25f, transform.position.z);}
            else
            {transform.position = new Vector3(transform.position.x, currentTarget.position.y, transform.position.z);}
        }else
		{
		// Within maxDistance the heli holds its position and only turns toward the target.
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (currentTarget.position - transform.position), rotationSpeed * Time.deltaTime);
		}
		if (isEnemyHeli) 
		{
		//... main rotor
		main_Rotor_GameObject.transform.rotation = transform.rotation * Quaternion.Euler (-90f, 0f + rotor_Rotation, 0f);
		rotor_Rotation += 500f * Time.deltaTime;
		//... tail
		tail_Rotor_GameObject.transform.rotation = transform.rotation * Quaternion.Euler (tail_Rotor_Rotation, 0f, 0f);
		tail_Rotor_Rotation += 250f * Time.deltaTime;
		}
		}
		}
		}	
		/// <summary>
		/// Every 20 seconds after a 10 second delay; fires only when the target is closer than
		/// distanceToShoot.
		/// </summary>
		void missileLauncher()
		{
			if (!currentTarget)
				return;
			float distBetwen = Vector3.Distance (currentTarget.position, transform.position);
			if (distBetwen < distanceToShoot) 
			{
				// Nothing is set on the spawned missile here, so it keeps whatever settings the
				// prefab carries.
				Instantiate (missilePrefab, missileLaunchingPoint.position, transform.rotation);
			}
		}
		void ApplyDamage(float damage)
		{
            if (isDestroyed)
                return;

            Debug.Log("BBDestructibleTargetController --> ###ApplyDamage### : " + damage);

            // Health starts at 40, so a bomb's default damage of 5 leaves 5 after seven hits and
            // destroys the heli on the eighth.
            heliHealt -= damage;
            if (heliHealt < 1)
            {
                // Set first, so hits arriving during the removal delay are ignored.
                isDestroyed = true;
                CancelInvoke("missileLauncher");
                Instantiate (explosionOnDestroy, transform.position, Quaternion.identity);

                GameObject goInfo = GameObject.FindGameObjectWithTag("GameController");
                if (goInfo)
                {
                    GameObject.FindGameObjectWithTag("GameController").SendMessage("gotEnemyDie", gameObject.name, SendMessageOptions.DontRequireReceiver);
                }

                GameObject playerInfoAboutEnemyDie = GameObject.FindGameObjectWithTag("Player");
                if (playerInfoAboutEnemyDie)
                {
                    playerInfoAboutEnemyDie.SendMessage("gotEnemyDie", gameObject.name, SendMessageOptions.DontRequireReceiver);
                }

                if (enemiesControllerOnScene)
                {
                    if (enemiesControllerOnScene.isRespawnSystemHeliEnambled)
                    {
                        enemiesControllerOnScene.gotHeliDestroied(gameObject);
                    }

                }
                // Two second delay before removal, leaving time for the explosion to show.
                Destroy(gameObject, 2);

			}
		}


	}

}
