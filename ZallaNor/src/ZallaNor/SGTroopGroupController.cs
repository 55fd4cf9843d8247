/*
 * Drives one squad of units as a group on a NavMeshAgent. Start gathers the squad's child soldiers
 * or wall builders into troopChildComponentsList, sets up the agent, and, for rifle and builder
 * squads, registers with the scene's respawn controller after 3 seconds. FixedUpdate then moves
 * the group by type: rifle and builder squads chase the Player-tagged object until within
 * stopAtDistance, builders then start building walls, and base soldiers walk a loop of seven
 * points. A rifle squad's members fire through SoldierShooting every 5 seconds. Members report
 * their death through GotTroopElementDie, and the last death reports the squad and removes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace ZallaNor
{
    public class SGTroopGroupController : MonoBehaviour
    {
        [HideInInspector]
        public bool isCurrentSelected;

        [HideInInspector]
        public int CurrentSelectedID = -1;
        [HideInInspector]
        public float colorSelectionAlphaValue = 0.5f;

        [HideInInspector]
        public NavMeshAgent agent;

        private Vector3 destination;

        private Image ImageSelection;

        /// <summary>
        /// Squad members, filled in Start from the children that carry the type's controller and
        /// added to any entries set in the inspector. GotTroopElementDie removes reporting members.
        /// An entry becomes null when its object is destroyed without reporting, so every loop over
        /// the list checks for null.
        /// </summary>
        public List<GameObject> troopChildComponentsList = new List<GameObject>();
        public float onDetachedChildsStopAtDistance = 10;

        public TroopControllerType troopControllerType;
        public TroopControllerOwner troopControllerOwner;

        /// <summary>
        /// For rifle and builder squads this is filled from the Player tag when empty. For base
        /// soldiers it is the current patrol point. checkForShoot fires at it.
        /// </summary>
        public Transform currentTarget;

        /// <summary>
        /// World-unit distance from this group's transform within which checkForShoot fires.
        /// </summary>
        public float shootDistance = 200;
        /// <summary>
        /// The agent halts when closer than this to currentTarget and is sent after it when
        /// farther.
        /// </summary>
        public float stopAtDistance = 200;
        public GameObject targetPickerMultiplayer;
        public bool isMoving;
        /// <summary>
        /// Gates all movement in FixedUpdate. In Start only the SoldierAtBase branch sets it, so
        /// rifle and builder squads move only if it is true from the inspector or another script.
        /// Builders clear it once they start building.
        /// </summary>
        public bool canMove;

        /// <summary>
        /// Copied to agent.speed in Start, so later changes do not reach the agent.
        /// </summary>
        public float moveingSpeed = 2;

        /// <summary>
        /// When set, FixedUpdate moves the group onto one of its members.
        /// </summary>
        [HideInInspector]
        public bool followDetachedComponent;
        private Transform toFollow;

        public float soldierRifleBulletDamageToApply = 1;

        /// <summary>
        /// Seven patrol points taken from the children toGo_0 to toGo_6.
        /// </summary>
        private Transform[] soldierAtBaseToGoList;
        private int soldierAtBaseGoingIdx;
        /// <summary>
        /// Set when a patrol point is advanced and cleared 5 seconds later by
        /// freeSoldierAtBaseGotTargetChange, so a standing agent advances at most one point per 5
        /// seconds.
        /// </summary>
        private bool soldierAtBaseGotTargetChange;

		/// <summary>
		/// Found in Awake. It is null when the scene has no EnemiesControllerOnScene, and every use
		/// checks this.
		/// </summary>
		private EnemiesControllerOnScene enemiesControllerOnScene;


        /// <summary>
        /// Start and FixedUpdate act only on SoldierRifle, WallBuilder and SoldierAtBase. The other
        /// values get no setup or movement here.
        /// </summary>
        public enum TroopControllerType
        {
            None,
            Tank,
            SoldierRifle,
            Artillery,
            WallBuilder,
            SoldierAtBase
        }

        public enum TroopControllerOwner
        {
            Player,
            Enemy
        }

        void OnDrawGizmos()

        {
            // Draws a red chain through the living members in list order, skipping destroyed
            // entries. The first segment goes from the first living member to itself, so it has
            // zero length.
            if (troopChildComponentsList.Count >1)
            {
                Gizmos.color = Color.red;

                // Find returns null when every entry is destroyed. center then falls back to the
                // group's own position, and the loop draws nothing.
                GameObject first = troopChildComponentsList.Find(go => go != null);
                Vector3 center = first ? first.transform.position : transform.position;

                for (int i = 0; i < troopChildComponentsList.Count; i++)
                {
                    if (troopChildComponentsList[i] == null)
                        continue;
                    Gizmos.DrawLine(center, troopChildComponentsList[i].transform.position);
                    center = troopChildComponentsList[i].transform.position;
                }
            }
        }

        /// <summary>
        /// Runs 5 seconds after a patrol advance, which lets the next advance happen.
        /// </summary>
        private void freeSoldierAtBaseGotTargetChange()
        {
            soldierAtBaseGotTargetChange = false;
        }

        /// <summary>
        /// Compares the position, rounded to one decimal on each axis, before and after half a
        /// second. Small drift reads as standing still: x going from 3.21 to 3.24 rounds to 3.2
        /// both times. isMoving is written only when the wait ends.
        /// </summary>
        IEnumerator ie_checkForMoving()
        {

            Vector3 lastPos = new Vector3(  (float)System.Math.Round(transform.position.x,1),
                                         (float)System.Math.Round(transform.position.y,1),
                                         (float)System.Math.Round(transform.position.z,1)
                                        );
            yield return new WaitForSeconds(0.5f);
            Vector3 currPos = new Vector3(  (float)System.Math.Round(transform.position.x,1),
                                         (float)System.Math.Round(transform.position.y,1),
                                         (float)System.Math.Round(transform.position.z,1)
                                        );
            isMoving = (lastPos != currPos);
        }

        void checkForMoving()
        {

            // Each call starts its own check, and overlapping checks each write isMoving when
            // their wait ends.
            StartCoroutine(ie_checkForMoving());
        }

        /// <summary>
        /// Does nothing when no Player-tagged object exists. Otherwise it attacks the nearest one.
        /// </summary>
        void checkForPlayerTroops()
        {
            GameObject closestPlayer = FindClosestEnemy(transform.position, "Player");
            if (closestPlayer != null)
            {
                StartCoroutine(executeAttackToPlayer(closestPlayer));
            }
        }

        /// <summary>
        /// Sends the agent toward the chosen object. If the agent reports less than 200 units
        /// remaining, the group turns toward the first living member of that object's squad and
        /// fires at it. The chosen object must carry an SGTroopGroupController. Every yield here is
        /// a yield break, so the whole body runs within the frame it is started.
        /// </summary>
        IEnumerator executeAttackToPlayer(GameObject closestPlayer)
        {
            if (agent.enabled == true)
            {
                if (closestPlayer == null)
                {
                    yield break;
                }
                agent.SetDestination(closestPlayer.transform.position);

                agent.isStopped = false;

                float distToAttack = 200;

                Debug.Log("distToAttack : " + distToAttack+ " agent.remainingDistance : " + agent.remainingDistance);

                if (agent.remainingDistance < distToAttack)
                {
                    SGTroopGroupController sgTroopGrpController = closestPlayer.GetComponent<SGTroopGroupController>();

                    Transform troopToAttack = null;
                    foreach (GameObject go in sgTroopGrpController.troopChildComponentsList)
                    {
                        if (go != null)
                        {
                            troopToAttack = go.transform;
                            break;
                        }
                    }

                    if (troopToAttack == null)
                    {
                        yield break;
                    }


                    this.transform.LookAt(troopToAttack);
                    this.executeEnemyFire(troopToAttack);
                }

            }
        }



        /// <summary>
        /// Awake runs before Start, so the respawn controller reference is ready when Start's
        /// branches use it.
        /// </summary>
        void Awake()
        {
        	enemiesControllerOnScene = GameObject.FindObjectOfType<EnemiesControllerOnScene>();
        }
        
        /// <summary>
        /// Start is a coroutine so the rifle and builder branches can wait 3 seconds before
        /// registering. The SoldierAtBase branch finishes at once. Each branch needs a NavMeshAgent
        /// on this object. An angular speed of 5 degrees per second makes the agent turn slowly.
        /// </summary>
        IEnumerator Start()
        {
            switch (troopControllerType)
            {
                case TroopControllerType.SoldierRifle:
                    agent = GetComponent<NavMeshAgent>();
                    agent.speed = moveingSpeed;
                    agent.angularSpeed = 5;
					
                    // Collects every active SGSoldierController in this object and its children as
                    // a member.
                    SGSoldierController[] soldierList = this.transform.GetComponentsInChildren<SGSoldierController>();
                    foreach (SGSoldierController soldmb in soldierList)
                    {
                        troopChildComponentsList.Add(soldmb.gameObject);
                    }

                    // The first shot check comes 5 seconds after start and then every 5 seconds,
                    // for as long as the object lives.
                    InvokeRepeating("checkForShoot", 5, 5);
					// After the wait, marks this object as the active troop in every respawn entry
					// whose current troop is this object.
					yield return new WaitForSeconds(3);
				    if(enemiesControllerOnScene && enemiesControllerOnScene.isRespawnSystemTroopsSoldierRifleEnambled)
					{
						foreach(EnemiesControllerOnScene.RespawnSystemTroopsSoldierRifle troopItem in enemiesControllerOnScene.respawnSystemTroopsSoldierRifle)
						{
							if(troopItem.CurrentTroopsSoldierRifleOnScene == this.gameObject)
							{
								troopItem.CurrentActiveTroopsSoldierRifleOnScene = this.gameObject;
							}
						}
					}
				
					yield break;

                case TroopControllerType.WallBuilder:
                    agent = GetComponent<NavMeshAgent>();
                    agent.speed = moveingSpeed;
                    agent.angularSpeed = 5;

                    SGWallBuilderController[] soldierListWall = this.transform.GetComponentsInChildren<SGWallBuilderController>();
                    foreach (SGWallBuilderController soldmb in soldierListWall)
                    {
                        troopChildComponentsList.Add(soldmb.gameObject);
                    }
					
                    // Same wait and registration as the rifle branch, but against the builder
                    // respawn list and its own enable flag.
                    yield return new WaitForSeconds(3);

				    if(enemiesControllerOnScene && enemiesControllerOnScene.isRespawnSystemTroopsSoldierBuilderEnambled)
					{
						foreach(EnemiesControllerOnScene.RespawnSystemTroopsSoldierBuilder troopItem in enemiesControllerOnScene.respawnSystemTroopsSoldierBuilder)
						{
							if(troopItem.CurrentTroopsSoldierBuilderOnScene == this.gameObject)
							{
								troopItem.CurrentActiveTroopsSoldierBuilderOnScene = this.gameObject;
							}
						}
					}
					
					yield break;

                case TroopControllerType.SoldierAtBase:

                    //get bases point
                    soldierAtBaseToGoList = new Transform[7];
                    // Each point must be a direct child named toGo_0 to toGo_6. Transform.Find
                    // returns null for a missing one, and SetParent on it then throws. Unparenting
                    // keeps the points fixed in the world while the group walks.
                    for (int i = 0; i < 7; i++)
                    {
                        soldierAtBaseToGoList[i] = this.transform.Find("toGo_" + i.ToString());
                        soldierAtBaseToGoList[i].SetParent(null);
                    }


                    SGSoldierController[] soldierAtBase = this.transform.GetComponentsInChildren<SGSoldierController>();
                    foreach (SGSoldierController soldmb in soldierAtBase)
                    {
                        troopChildComponentsList.Add(soldmb.gameObject);
                    }

                    agent = GetComponent<NavMeshAgent>();
                    agent.speed = moveingSpeed;
                    agent.angularSpeed = 5;

                    // The index stays 0 here, so the first stop advances the target to point 1.
                    currentTarget = soldierAtBaseToGoList[0];
                    canMove = true;
                    break;

            }
        }

        /// <summary>
        /// Example with the default shootDistance of 200: a target 150 units away is fired at, and
        /// one 250 units away is not. A destroyed or unset target is skipped.
        /// </summary>
        void checkForShoot()
        {
            if (currentTarget)
            {
                float dist = Vector3.Distance(this.transform.position, currentTarget.position);
                if (dist < shootDistance)
                {
                    this.executeEnemyFire(currentTarget);
                }
            }
        }


        void FixedUpdate()
        {



            // Nothing moves unless canMove is set.
            if (canMove)
            {
                switch (troopControllerType)
                {
                    case TroopControllerType.SoldierRifle:

                        // Takes the object tagged Player when there is no target or the old one
                        // was destroyed, since Unity's null check covers destroyed objects. The
                        // agent keeps its previous state for that step.
                        if (!currentTarget)
                        {

                            if (!currentTarget)
                            {
                                GameObject go = GameObject.FindGameObjectWithTag("Player");
                                if (go)
                                {
                                    currentTarget = go.transform;
                                }
                            }

                        }
                        else
                        {

                            // The destination is refreshed every physics step, so a moving target
                            // is tracked until the group is inside stopAtDistance.
                            if (Vector3.Distance(this.transform.position, currentTarget.position) > this.stopAtDistance)
                            {
                                agent.isStopped = false;

                                destination = currentTarget.position;
                                agent.destination = destination;
                            }
                            else
                            {
                                agent.isStopped = true;
                            }
                        }

                        break;
                    case TroopControllerType.WallBuilder:


                        if (!currentTarget)
                        {

                            if (!currentTarget)
                            {
                                GameObject go = GameObject.FindGameObjectWithTag("Player");
                                if (go)
                                {
                                    currentTarget = go.transform;
                                }
                            }

                        }
                        else
                        {
                            float dist = Vector3.Distance(this.transform.position, currentTarget.position);
                            if (dist > this.stopAtDistance)
                            {
                                agent.isStopped = false;
                                destination = currentTarget.position;
                                agent.destination = destination;
                            }
                            else
                            {
                                // Once in range, building starts once: the agent stops, each
                                // living member starts createWall, and then the agent and movement
                                // are switched off. The coroutines run on this component, so they
                                // end if this group is disabled or destroyed.
                                agent.isStopped = true;
                                foreach (GameObject go in troopChildComponentsList)
                                {
                                    if (go != null)
                                    {
                                        StartCoroutine(go.GetComponent<SGWallBuilderController>().createWall());

                                    }

                                }
                                agent.enabled = false;
                                this.canMove = false;
                            }
                        }
                        break;


                    case TroopControllerType.SoldierAtBase:

                        // The current patrol point is sent again every step.
                        destination = currentTarget.position;
                        agent.destination = destination;

                        // A zero agent velocity is taken as arrival at the point. The flag keeps a
                        // standing agent from skipping several points in a row.
                        if (!soldierAtBaseGotTargetChange && agent.velocity == Vector3.zero)
                        {



                            soldierAtBaseGotTargetChange = true;
                            Invoke("freeSoldierAtBaseGotTargetChange", 5);

                            soldierAtBaseGoingIdx++;

                            // Wraps back to 0 when the index reaches Length, so the order is
                            // 1..6, 0, 1..6. Point 0 is visited only after a wrap.
                            if (soldierAtBaseGoingIdx == soldierAtBaseToGoList.Length)
                            {
                                soldierAtBaseGoingIdx = 0;
                                currentTarget = soldierAtBaseToGoList[soldierAtBaseGoingIdx];
                            }
                            else
                            {
                                currentTarget = soldierAtBaseToGoList[soldierAtBaseGoingIdx];
                            }

                        }
                        break;
                }

                // While no member is chosen, the loop does not break, so it picks the last living
                // entry. Later steps move the group onto it. Lerp clamps its factor to 1, so once
                // Time.time passes 0.01 seconds the group is placed exactly on the member.
                if (followDetachedComponent)
                {
                    if (toFollow == null)
                    {
                        foreach (GameObject go in troopChildComponentsList)
                        {
                            if (go != null)
                            {
                                toFollow = go.transform;
                            }
                        }
                    }
                    else
                    {
                        transform.position = Vector3.Lerp(transform.position, toFollow.position, 100 * Time.time);
                    }
                }
            }
        }

        void onSpeedChange(float val)
        {

        }

        /// <summary>
        /// Has each living member shoot at the target, with soldierRifleBulletDamageToApply as the
        /// shell damage. Any type other than SoldierRifle returns without firing.
        /// </summary>
        void executeEnemyFire(Transform _target)
        {

            switch (troopControllerType)
            {
                case SGTroopGroupController.TroopControllerType.SoldierRifle:

                    // Every living entry must have a SoldierShooting component. Entries that died
                    // without calling GotTroopElementDie are skipped.
                    foreach (GameObject goMb in troopChildComponentsList)
                    {
                        if (goMb != null)
                            goMb.GetComponent<SoldierShooting>().remoteFire(_target, this.soldierRifleBulletDamageToApply);
                    }
                    break;

            }
        }



        void freeCanEnemyFire()
        {

        }

        /// <summary>
        /// Waits 3 seconds before checking, so a squad whose last member died reports only once the
        /// list is still empty at that point. Only the death that empties the list starts it.
        /// </summary>
        IEnumerator ie_GotTroopElementDie(string elemNamen)
        {


            yield return new WaitForSeconds(3);

            // The list is checked again after the wait, and the squad ends only if it is still
            // empty.
            if (troopChildComponentsList.Count < 1)
            {
                // Rifle and builder squads send gotEnemyDie with this object's name to the
                // GameController and Player objects when they exist, then release their respawn
                // slot. Other types skip the reports.
                switch (troopControllerType)
                {

                    case SGTroopGroupController.TroopControllerType.SoldierRifle:
                        GameObject goGameController = GameObject.FindGameObjectWithTag("GameController");
                        if (goGameController)
                        {
                            GameObject.FindGameObjectWithTag("GameController").SendMessage("gotEnemyDie", this.gameObject.name, SendMessageOptions.DontRequireReceiver);
                        }
                        GameObject goPlayer = GameObject.FindGameObjectWithTag("Player");
                        if (goPlayer)
                        {
                            goPlayer.SendMessage("gotEnemyDie", this.gameObject.name, SendMessageOptions.DontRequireReceiver);
                        }

						if(enemiesControllerOnScene && enemiesControllerOnScene.isRespawnSystemTroopsSoldierRifleEnambled)
						{
							enemiesControllerOnScene.gotTroopSSoldierRifleDestroied(this.gameObject);
						}

                        break;
                    case SGTroopGroupController.TroopControllerType.WallBuilder:
                        GameObject goGameController2 = GameObject.FindGameObjectWithTag("GameController");
                        if (goGameController2)
                        {
                            GameObject.FindGameObjectWithTag("GameController").SendMessage("gotEnemyDie", this.gameObject.name, SendMessageOptions.DontRequireReceiver);
                        }
                        GameObject goPlayer2 = GameObject.FindGameObjectWithTag("Player");
                        if (goPlayer2)
                        {
                            goPlayer2.SendMessage("gotEnemyDie", this.gameObject.name, SendMessageOptions.DontRequireReceiver);
                        }

						if(enemiesControllerOnScene && enemiesControllerOnScene.isRespawnSystemTroopsSoldierBuilderEnambled)
						{
							enemiesControllerOnScene.gotTroopSSoldierBuilderDestroied(this.gameObject);
						}
						
                        break;

                }
                // Every type is destroyed one second after being found empty.
                Destroy(this.gameObject, 1);
            }
        }


        public void GotTroopElementDie(GameObject _goDie)
        {


            // Remove returns false for an object not in the list, so repeated or unknown reports
            // do nothing. Example: three members dying report 3 to 2, 2 to 1 and 1 to 0, and only
            // the last report starts the delayed check.
            if (this.troopChildComponentsList.Remove(_goDie) && troopChildComponentsList.Count < 1)
                StartCoroutine(ie_GotTroopElementDie(_goDie.name));
        }

        /// <summary>
        /// Compares squared distances, which rank the same as real distances without a square root.
        /// Objects at 3 and 4 units give 9 and 16, so the first wins. Returns null when nothing has
        /// the tag. On a tie it keeps the object found first.
        /// </summary>
        public static GameObject FindClosestEnemy(Vector3 myPos, string _tag)
        {
            var objs = GameObject.FindGameObjectsWithTag(_tag);

            // Init to return null
            GameObject closestObj = null;

            var distance = Mathf.Infinity;
            var position = myPos;
            foreach (var obj in objs)
            {
                var diff = (obj.transform.position - position);
                var curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    closestObj = obj;
                    distance = curDistance;
                }
            }
            return closestObj;
        }

    }
}
