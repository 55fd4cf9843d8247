/*
 * Keeps per-slot respawn settings for seven kinds of enemies and brings destroyed ones back. At
 * Start, for each enabled kind, every slot that names a scene object records that object's
 * position and copies the slot's tuning values into its controller component. Each public
 * got...Destroied method takes a destroyed GameObject. Every enabled slot whose current object is
 * that GameObject, and which wants respawns, starts a coroutine. The coroutine spends one unit of
 * respawnTimes, waits, and instantiates the slot's prefab at the recorded position. It then makes
 * the copy the slot's current object and applies the slot's settings, so the copy's own
 * destruction is matched the same way.
 */
using System.Collections;
using UnityEngine;
using ZallaNor;

public class EnemiesControllerOnScene : MonoBehaviour {

    /// <summary>
    /// One array per enemy kind; each element is a separate slot that follows a single enemy and
    /// keeps its own remaining respawn count.
    /// </summary>
    public RespawnSystemTank[] respawnSystemTank;
    public RespawnSystemBoat[] respawnSystemBoat;
    public RespawnSystemHelicopter[] respawnSystemHeli;
    public RespawnSystemTroopsSoldierRifle[] respawnSystemTroopsSoldierRifle;
    public RespawnSystemFlak[] respawnSystemFlak;
    public RespawnSystemTroopsSoldierBuilder[] respawnSystemTroopsSoldierBuilder;
    public RespawnSystemAIPlane[] respawnSystemAIPlane;


    /// <summary>
    /// Each flag gates both the start-time setup and the destruction handling of its kind. It is
    /// read at call time, so turning it off during play stops new respawns but not coroutines that
    /// have already started.
    /// </summary>
    public bool isRespawnSystemTankEnambled = true; 
    public bool isRespawnSystemBoatEnambled = true;
    public bool isRespawnSystemHeliEnambled = true;
    public bool isRespawnSystemTroopsSoldierRifleEnambled = true;
    public bool isRespawnSystemFlakEnambled = true;
    public bool isRespawnSystemTroopsSoldierBuilderEnambled = true;
    public bool isRespawnSystemAIPlaneEnambled = true;


    [System.Serializable]
    public class RespawnSystemTank
    {
        /// <summary>
        /// Instantiated on each respawn; it must carry a BBEnemyController, because the respawn
        /// writes to that component right after instantiating.
        /// </summary>
        public GameObject tankPrefab;
        /// <summary>
        /// The slot's current tank is also the object each destruction report is compared against,
        /// and each respawn overwrites it with the new copy.
        /// </summary>
        [Header("Core Field Drag Here The Tank On Scene, If Null Element Will Be Ignored")]
        public GameObject CurrentTankOnScene;
        public GameObject CurrentActiveTankOnScene;
        /// <summary>
        /// Overwritten at Start with the scene tank's position when one is set; otherwise the
        /// Inspector value is used. Only position is kept, and respawns use identity rotation.
        /// </summary>
        public Vector3 tankStartingPos;
        public BBEnemyController.AttakMode attakMode;
        public bool wantRespawnOnDestroy = true;
        /// <summary>
        /// Counts down once per matched destruction, before the check, so it counts lives including
        /// the first. With 3, the first two destructions respawn (3→2, 2→1) and the third does not
        /// (1→0); a value of 1 or less gives no respawn.
        /// </summary>
        public int respawnTimes = 3;
        /// <summary>
        /// Handed to WaitForSeconds, which counts scaled game time, so the delay stretches while
        /// Time.timeScale is lowered.
        /// </summary>
        public int respawnAfterSeconds = 10;
        public float tankSpeed = 2.5f;
        public float tankDistanceToStartShoot = 300;
        public float damageToApplyOnHit = 10;


    }


    [System.Serializable]
    public class RespawnSystemBoat
    {

