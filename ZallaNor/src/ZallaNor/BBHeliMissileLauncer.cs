/*
 * Fires four kinds of missile, each with its own stock, which Start reads from
 * WeponsAndFeaturesController and shows on a HUD button label. Each kind can be requested by a key
 * in Update or by an MUI_ method. All eight paths run the same checks: stock above zero, then
 * canShoot and isLaucherActive, then no launch pending, and then they start GunFire with the
 * matching prefab. GunFire waits, picks one of three launch points at random and spawns the
 * missile. It then takes one from both the local count and the stored count, and the stored count
 * it gets back goes to the label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ZallaNor
{

public class BBHeliMissileLauncer : MonoBehaviour {
	

	public float multiplayerDamageToApply = 20f;
	public float DamageToApply = 20f;
	
	public GameObject missile;
	public AudioClip missileSound;

	public GameObject missileLaunchPoint_1;
	public GameObject missileLaunchPoint_2;
	public GameObject missileLaunchPoint_3;
	
	public GameObject heatSeekingMissilePrefab;
	public GameObject antiSoldierMissilePrefab;
	public GameObject clusterBombMissilePrefab;
	
	/// <summary>
	/// Must be true together with canShoot for any launch; when either is false the player sees a
	/// message instead.
	/// </summary>
	public bool isLaucherActive;
	
	/// <summary>
	/// Stays set for the whole of GunFire, including its 0.4 second wait, so any further request of
	/// any kind during that time is dropped silently.
	/// </summary>
	bool missileFired = false;
	
	public bool canShoot = true;
	public bool is2DGame;
	
	/// <summary>
	/// The local counts decide whether a launch is allowed, while the labels show the stored
	/// counts.
	/// </summary>
	public int avaiableMissile;
	public int avaiableMissileHeat;
	Text TextOnButton_ShootMissile;
	Text TextOnButton_ShootMissileHeat;
	
	public int avaiableMissileAntiSoldier;
	Text TextOnButton_ShootMissileAntiSoldier;
	
	public int avaiableMissileClusterBombs;
	Text TextOnButton_ShootMissileClusterBombs;
	
	void Start() {
		
		
		
		// Each stock is read once here; a missing HUD button only leaves its label field null, and
		// later label updates check for that.
		avaiableMissile = WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.Missile);
		GameObject hudButton = GameObject.Find("ButtonShootMissileOnHud");
		if(hudButton) {
			TextOnButton_ShootMissile = hudButton.transform.Find("Text").GetComponent<Text>();
			TextOnButton_ShootMissile.text = avaiableMissile.ToString();
		}
		
		
		avaiableMissileHeat = WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.MissileHeat);
		hudButton = GameObject.Find("ButtonShootMissileHeatOnHud");
		if(hudButton) {
			TextOnButton_ShootMissileHeat = hudButton.transform.Find("Text").GetComponent<Text>();
			TextOnButton_ShootMissileHeat.text = avaiableMissileHeat.ToString();
		}
		
		
		avaiableMissileAntiSoldier = WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.MissileAntiSoldier);
		hudButton = GameObject.Find("ButtonShootMissileAntiSoldierOnHud");
		if(hudButton) {
			TextOnButton_ShootMissileAntiSoldier = hudButton.transform.Find("Text").GetComponent<Text>();
			TextOnButton_ShootMissileAntiSoldier.text = avaiableMissileAntiSoldier.ToString();
		}
		
		
		avaiableMissileClusterBombs = WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.MissileClusterBombs);
		hudButton = GameObject.Find("ButtonShootClusterBombOnHud");
		if(hudButton) {
			TextOnButton_ShootMissileClusterBombs = hudButton.transform.Find("Text").GetComponent<Text>();
			TextOnButton_ShootMissileClusterBombs.text = avaiableMissileClusterBombs.ToString();
		}
		
	}
	
	void MUI_Shoot_ClusterBombs() {
		if(avaiableMissileClusterBombs > 0) {
			if(canShoot && isLaucherActive) {
				if(!missileFired) {
					StartCoroutine(GunFire(clusterBombMissilePrefab));
				}
			} else {
				GetComponent<BBHelicopterScript>().showMessageInfo("Can Not Launch Now...");
			}
		} else {
			GetComponent<BBHelicopterScript>().showMessageInfo("Your Cluster Bombs Missile are Over...");
		}
	}
	
	void MUI_Shoot_Antisoldier() {
		if(avaiableMissileAntiSoldier > 0) {
			if(canShoot && isLaucherActive) {
				if(!missileFired) {
					StartCoroutine(GunFire(antiSoldierMissilePrefab));
				}
			} else {
				GetComponent<BBHelicopterScript>().showMessageInfo("Can Not Launch Now...");
			}
		} else {
			GetComponent<BBHelicopterScript>().showMessageInfo("Your Anti Soldiers Missile are Over...");
		}
	}
	
	void MUI_Shoot() {
		if(avaiableMissile > 0) {
			if(canShoot && isLaucherActive) {
				if(!missileFired) {
					StartCoroutine(GunFire(missile));
				}
			} else {
				GetComponent<BBHelicopterScript>().showMessageInfo("Can Not Launch Now...");
			}
		} else {
			GetComponent<BBHelicopterScript>().showMessageInfo("Your Missile are Over...");
		}

	}
	
	void MUI_ShootHeatSeeking() {
		if(avaiableMissileHeat > 0) {
			if(canShoot && isLaucherActive) {
				if(!missileFired) {
					StartCoroutine(GunFire(heatSeekingMissilePrefab));
				}
			} else {
				GetComponent<BBHelicopterScript>().showMessageInfo("Can Not Launch Now...");
			}
		} else {
			GetComponent<BBHelicopterScript>().showMessageInfo("Your Heat Seeking Missile are Over...");
		}

	}
	
	void Update () {
		
		// Space fires the standard missile, V heat seeking, N anti soldier and M cluster bombs,
		// with the same checks and messages as MUI_Shoot, MUI_ShootHeatSeeking,
		// MUI_Shoot_Antisoldier and MUI_Shoot_ClusterBombs.
		if(Input.GetKeyDown("space")) {
			if(avaiableMissile > 0) {
				if(canShoot && isLaucherActive) {
					if(!missileFired) {
						StartCoroutine(GunFire(missile));
					}
				} else {
					GetComponent<BBHelicopterScript>().showMessageInfo("Can Not Launch Now...");
				}
			} else {
				GetComponent<BBHelicopterScript>().showMessageInfo("Your Missile are Over...");
			}
		}
		
		if(Input.GetKeyDown(KeyCode.V)) {
			if(avaiableMissileHeat > 0) {
				if(canShoot && isLaucherActive) {
					if(!missileFired) {
						StartCoroutine(GunFire(heatSeekingMissilePrefab));
					}
				} else {
					GetComponent<BBHelicopterScript>().showMessageInfo("Can Not Launch Now...");
				}
			} else {
				GetComponent<BBHelicopterScript>().showMessageInfo("Your Heat Seeking Missile are Over...");
			}
		}
		
		if(Input.GetKeyDown(KeyCode.N)) {
			if(avaiableMissileAntiSoldier > 0) {
				if(canShoot && isLaucherActive) {
					if(!missileFired) {
						StartCoroutine(GunFire(antiSoldierMissilePrefab));
					}
				} else {
					GetComponent<BBHelicopterScript>().showMessageInfo("Can Not Launch Now...");
				}
			} else {
				GetComponent<BBHelicopterScript>().showMessageInfo("Your Anti Soldiers Missile are Over...");
			}
		}
		
		if(Input.GetKeyDown(KeyCode.M)) {
			if(avaiableMissileClusterBombs > 0) {
				if(canShoot && isLaucherActive) {
					if(!missileFired) {
						StartCoroutine(GunFire(clusterBombMissilePrefab));
					}
				} else {
					GetComponent<BBHelicopterScript>().showMessageInfo("Can Not Launch Now...");
				}
			} else {
				GetComponent<BBHelicopterScript>().showMessageInfo("Your Cluster Bombs Missile are Over...");
			}
		}
		
	}
	
	IEnumerator GunFire(GameObject missileToInstatiate ) {
		
		missileFired = true;
		yield return new WaitForSeconds(0.4f);
		
		Vector3 lp = missileLaunchPoint_1.transform.position;
		
		// Integer Random.Range excludes its upper bound, so g is 1, 2 or 3 with equal chance; the
		// default set above only stands if the switch matches nothing.
		int g = Random.Range(1, 4);
		switch(g) {
			
			case 1:
			lp = missileLaunchPoint_1.transform.position;
			break;
			
			case 2:
			lp = missileLaunchPoint_2.transform.position;
			break;
			
			case 3:
			lp = missileLaunchPoint_3.transform.position;
			break;
			
		}
		
		// In a 2D game the standard missile prefab is spawned whichever kind was requested, with
		// the first launch point's rotation, and it is set to destroy itself after 0.9 seconds.
		if(is2DGame) {
			GameObject mi = Instantiate(missile, lp, missileLaunchPoint_1.transform.rotation);
			mi.GetComponent<MissileTrajectory>().autodestroySec = 0.9f;
			mi.GetComponent<MissileTrajectory>().is2DGame = true;
		} else {
			
			Debug.Log ("missileToInstatiate : " + (missileToInstatiate == heatSeekingMissilePrefab));
			// A heat seeking missile is spawned and paid for only when some object tagged "enemy"
			// exists; otherwise the player is told and the stock stays unchanged.
			if(missileToInstatiate == heatSeekingMissilePrefab) {
				
				GameObject target = GetClosestObject("enemy");
				if(target != null) {
					GameObject go = Instantiate(missileToInstatiate, lp, transform.rotation);
					// Emptying targetTag and handing over the target transform fixes the missile
					// on the nearest enemy found above.
					go.GetComponent<BBObjectiveFinder>().targetTag = string.Empty;
					go.GetComponent<BBObjectiveFinder>().target = target.transform;
					go.GetComponent<MissileTrajectory>().isHeatSeeking = true;
					go.GetComponent<MissileTrajectory>().isMultiplayer = GetComponent<BBHelicopterScript>().isMultiplayer;
					
					// PlayOneShot scales by the source volume, so passing its inverse plays the
					// launch sound at full level; with a volume of 0.5 the scale is 2 and the
					// result is 1.
					GetComponent<AudioSource>().PlayOneShot (missileSound, 1/GetComponent<AudioSource>().volume);
					avaiableMissileHeat--;
					int achieveValue = 0;
					WeponsAndFeaturesController.setRemoveAchieveValue (1, WeponsAndFeaturesController.RequestValueType.MissileHeat, out achieveValue);
					// The label, when its HUD button exists, shows the stored count returned through
					// achieveValue, not the local field.
					if(TextOnButton_ShootMissileHeat)
						TextOnButton_ShootMissileHeat.text = achieveValue.ToString();
				} else {
					GetComponent<BBHelicopterScript>().showMessageInfo("Not Emey Found For Heat Seeking Rockets");
				}
				
				
				
			} else {
				
				// Every kind that is not heat seeking spawns the prefab it was handed and takes
				// from the stock of its own kind.
				GameObject go = Instantiate(missileToInstatiate, lp, transform.rotation);
				// The cluster bomb flies on its own controller, not a MissileTrajectory.
				if(go.GetComponent<MissileTrajectory>())
					go.GetComponent<MissileTrajectory>().isMultiplayer = GetComponent<BBHelicopterScript>().isMultiplayer;
				GetComponent<AudioSource>().PlayOneShot (missileSound, 1/GetComponent<AudioSource>().volume);
				
				int achieveValue = 0;
				// Prefab identity picks the stock to charge; anything that is neither anti soldier
				// nor cluster bomb is charged to the standard missile.
				if(missileToInstatiate == antiSoldierMissilePrefab) {
					avaiableMissileAntiSoldier--;
					WeponsAndFeaturesController.setRemoveAchieveValue (1, WeponsAndFeaturesController.RequestValueType.MissileAntiSoldier, out achieveValue);
					if(TextOnButton_ShootMissileAntiSoldier)
						TextOnButton_ShootMissileAntiSoldier.text = achieveValue.ToString();
				} else if(missileToInstatiate == clusterBombMissilePrefab) {
					avaiableMissileClusterBombs--;
					WeponsAndFeaturesController.setRemoveAchieveValue (1, WeponsAndFeaturesController.RequestValueType.MissileClusterBombs, out achieveValue);
					if(TextOnButton_ShootMissileClusterBombs)
						TextOnButton_ShootMissileClusterBombs.text = achieveValue.ToString();
				} else {
					avaiableMissile--;
					WeponsAndFeaturesController.setRemoveAchieveValue (1, WeponsAndFeaturesController.RequestValueType.Missile, out achieveValue);
					if(TextOnButton_ShootMissile)
						TextOnButton_ShootMissile.text = achieveValue.ToString();
				}
			
			}
			
		}
		
		// Cleared on every path, including the no-target case, so the next request can launch.
		missileFired = false;
	}
	
	/// <summary>
	/// Sets canShoot; while it is false every launch request shows the cannot-launch message.
	/// </summary>
	void _canShoot(bool canS) {
		canShoot = canS;
	}
	
	/// <summary>
	/// Returns the object with the given tag that is nearest to this helicopter, or null if there
	/// is none. The first object is the starting candidate, and because the comparison uses &lt;=,
	/// a tie goes to the later object in the array.
	/// </summary>
	GameObject GetClosestObject (string _tag) {
	   GameObject[] gos;
	   gos = GameObject.FindGameObjectsWithTag(_tag);
	   GameObject closest = null;
	   foreach (GameObject go in gos) {
	       if (closest == null)
	           closest = go;
	       if (Vector3.Distance(transform.position, go.transform.position) <= Vector3.Distance(transform.position, closest.transform.position))
	           closest = go;
	   }
	   return closest;
	}
}
}
