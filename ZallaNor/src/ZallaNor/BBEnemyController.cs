/*
 * Runs an enemy tank or boat that drives on a NavMeshAgent, turns and tilts its cannon toward a
 * target and fires missiles at it on a timer. Start staggers each enemy with a random delay, picks
 * the closest object tagged enemyTargetTag, and schedules missileLauncher and checkForEnemyTarget.
 * A few seconds later it applies the attack mode, which may retarget to player base objects.
 * Update then follows the target, and when none remains it either chases the player or returns to
 * its start, as afterAttakMode says. ApplyDamage counts down health and, on destruction, notifies
 * the game controller, the player and EnemiesControllerOnScene.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

namespace ZallaNor
{
	public class BBEnemyController : MonoBehaviour
	{
		public enum AfterAttakMode
		{
			AttakPlayer,
			GoBackToBase,
		}
		public AfterAttakMode afterAttakMode;

		public enum AttakMode
		{
			MovingAttakPlayer,
			Stand,
			MovingAttakPlayerBaseStuff,
		}
		public AttakMode attakMode;

        /// <summary>
        /// Recorded in Awake and used as the destination whenever the tank goes back to base.
        /// </summary>
        Vector3 startinPosition = Vector3.zero;
        NavMeshAgent navMesh;
		Vector3 destination;
		public GameObject missilePrefab;
		public Transform missileLaunchingPoint;
		public GameObject currentTarget;

		public GameObject explosionOnDestroy;

		[TagSelector]
		public string enemyTargetTag = "Player";
		[TagSelector]
		public string playerBaseStuffTargetTag = "PlayerBaseTarget";

		public float shootRateSecondsMin = 6f;
		public float shootRateSecondsMax = 12f;
		public float distanceToShoot = 300f;

		public float tankSpeed = 2f;
		public float cannnonAngle = 45;
		public Transform t_cannon;
		
		[Header("If 0 Not Destroy")]
		public float autodestroyDestroyedTank = 10f;

		public AudioClip shootSound;
		public AudioClip onDieExplosionSound;
        public GameObject destroyedTank;
        public GameObject smokeEffectParticle;

        /// <summary>
        /// Set once health runs out; it stops Update and further damage during the short delay
        /// before the object is removed.
        /// </summary>
        bool destroing;

        /// <summary>
        /// While set, Update sends the agent back to the start position whenever it has no path.
        /// </summary>
        bool goinBackBase;
        public float damageToApplyOnHit = 20f;

		private float myHealt = 100f;
		EnemiesControllerOnScene enemiesControllerOnScene;
		public bool isABoatEnemy;
		Vector3 targetDir;
		Vector3 forward;
		float targetAngle;

		void Awake ()
		{
            startinPosition = this.transform.position;
            enemiesControllerOnScene = FindObjectOfType<EnemiesControllerOnScene>();
            navMesh = GetComponent<NavMeshAgent> ();
		}
		IEnumerator Start ()
		{
            // The random 0.1 to 1.5 s wait keeps enemies placed together from choosing targets and
            // scheduling shots in the same frame.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1.5f));
            currentTarget = GetClosestObject (enemyTargetTag);
			// The first missile check comes 10 s in; the interval is drawn once between
			// shootRateSecondsMin and shootRateSecondsMax, for example 8.3 s, and then stays
			// fixed.
			InvokeRepeating ("missileLauncher", 10f, UnityEngine.Random.Range (shootRateSecondsMin, shootRateSecondsMax));
			InvokeRepeating ("checkForEnemyTarget", 2f, 2f);

			t_cannon.localEulerAngles = new Vector3(cannnonAngle,0,0);
            
            // Mode set-up waits a further 3 s, so the agent speed below is applied about 3.1 to
            // 4.5 s after the object starts.
            yield return new WaitForSeconds(3f);

            // With the tank respawn system on, an enemy with no matching entry skips the mode
            // set-up and keeps its first target.
            if (enemiesControllerOnScene)
            { 
               if(enemiesControllerOnScene.isRespawnSystemTankEnambled)
                {
                    foreach (var x in enemiesControllerOnScene.respawnSystemTank)
                    {
                        // Only the respawn entry whose CurrentTankOnScene is this object is
                        // updated, and the entry's attack mode, not this component's, chooses the
                        // target.
                        if (x.CurrentTankOnScene == this.gameObject)
                        {
                            x.CurrentActiveTankOnScene = this.gameObject;

                            switch (x.attakMode)
                            {
                                case AttakMode.MovingAttakPlayer:
                                    break;
                                case AttakMode.Stand:
                                    break;
                                case AttakMode.MovingAttakPlayerBaseStuff:
                                    enemyTargetTag = playerBaseStuffTargetTag;
                                    currentTarget = GetClosestObject(enemyTargetTag);
                                    if (currentTarget)
                                        navMesh.SetDestination(currentTarget.transform.position);
                                    // A 40-unit stopping distance halts the tank short of the base
                                    // object; Update turns it toward the target once within that
                                    // distance.
                                    navMesh.stoppingDistance = 40;
                                    break;
                            } 

                        }
                    }
                }
                else
                {
                    switch (attakMode)
                    {
                        case AttakMode.MovingAttakPlayer:
                            break;
                        case AttakMode.Stand:
                            break;
                        case AttakMode.MovingAttakPlayerBaseStuff:
                            enemyTargetTag = playerBaseStuffTargetTag;
                            currentTarget = GetClosestObject(enemyTargetTag);
                            if (currentTarget)
                                navMesh.SetDestination(currentTarget.transform.position);
                            navMesh.stoppingDistance = 40;

                            break;
                    } 
                }
            }
            else
            {
                switch (attakMode)
                {
                    case AttakMode.MovingAttakPlayer:
                        break;
                    case AttakMode.Stand:
                        break;
                    case AttakMode.MovingAttakPlayerBaseStuff:
                        enemyTargetTag = playerBaseStuffTargetTag;
                        currentTarget = GetClosestObject(enemyTargetTag);
                        if(currentTarget)
                        navMesh.SetDestination(currentTarget.transform.position);

                        navMesh.stoppingDistance = 40;

                        break;
                }
            } 

            navMesh.speed = tankSpeed;
		}

	
		void missileLauncher()
		{
			if(currentTarget)
			{
				float distBetwen=Vector3.Distance (currentTarget.transform.position, transform.position);
				// A target beyond distanceToShoot skips this round and waits for the next repeat.
				if(distBetwen<distanceToShoot)
				{
					Debug.Log("distance ###SHOOT###: "+distBetwen);

					// One rotation step is taken before spawning, and the missile copies the
					// tank's resulting rotation.
					RotateTowards (currentTarget.transform);
					//... MissileLaunch
					GameObject missile = Instantiate (missilePrefab, missileLaunchingPoint.position, transform.rotation);
					switch (attakMode)
					{
						case AttakMode.MovingAttakPlayerBaseStuff:
						missile.GetComponent<MissileTrajectory>().targetTag = playerBaseStuffTargetTag;
						break;
					}
					// The prefab must carry MissileTrajectory; the missile gets the tracked target
					// and this enemy's damage value.
					missile.GetComponent<MissileTrajectory>().isEnemyControlled = true;
					missile.GetComponent<MissileTrajectory>().targetToHit = currentTarget.transform;
					missile.GetComponent<MissileTrajectory>().damage = damageToApplyOnHit;
					GetComponent<AudioSource> ().PlayOneShot (shootSound);
				}
			}
		}
		void checkForEnemyTarget()
		{	
			// FindGameObjectWithTag returns one tagged object, not necessarily the closest, and
			// only MovingAttakPlayer acts on it.
			GameObject checkCurrentTarget = GameObject.FindGameObjectWithTag (enemyTargetTag);
			switch (attakMode)
			{
				case AttakMode.MovingAttakPlayer:
				
				if (checkCurrentTarget != null && navMesh.isOnNavMesh) 
				{
					currentTarget = checkCurrentTarget;
					navMesh.destination = currentTarget.transform.position;
					// With the path cleared, the no-path check in Update sets the destination
					// again on a following frame.
					navMesh.ResetPath ();
				} 
				break;
			}
		}
		void Update ()
		{
			
			if(destroing)
			return;
		if(goinBackBase)
		if(!navMesh.hasPath)
		{
		navMesh.SetDestination(startinPosition);
		}
		
		switch (attakMode)
		{
			case AttakMode.MovingAttakPlayer:
			case AttakMode.MovingAttakPlayerBaseStuff:

			if (navMesh.isOnNavMesh && navMesh.remainingDistance <= navMesh.stoppingDistance && currentTarget != null) 
			{
				RotateTowards (currentTarget.transform);
			}
			// Unity's object truth test treats a destroyed target as missing, as well as a null
			// one.
			if( currentTarget == false )
			{
				
				currentTarget = GameObject.FindGameObjectWithTag (enemyTargetTag);
				if( currentTarget )
				{
					navMesh.SetDestination (currentTarget.transform.position);
				}
				else if (attakMode == AttakMode.MovingAttakPlayerBaseStuff)
				{
					switch (afterAttakMode)
					{
						case AfterAttakMode.AttakPlayer:
						currentTarget = GameObject.FindGameObjectWithTag ("Player");
						enemyTargetTag = "Player";
						if (currentTarget)
							{
							navMesh.SetDestination (currentTarget.transform.position);
							}
						attakMode = AttakMode.MovingAttakPlayer;
						break;
						default:
						currentTarget = null;
						navMesh.SetDestination(startinPosition);
						goinBackBase=true;
						CancelInvoke("missileLauncher");
						break;
					}				
				}
				return;
			}
			if(currentTarget)
			{
				targetDir = ( currentTarget.transform.position - transform.position).normalized;
				forward = transform.forward;
				// Vector3.Angle is unsigned and counts sideways offset too: a target 30° above
				// straight ahead gives 30, a level target 90° to one side gives 90; the cannon is
				// tilted by the negated angle on its local X axis.
				targetAngle = Vector3.Angle (targetDir, forward);
				cannnonAngle = targetAngle;
				t_cannon.localEulerAngles = new Vector3 (-cannnonAngle, 0, 0);
				if(navMesh.isOnNavMesh)
				if(!navMesh.hasPath)
				{
					navMesh.destination=currentTarget.transform.position;
				}
			}
			break;

			// Stand never moves the agent; it turns the hull every frame and tilts the cannon as
			// the moving modes do.
			case AttakMode.Stand:
			if (currentTarget != null) 
			{
				RotateTowards (currentTarget.transform);
				targetDir = ( currentTarget.transform.position - transform.position).normalized;
				forward = transform.forward;
				targetAngle = Vector3.Angle (targetDir, forward);
				cannnonAngle = targetAngle;
				t_cannon.localEulerAngles = new Vector3 (-cannnonAngle, 0, 0);
			}
			break;
		}
		

		}

		GameObject GetClosestObject(string _tag)
		{
			// Returns null when nothing has the tag; since the test is <=, a tie goes to the later
			// object in the array.
			GameObject[] gos = GameObject.FindGameObjectsWithTag (_tag);
			GameObject closest = null;
			foreach (GameObject go in gos)
			{
				if(null==closest)closest=go;              
				if (Vector3.Distance(this.transform.position, go.transform.position) <=
					Vector3.Distance(this.transform.position, closest.transform.position)) closest = go;
			}
			return closest;
		}

		void ApplyDamage(float damage)
		{
			if(destroing)
			return;			

			myHealt -= damage;
			// Health starts at 100 and the enemy dies below 1: with hits of 5, the twentieth hit
			// leaves 0 and destroys it.
			if (myHealt < 1) 
			{
			destroing=true;
			GameObject expl = Instantiate (explosionOnDestroy, transform.position, Quaternion.identity);
			Destroy (expl, 5f);

                // The GameController-tagged object and the Player-tagged object each receive
                // gotEnemyDie with this object's name, when they exist.
                GameObject goInfo = GameObject.FindGameObjectWithTag("GameController");
                if (goInfo)
                {
                    goInfo.SendMessage("gotEnemyDie", gameObject.name, SendMessageOptions.DontRequireReceiver);
                }

                GameObject playerInfoAboutEnemyDie = GameObject.FindGameObjectWithTag("Player");
                if (playerInfoAboutEnemyDie)
                {
                    playerInfoAboutEnemyDie.SendMessage("gotEnemyDie", gameObject.name, SendMessageOptions.DontRequireReceiver);
                }

                GetComponent<AudioSource> ().PlayOneShot (onDieExplosionSound);
			GameObject smokeEffect = Instantiate(smokeEffectParticle,transform.position,smokeEffectParticle.transform.rotation);

			if (destroyedTank != null)
			{	
			destroyedTank.SetActive(true);
			// Unparenting keeps the wreck alive when this object is destroyed; with
			// autodestroyDestroyedTank at 0 the wreck and smoke stay in the scene.
			destroyedTank.transform.SetParent(null);
			if(autodestroyDestroyedTank!=0)
			{
			Destroy(destroyedTank, autodestroyDestroyedTank);
			Destroy(smokeEffect, autodestroyDestroyedTank);
			}
			}
			
			// Only the matching respawn system is told: boats when isRespawnSystemBoatEnambled is
			// set, tanks when isRespawnSystemTankEnambled is set.
			if(enemiesControllerOnScene)
			{
				if(isABoatEnemy)
				{
					if(enemiesControllerOnScene.isRespawnSystemBoatEnambled)
					{
						enemiesControllerOnScene.gotBoatDestroied(gameObject);
					}
				}
				else
				{
					if(enemiesControllerOnScene.isRespawnSystemTankEnambled)
					{
						enemiesControllerOnScene.gotTankDestroied(gameObject);
					}
				}
			}
			Destroy (gameObject,.2f);
			}
		}

		void RotateTowards(Transform target)
		{
		Vector3 direction = (target.position - transform.position).normalized;
		Quaternion lookRotation = Quaternion.LookRotation(direction);
		// The Slerp step is deltaTime times 50, capped at 1, so at 50 fps it snaps fully to the
		// target direction and at 100 fps it covers half the remaining turn.
		transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 50f);
		// Zeroing the X angle keeps the hull level even when the target is above or below it.
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y, transform.eulerAngles.z);
		}
			
	}
}