        public GameObject boatPrefab;
        [Header("Core Field Drag Here The Boat On Scene, If Null Element Will Be Ignored")]
        public GameObject CurrentBoatOnScene;
        public GameObject CurrentActiveBoatOnScene;
        public Vector3 boatStartingPos;
        public BBEnemyController.AttakMode attakMode;
        public bool wantRespawnOnDestroy = true;
        public int respawnTimes = 3;
        public int respawnAfterSeconds = 10;
        /// <summary>
        /// Boats are driven by the same BBEnemyController as tanks, so this value goes into that
        /// component's tankSpeed field.
        /// </summary>
        public float boatSpeed = 2.5f;
        public float boatDistanceToStartShoot = 300;
        public float damageToApplyOnHit = 10;

    }


    [System.Serializable]
    public class RespawnSystemHelicopter
    {
        /// <summary>
        /// Must carry a BBFollowTarget, the component that receives heliSpeed and
        /// heliDistanceToStartShoot at start and on respawn.
        /// </summary>
        public GameObject helicopterPrefab;
        [Header("Core Field Drag Here The Heli On Scene, If Null Element Will Be Ignored")]
        public GameObject CurrentHeliOnScene;
        public GameObject CurrentActiveHeliOnScene;
        public Vector3 heliStartingPos;
        public bool wantRespawnOnDestroy = true;
        public int respawnTimes = 3;
        public int respawnAfterSeconds = 10;
        public float heliSpeed = 2.5f;
        public float heliDistanceToStartShoot = 300;

    }


    /// <summary>
    /// One rifle troop group slot. Its settings are applied at start and to respawned groups.
    /// </summary>
    [System.Serializable]
    public class RespawnSystemTroopsSoldierRifle
    {
        /// <summary>
        /// Must carry an SGTroopGroupController; rifle and builder groups are configured through
        /// that same component type.
        /// </summary>
        public GameObject TroopsSoldierRiflePrefab;
        [Header("Core Field Drag Here The Troops Soldier Rifle On Scene, If Null Element Will Be Ignored")]
        public GameObject CurrentTroopsSoldierRifleOnScene;
        public GameObject CurrentActiveTroopsSoldierRifleOnScene;
        public Vector3 TroopsSoldierRifleStartingPos;
        public bool wantRespawnOnDestroy = true;
        public int respawnTimes = 3;
        public int respawnAfterSeconds = 10;
        public float TroopsSoldierRifleSpeed = 2.5f;
        public float TroopsSoldierRifleDistanceToStartShoot = 300;
        public float soldierBulletDamageToApply = 1;
        /// <summary>
        /// Sent to stopAtDistance, separate from the shoot distance, so a group can halt nearer or
        /// farther than where it opens fire.
        /// </summary>
        public float soldierTroopStopMoveAtDistance = 200;
        

    }

    [System.Serializable]
    public class RespawnSystemFlak
    {
        /// <summary>
        /// Must carry a FlakControllerAsEnemy, which receives the shoot distance and the fire
        /// interval range; flak has no speed setting.
        /// </summary>
        public GameObject flakPrefab;
        [Header("Core Field Drag Here The Flak On Scene, If Null Element Will Be Ignored")]
        public GameObject CurrentFlakOnScene;
        public GameObject CurrentActiveFlakOnScene;
        public Vector3 flakStartingPos;
        public bool wantRespawnOnDestroy = true;
        public int respawnTimes = 3;
        public int respawnAfterSeconds = 10;
        public float flakDistanceToStartShoot = 300;
        /// <summary>
        /// Copied unchanged into the flak controller's field of the same name, both at start and on
        /// respawn.
        /// </summary>
        public Vector2 MinMaxFlaksShootRateSeconds = new Vector2(5, 10);


    }

    /// <summary>
    /// One builder troop group slot. The build distance goes into stopAtDistance, at start and on
    /// respawn.
    /// </summary>
    [System.Serializable]
    public class RespawnSystemTroopsSoldierBuilder
    {
        public GameObject TroopsSoldierBuilderPrefab;
        [Header("Core Field Drag Here The Troops Soldier Rifle On Scene, If Null Element Will Be Ignored")]
        public GameObject CurrentTroopsSoldierBuilderOnScene;
        public GameObject CurrentActiveTroopsSoldierBuilderOnScene;
        public Vector3 TroopsSoldierBuilderStartingPos;
        public bool wantRespawnOnDestroy = true;
        public int respawnTimes = 3;
        public int respawnAfterSeconds = 10;
        public float TroopsSoldierBuilderSpeed = 2.5f;
        public float TroopsSoldierBuilderDistanceToStartBuild = 300;


    }

