/*
 * Runs a weapon shop on a landing pad. When the player's root enters the trigger and a
 * ControllerOnCanvasMainHeliHud exists, executeBuyWeapons creates the buy canvas, appends amounts
 * to the toggle labels and wires its two buttons. The watch button leads to gotViewRewarded, which
 * closes the canvas and stores the chosen toggle as UnityAdvertisingController.currentStuffType.
 * Only on macOS editor or player or WebGL, it then adds stock through WeponsAndFeaturesController
 * and builds a '#'-separated result string. gotResponseFromAdv splits that string and writes the
 * returned amount into the matching HUD button text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


namespace ZallaNor {
	public class ByuWeaponsOnHeliPad : MonoBehaviour {
		/// <summary>
		/// Cleared by OnTriggerExit for any collider leaving, not only the player's.
		/// </summary>
		bool doingShop;
		/// <summary>
		/// Looked up on each player entry; gotResponseFromAdv reads it, so it needs an earlier
		/// entry to have set it.
		/// </summary>
		ControllerOnCanvasMainHeliHud hhud;
		Toggle[] allToogleTypeList;
		/// <summary>
		/// The open shop canvas; gotExit and gotViewRewarded destroy it, after which the next entry
		/// can open a new one.
		/// </summary>
		GameObject canvasBuy;

		void Start() {
		}

		void OnTriggerEnter(Collider other) {
			// doingShop prevents opening several canvases while the player remains on the pad, and
			// canvasBuy while one left open from an earlier landing is still there.
			if (!doingShop && !canvasBuy && other.transform.root.tag == "Player") {
				hhud = FindObjectOfType<ControllerOnCanvasMainHeliHud> ();
				if (hhud) {
					Debug.Log ("**** BUY WEAPONS **** : " + other.transform.root.tag);
					doingShop = true;
					StartCoroutine (executeBuyWeapons ());
				}
			} 
		}

		/// <summary>
		/// All work happens before the first yield, so it completes within the StartCoroutine call
		/// like a plain method.
		/// </summary>
		IEnumerator executeBuyWeapons() {
			canvasBuy = Instantiate (hhud.CanvasBuyWeaponsPrefab);
			allToogleTypeList = canvasBuy.GetComponentsInChildren<Toggle> ();
			// Must follow the GetComponentsInChildren fill, since label setting walks
			// allToogleTypeList.
			setToggleTypeLabels ();

			// Listeners go on the fresh canvas instance, so each opening wires its own buttons
			// exactly once.
			canvasBuy.transform.Find ("PanelGetTypeChoice/ButtonWatchRewarded").GetComponent<Button> ().onClick.AddListener (gotViewAdv);
			canvasBuy.transform.Find ("PanelGetTypeChoice/ButtonNotWatch").GetComponent<Button> ().onClick.AddListener (gotExit);

			yield break;

		}

		void OnTriggerExit(Collider other) {
			doingShop = false;
		}

		public void gotViewAdv() {
			gotViewRewarded ();
		}

		public void gotExit() {
			Debug.Log ("**** BUY WEAPONS **** gotExit ");
			Destroy (canvasBuy);
		}

		/// <summary>
		/// Starts at bullets and scans toggles in hierarchy order; every toggle that is on
		/// overwrites the type. If several are on, the last one wins; if none is on, bullets stays.
		/// </summary>
		void setStuffType() {
			UnityAdvertisingController.GetStuffType type = UnityAdvertisingController.GetStuffType.bullets;
			foreach (Toggle tog in allToogleTypeList) {
				switch (tog.name) {
				case "ToggleBombs":
					if (tog.isOn) {
						type = UnityAdvertisingController.GetStuffType.bombs;
					}
					break;
				case "ToggleBullets":
					if (tog.isOn) {
						type = UnityAdvertisingController.GetStuffType.bullets;
					}
					break;
				case "ToggleFuel":
					if (tog.isOn) {
						type = UnityAdvertisingController.GetStuffType.fuel;
					}
					break;
				case "ToggleMissile":
					if (tog.isOn) {
						type = UnityAdvertisingController.GetStuffType.missile;
					}
					break;
				case "ToggleMissileHeat":
					if (tog.isOn) {
						type = UnityAdvertisingController.GetStuffType.missileHeat;
					}
					break;
				
				case "ToggleMissileAntiSoldier":
					if (tog.isOn) {
						type = UnityAdvertisingController.GetStuffType.missileAntiSoldier;
					}
					break;
					case "ToggleMissileClusterBomb":
					if (tog.isOn) {
						type = UnityAdvertisingController.GetStuffType.missileClusterBomb;
					}
					break;
				}
			}
			UnityAdvertisingController.currentStuffType = type;
		}

		/// <summary>
		/// Appends 500 to the bullets label and 100 to the bomb and missile labels, so a label
		/// reading X becomes X100. ToggleFuel has no case and keeps its text. Because text is
		/// appended, it relies on a freshly instantiated canvas each time.
		/// </summary>
		void setToggleTypeLabels() {
			Text text = null;
			foreach (Toggle tog in allToogleTypeList) {
				switch (tog.name) {
				case "ToggleBombs":
					text = tog.transform.Find ("Label").GetComponent<Text> ();
					text.text = text.text + 100.ToString();
					break;
				case "ToggleBullets":
					text = tog.transform.Find ("Label").GetComponent<Text> ();
					text.text = text.text + 500.ToString();
					break;
				
				case "ToggleMissile":
					text = tog.transform.Find ("Label").GetComponent<Text> ();
					text.text = text.text + 100.ToString();
					break;
				case "ToggleMissileHeat":
					text = tog.transform.Find ("Label").GetComponent<Text> ();
					text.text = text.text + 100.ToString();
					break;
					case "ToggleMissileAntiSoldier":
					text = tog.transform.Find ("Label").GetComponent<Text> ();
					text.text = text.text + 100.ToString();
					break;
					case "ToggleMissileClusterBomb":
					text = tog.transform.Find ("Label").GetComponent<Text> ();
					text.text = text.text + 100.ToString();
					break;
				}
			}
		}


		public void gotViewRewarded() {
			Destroy (canvasBuy);
			// allToogleTypeList still points at the toggles here because Unity carries out Destroy
			// at the end of the frame, not immediately.
			setStuffType ();
			// On any other platform the method ends after storing the type, with no stock added
			// and no response built here.
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WebGLPlayer) {
				// Both start at 0 so the result string is complete whatever case runs; fuel sets
				// only consumedFuel, the others only costMoney.
				float consumedFuel = 0;
				int costMoney = 0;
				switch (UnityAdvertisingController.currentStuffType) {
				case UnityAdvertisingController.GetStuffType.bombs:
					// Amounts match the labels: 500 bullets, 100 for each other weapon, and 200
					// for fuel, which has no label amount.
					WeponsAndFeaturesController.setAddAchieveValue (100, WeponsAndFeaturesController.RequestValueType.Bomb, out costMoney);
					break;
				case UnityAdvertisingController.GetStuffType.bullets:
					WeponsAndFeaturesController.setAddAchieveValue(500, WeponsAndFeaturesController.RequestValueType.Bullets, out costMoney);
					break;
				case UnityAdvertisingController.GetStuffType.missile:
					WeponsAndFeaturesController.setAddAchieveValue (100, WeponsAndFeaturesController.RequestValueType.Missile, out costMoney);
					break;
				case UnityAdvertisingController.GetStuffType.missileHeat:
					WeponsAndFeaturesController.setAddAchieveValue (100, WeponsAndFeaturesController.RequestValueType.MissileHeat, out costMoney);
					break;
				case UnityAdvertisingController.GetStuffType.fuel:
					WeponsAndFeaturesController.setAddFuel (200F, out consumedFuel);
					break;
				case UnityAdvertisingController.GetStuffType.missileAntiSoldier:
					WeponsAndFeaturesController.setAddAchieveValue(100, WeponsAndFeaturesController.RequestValueType.MissileAntiSoldier, out costMoney);
					break;
				case UnityAdvertisingController.GetStuffType.missileClusterBomb:
					WeponsAndFeaturesController.setAddAchieveValue(100, WeponsAndFeaturesController.RequestValueType.MissileClusterBombs, out costMoney);
					break;
				}

				Debug.Log("***SIMULATED*** Video completed. Offer a reward to the player. totMoney : ");
				// For bombs with costMoney 40 the string is SUCCESS#bombs#40#0, since enum
				// ToString yields the member name.
				this.gotResponseFromAdv ("SUCCESS#" + UnityAdvertisingController.currentStuffType.ToString() + "#" + costMoney.ToString() + "#" + consumedFuel.ToString());
				return;
			}

		}


		/// <summary>
		/// Field 0 must contain SUCCESS, field 1 is matched against GetStuffType member names, and
		/// field 2 becomes that weapon's HUD counter text. fuel has no case, so a fuel result
		/// changes no HUD text.
		/// </summary>
		public void gotResponseFromAdv(string result) {
			Debug.Log ("*** gotResponseFromAdv *** result : " + result);
			string[] result_response = result.Split ('#');
			if (result_response [0].Contains ("SUCCESS")) {
				switch (result_response [1]) {
				case "bullets":
					hhud.transform.Find ("HeliHud/dragImage/viewContainer/DashBoard/Button_ShootBullet_OnHUD/Text").GetComponent<Text> ().text = result_response [2];
					break;
				case "bombs":
					hhud.transform.Find ("HeliHud/dragImage/viewContainer/DashBoard/ButtonShootBombOnHud/Text").GetComponent<Text> ().text = result_response [2];
					break;
				case "missile":
					hhud.transform.Find ("HeliHud/dragImage/viewContainer/DashBoard/ButtonShootMissileOnHud/Text").GetComponent<Text> ().text = result_response [2];
					break;
				case "missileHeat":
					hhud.transform.Find ("HeliHud/dragImage/viewContainer/DashBoard/ButtonShootMissileHeatOnHud/Text").GetComponent<Text> ().text = result_response [2];
					break;
				
				case "missileAntiSoldier":
					hhud.transform.Find ("HeliHud/dragImage/viewContainer/DashBoard/ButtonShootMissileAntiSoldierOnHud/Text").GetComponent<Text> ().text = result_response [2];
					break;
				case "missileClusterBomb":
					hhud.transform.Find ("HeliHud/dragImage/viewContainer/DashBoard/ButtonShootClusterBombOnHud/Text").GetComponent<Text> ().text = result_response [2];
					break;
				}
			}
		}


	}
}