    [System.Serializable]
    public class RespawnSystemAIPlane
    {

        /// <summary>
        /// No component is configured for planes, so a respawned plane keeps its prefab's own
        /// values.
        /// </summary>
        public GameObject AIPlanePrefab;
        [Header("Core Field Drag Here The AIPlane On Scene, If Null Element Will Be Ignored")]
        public GameObject CurrentAIPlaneOnScene;
        public GameObject CurrentActiveAIPlaneOnScene;
        public Vector3 AIPlaneStartingPos;
        public bool wantRespawnOnDestroy = true;
        public int respawnTimes = 3;
        public int respawnAfterSeconds = 10;


    }


    /// <summary>
    /// Each setup touches only its own kind's slots, so their order does not change the result.
    /// </summary>
    private void Start()
    {
        setTankSystemAtStart();
        setBoatSystemAtStart();
        setHeliSystemAtStart();
        setTroopSSoldierRifleSystemAtStart();
        setFlakSystemAtStart();
        setTroopSSoldierBuilderSystemAtStart();
        setAIPlaneSystemAtStart();
    }


    private void Update()
    {
    }

    #region	 BOAT SYSTEM

    void setBoatSystemAtStart()
    {
        if (isRespawnSystemBoatEnambled)
        {
            foreach (var item in respawnSystemBoat)
            {
                // Slots without a scene boat are skipped here and keep their Inspector starting
                // position.
                if (item.CurrentBoatOnScene)
                {
                    // Recorded before any respawn so that copies appear where the scene boat
                    // started.
                    item.boatStartingPos = item.CurrentBoatOnScene.transform.position;
                    // GetComponent returns null when the boat lacks a BBEnemyController, and each
                    // of these writes would then throw.
                    item.CurrentBoatOnScene.GetComponent<BBEnemyController>().tankSpeed = item.boatSpeed;
                    item.CurrentBoatOnScene.GetComponent<BBEnemyController>().distanceToShoot = item.boatDistanceToStartShoot;
                    item.CurrentBoatOnScene.GetComponent<BBEnemyController>().damageToApplyOnHit = item.damageToApplyOnHit;
                    item.CurrentBoatOnScene.GetComponent<BBEnemyController>().attakMode = item.attakMode;
                }
            }
        }
    }


    IEnumerator respawnBoat(RespawnSystemBoat rBoat)
    {
        // Spent even when no respawn follows, so the count drops on every matched destruction.
        rBoat.respawnTimes--;
        if (rBoat.respawnTimes > 0)
        {
            // The slot still points at the old boat during this wait, so another report of that
            // same boat in the meantime matches again and starts a second coroutine.
            yield return new WaitForSeconds(rBoat.respawnAfterSeconds);
            // Spawns at the recorded position with identity rotation; the scene boat's rotation is
            // not kept.
            GameObject newBoat = Instantiate(rBoat.boatPrefab, rBoat.boatStartingPos, Quaternion.identity);
            // Replacing the current boat here is what lets the next gotBoatDestroied call
            // recognise the copy.
            rBoat.CurrentBoatOnScene = newBoat;
            newBoat.GetComponent<BBEnemyController>().tankSpeed = rBoat.boatSpeed;

            newBoat.GetComponent<BBEnemyController>().distanceToShoot = rBoat.boatDistanceToStartShoot;
            newBoat.GetComponent<BBEnemyController>().damageToApplyOnHit = rBoat.damageToApplyOnHit;
            newBoat.GetComponent<BBEnemyController>().attakMode = rBoat.attakMode;
        }
    }

    /// <summary>
    /// Scans all slots without stopping at the first match, so a boat listed in two slots starts
    /// two respawns, each spending its own slot's count. Slots with wantRespawnOnDestroy false keep
    /// their count untouched.
    /// </summary>
    public void gotBoatDestroied(GameObject boat)
    {
        if (isRespawnSystemBoatEnambled)
        {
            foreach (var item in respawnSystemBoat)
            {
                if (item.wantRespawnOnDestroy)
                {
                    if (item.CurrentBoatOnScene == boat)
                    {
                        Debug.Log("gotBoatDestroied : " + boat.name);
                        StartCoroutine(respawnBoat(item));
                    }
                }
            }
        }
    }
    #endregion
    #region TANK SYSTEM
    /// <summary>
    /// Same steps as the boat setup, writing the tank slot's values into the tank's
    /// BBEnemyController.
    /// </summary>
    void setTankSystemAtStart()
	{
		if (isRespawnSystemTankEnambled)
		{
			foreach (var item in respawnSystemTank)
			{
				if (item.CurrentTankOnScene)
				{
					item.tankStartingPos = item.CurrentTankOnScene.transform.position;
					item.CurrentTankOnScene.GetComponent<BBEnemyController>().tankSpeed = item.tankSpeed;

					item.CurrentTankOnScene.GetComponent<BBEnemyController>().distanceToShoot = item.tankDistanceToStartShoot;
                    item.CurrentTankOnScene.GetComponent<BBEnemyController>().damageToApplyOnHit = item.damageToApplyOnHit;
					item.CurrentTankOnScene.GetComponent<BBEnemyController>().attakMode = item.attakMode;
				}
			}
		}
	}
	

    /// <summary>
    /// Same countdown, wait and re-targeting as respawnBoat, so a tank slot allows respawnTimes
    /// minus one respawns.
    /// </summary>
    IEnumerator respawnTank(RespawnSystemTank rTank)
    {
        rTank.respawnTimes--;
        if (rTank.respawnTimes > 0)
        {
            yield return new WaitForSeconds(rTank.respawnAfterSeconds);
            GameObject newTank = Instantiate(rTank.tankPrefab, rTank.tankStartingPos, Quaternion.identity);
            rTank.CurrentTankOnScene = newTank;
            newTank.GetComponent<BBEnemyController>().tankSpeed = rTank.tankSpeed;
 
            newTank.GetComponent<BBEnemyController>().distanceToShoot = rTank.tankDistanceToStartShoot;
            newTank.GetComponent<BBEnemyController>().damageToApplyOnHit = rTank.damageToApplyOnHit;
			newTank.GetComponent<BBEnemyController>().attakMode = rTank.attakMode;
		}
	}

    /// <summary>
    /// Matches by object identity against each slot's current tank, so only the tank most recently
    /// assigned to a slot triggers its respawn.
    /// </summary>
    public void gotTankDestroied(GameObject tank)
    {
        if (isRespawnSystemTankEnambled)
        {
            foreach (var item in respawnSystemTank)
            {
                if (item.wantRespawnOnDestroy)
                {
                    if (item.CurrentTankOnScene == tank)
                    {
                        Debug.Log("gotTankDestroied : " + tank.name);
                        StartCoroutine(respawnTank(item));
                    }
                }
            }
        }
    }
    #endregion
    #region HELICOPTER SYSTEM
    void setHeliSystemAtStart()
	{
		if (isRespawnSystemHeliEnambled)
		{
			foreach (var item in respawnSystemHeli)
			{
				if (item.CurrentHeliOnScene)
				{
					item.heliStartingPos = item.CurrentHeliOnScene.transform.position;
					// Helicopters take speed through BBFollowTarget.moveSpeed rather than an enemy
					// controller.
					item.CurrentHeliOnScene.GetComponent<BBFollowTarget>().moveSpeed = item.heliSpeed;

					item.CurrentHeliOnScene.GetComponent<BBFollowTarget>().distanceToShoot = item.heliDistanceToStartShoot;
				}
			}
		}
	}


    /// <summary>
    /// Same matching rules as gotBoatDestroied, starting respawnHeli for each matching slot.
    /// </summary>
    public void gotHeliDestroied(GameObject heli)
    {
        if (isRespawnSystemHeliEnambled)
        {
            foreach (var item in respawnSystemHeli)
            {
                if (item.wantRespawnOnDestroy)
                {
                    if (item.CurrentHeliOnScene == heli)
                    {
                        Debug.Log("gotheliDestroied : " + heli.name);
                        StartCoroutine(respawnHeli(item));
                    }
                }
            }
        }
    }
	

    /// <summary>
    /// After the wait the copy gets the same moveSpeed and distanceToShoot that the scene
    /// helicopter received at start.
    /// </summary>
    IEnumerator respawnHeli(RespawnSystemHelicopter rHeli)
    {
        rHeli.respawnTimes--;
        if (rHeli.respawnTimes > 0)
        {
            yield return new WaitForSeconds(rHeli.respawnAfterSeconds);
            GameObject newHeli = Instantiate(rHeli.helicopterPrefab, rHeli.heliStartingPos, Quaternion.identity);
            rHeli.CurrentHeliOnScene = newHeli;
            newHeli.GetComponent<BBFollowTarget>().moveSpeed = rHeli.heliSpeed;

            newHeli.GetComponent<BBFollowTarget>().distanceToShoot = rHeli.heliDistanceToStartShoot;
        }
    }
	#endregion
	#region TROOPSOLDIERRIFLE SYSTEM	
	/// <summary>
	/// Only the slots with a scene group get these values.
	/// </summary>
	void setTroopSSoldierRifleSystemAtStart()
	{
		if (isRespawnSystemTroopsSoldierRifleEnambled)
		{
			foreach (var item in respawnSystemTroopsSoldierRifle)
			{
				if (item.CurrentTroopsSoldierRifleOnScene)
				{
					item.TroopsSoldierRifleStartingPos = item.CurrentTroopsSoldierRifleOnScene.transform.position;
					// The slot's speed goes into the group controller's moveingSpeed field.
					item.CurrentTroopsSoldierRifleOnScene.GetComponent<SGTroopGroupController>().moveingSpeed = item.TroopsSoldierRifleSpeed;

					item.CurrentTroopsSoldierRifleOnScene.GetComponent<SGTroopGroupController>().shootDistance = item.TroopsSoldierRifleDistanceToStartShoot;
                    item.CurrentTroopsSoldierRifleOnScene.GetComponent<SGTroopGroupController>().stopAtDistance = item.soldierTroopStopMoveAtDistance;
                    item.CurrentTroopsSoldierRifleOnScene.GetComponent<SGTroopGroupController>().soldierRifleBulletDamageToApply = item.soldierBulletDamageToApply;
				}
			}
		}
	}
	

	/// <summary>
	/// Each matching rifle slot starts its own respawn coroutine; the loop does not stop at the
	/// first match.
	/// </summary>
	public void gotTroopSSoldierRifleDestroied(GameObject soldierRifle)
	{
		if (isRespawnSystemTroopsSoldierRifleEnambled)
		{
			foreach (var item in respawnSystemTroopsSoldierRifle)
			{
				if (item.wantRespawnOnDestroy)
				{
					if (item.CurrentTroopsSoldierRifleOnScene == soldierRifle)
					{
						Debug.Log("gotTroopSSoldierRifleDestroied : " + soldierRifle.name);
						StartCoroutine(respawnSoldierRifleTroops(item));
					}
				}
			}
		}
	}
	

	/// <summary>
	/// A respawned rifle group gets the slot's speed, shoot distance, stop distance and damage.
	/// </summary>
	IEnumerator respawnSoldierRifleTroops(RespawnSystemTroopsSoldierRifle rsoldierRifle)
	{
		rsoldierRifle.respawnTimes--;
		if (rsoldierRifle.respawnTimes > 0)
		{
			// Until this wait ends, the slot still refers to the destroyed group.
			yield return new WaitForSeconds(rsoldierRifle.respawnAfterSeconds);
			GameObject newSoldier = Instantiate(rsoldierRifle.TroopsSoldierRiflePrefab, rsoldierRifle.TroopsSoldierRifleStartingPos, Quaternion.identity);
			rsoldierRifle.CurrentTroopsSoldierRifleOnScene = newSoldier;
			newSoldier.GetComponent<SGTroopGroupController>().moveingSpeed = rsoldierRifle.TroopsSoldierRifleSpeed;

			newSoldier.GetComponent<SGTroopGroupController>().shootDistance = rsoldierRifle.TroopsSoldierRifleDistanceToStartShoot;
			newSoldier.GetComponent<SGTroopGroupController>().stopAtDistance = rsoldierRifle.soldierTroopStopMoveAtDistance;
			newSoldier.GetComponent<SGTroopGroupController>().soldierRifleBulletDamageToApply = rsoldierRifle.soldierBulletDamageToApply;
		}
	}
	#endregion
	#region FLAK SYSTEM
	void setFlakSystemAtStart()
	{
		if (isRespawnSystemFlakEnambled)
		{
			foreach (var item in respawnSystemFlak)
			{
				if (item.CurrentFlakOnScene)
				{
					item.flakStartingPos = item.CurrentFlakOnScene.transform.position;
					// Flak range is set through startShootAtMeter, the controller's own name for
					// the shoot distance.
					item.CurrentFlakOnScene.GetComponent<FlakControllerAsEnemy>().startShootAtMeter = item.flakDistanceToStartShoot;

                    item.CurrentFlakOnScene.GetComponent<FlakControllerAsEnemy>().MinMaxFlaksShootRateSeconds = item.MinMaxFlaksShootRateSeconds;
				}
			}
		}
	}
	

	/// <summary>
	/// Same matching rules as the other kinds, starting respawnFlak for each matching slot.
	/// </summary>
	public void gotFlakDestroied(GameObject flak)
	{
		if (isRespawnSystemFlakEnambled)
		{
			foreach (var item in respawnSystemFlak)
			{
				if (item.wantRespawnOnDestroy)
				{
					if (item.CurrentFlakOnScene == flak)
					{
						Debug.Log("gotFlakDestroied : " + flak.name);
						StartCoroutine(respawnFlak(item));
					}
				}
			}
		}
	}
	

	IEnumerator respawnFlak(RespawnSystemFlak rFlak)
	{
		rFlak.respawnTimes--;
		if (rFlak.respawnTimes > 0)
		{
			yield return new WaitForSeconds(rFlak.respawnAfterSeconds);
			// The copy is placed at the recorded flak position with identity rotation and then
			// receives both flak settings.
			GameObject newFlak = Instantiate(rFlak.flakPrefab, rFlak.flakStartingPos, Quaternion.identity);
			rFlak.CurrentFlakOnScene = newFlak;
			newFlak.GetComponent<FlakControllerAsEnemy>().startShootAtMeter = rFlak.flakDistanceToStartShoot;

			newFlak.GetComponent<FlakControllerAsEnemy>().MinMaxFlaksShootRateSeconds = rFlak.MinMaxFlaksShootRateSeconds;
		}
	}
	#endregion
	#region TROOPSOLDIERBUILDER SYSTEM
	/// <summary>
	/// The build distance is written into stopAtDistance, as respawnSoldierBuilderTroops does.
	/// </summary>
	void setTroopSSoldierBuilderSystemAtStart()
	{
		if (isRespawnSystemTroopsSoldierBuilderEnambled)
		{
			foreach (var item in respawnSystemTroopsSoldierBuilder)
			{
				if (item.CurrentTroopsSoldierBuilderOnScene)
				{
					item.TroopsSoldierBuilderStartingPos = item.CurrentTroopsSoldierBuilderOnScene.transform.position;
					// Builder groups receive only a speed and a stop distance; no shoot distance
					// or damage is set for them.
					item.CurrentTroopsSoldierBuilderOnScene.GetComponent<SGTroopGroupController>().moveingSpeed = item.TroopsSoldierBuilderSpeed;

					item.CurrentTroopsSoldierBuilderOnScene.GetComponent<SGTroopGroupController>().stopAtDistance = item.TroopsSoldierBuilderDistanceToStartBuild;
				}
			}
		}
	}
	

	/// <summary>
	/// Same matching rules as the rifle groups, starting respawnSoldierBuilderTroops for each
	/// matching slot.
	/// </summary>
	public void gotTroopSSoldierBuilderDestroied(GameObject soldierBuilder)
	{
		if (isRespawnSystemTroopsSoldierBuilderEnambled)
		{
			foreach (var item in respawnSystemTroopsSoldierBuilder)
			{
				if (item.wantRespawnOnDestroy)
				{
					if (item.CurrentTroopsSoldierBuilderOnScene == soldierBuilder)
					{
						Debug.Log("gotTroopSSoldierBuilderDestroied : " + soldierBuilder.name);
						StartCoroutine(respawnSoldierBuilderTroops(item));
					}
				}
			}
		}
	}
	

	IEnumerator respawnSoldierBuilderTroops(RespawnSystemTroopsSoldierBuilder rsoldierBuilder)
	{
		rsoldierBuilder.respawnTimes--;
		if (rsoldierBuilder.respawnTimes > 0)
		{
			yield return new WaitForSeconds(rsoldierBuilder.respawnAfterSeconds);
			// The copy is placed at the recorded builder position with identity rotation.
			GameObject newSoldier = Instantiate(rsoldierBuilder.TroopsSoldierBuilderPrefab, rsoldierBuilder.TroopsSoldierBuilderStartingPos, Quaternion.identity);
			rsoldierBuilder.CurrentTroopsSoldierBuilderOnScene = newSoldier;
			newSoldier.GetComponent<SGTroopGroupController>().moveingSpeed = rsoldierBuilder.TroopsSoldierBuilderSpeed;

			newSoldier.GetComponent<SGTroopGroupController>().stopAtDistance = rsoldierBuilder.TroopsSoldierBuilderDistanceToStartBuild;
		}
	}
	#endregion
	#region AIPLANE SYSTEM
	
	void setAIPlaneSystemAtStart()
    {
        if (isRespawnSystemAIPlaneEnambled)
        {

            foreach (var item in respawnSystemAIPlane)
            {
                if (item.CurrentAIPlaneOnScene)
                {
                    // Only the position is recorded; the scene plane keeps its own settings.
                    item.AIPlaneStartingPos = item.CurrentAIPlaneOnScene.transform.position;
                }
            }
        }
    }


    IEnumerator respawnAIPlane(RespawnSystemAIPlane rAIPlane)
    {
        rAIPlane.respawnTimes--;
        // Logged after the decrement, so with a starting value of 3 the third destruction logs 0
        // and spawns nothing.
        Debug.Log("****** respawnAIPlane ***** : " + rAIPlane.respawnTimes);

        if (rAIPlane.respawnTimes > 0)
        {
            yield return new WaitForSeconds(rAIPlane.respawnAfterSeconds);
            GameObject newAIPlane = Instantiate(rAIPlane.AIPlanePrefab, rAIPlane.AIPlaneStartingPos, Quaternion.identity);
            // Setting the current plane lets gotAIPlaneDestroied match this copy later.
            rAIPlane.CurrentAIPlaneOnScene = newAIPlane;
        }
    }

	/// <summary>
	/// Same matching rules as the other kinds, starting respawnAIPlane for each matching slot.
	/// </summary>
	public void gotAIPlaneDestroied(GameObject AIPlane)
	{
		if (isRespawnSystemAIPlaneEnambled)
		{
			foreach (var item in respawnSystemAIPlane)
			{
				if (item.wantRespawnOnDestroy)
				{
					if (item.CurrentAIPlaneOnScene == AIPlane)
					{
						Debug.Log("gotAIPlaneDestroied : " + AIPlane.name);
						StartCoroutine(respawnAIPlane(item));
					}
				}
			}
		}
	}
	#endregion






}
