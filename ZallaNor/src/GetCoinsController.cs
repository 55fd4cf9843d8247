/*
 * Drives a screen where the player picks one supply type with toggles and receives a fixed amount
 * of it. Start appends each amount to its toggle label and hides the two purchase buttons; the
 * simulate button opens the choice panel and switches on simulation mode. gotViewRewarded then
 * stores the chosen toggle in UnityAdvertisingController.currentStuffType and, in simulation mode,
 * grants the supply through WeponsAndFeaturesController and passes a '#'-separated result string
 * to gotResponseFromAdv, which shows it and re-enables the exit button. The exit button returns to
 * sceneToBack, or to scene 0 when that is unset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using ZallaNor;
public class GetCoinsController : MonoBehaviour {

	public Toggle[] allToogleTypeList;
	/// <summary>
	/// Static, so it keeps its value across scene loads; null or empty makes the exit button load
	/// build index 0.
	/// </summary>
	public static string sceneToBack = string.Empty;
	public Text TextAbsoluteMoneyWon;
	public GameObject PanelGetTypeChoice;

	bool isGetStuffOnSimulationMode;
	public Text TextButtonWatchRewarded;
	public Text TextInfoOnPanel;

	/// <summary>
	/// Appends each toggle's grant amount to the text of its child named "Label", e.g. a label
	/// "Bullets " becomes "Bullets 500"; the numbers match those granted in gotViewRewarded. A
	/// second run would append the amount again, and it is called only from Start; toggles with
	/// other names are left as they are.
	/// </summary>
	void setToggleTypeLabels(){
		Text curText = null;
		foreach (Toggle curTog in allToogleTypeList) {
			switch (curTog.name)
			{	
			case "ToggleBombs":
				curText = curTog.transform.Find ("Label").GetComponent<Text> ();
				curText.text = curText.text + 100;
				break;
			
			case "ToggleBullets":
				curText = curTog.transform.Find ("Label").GetComponent<Text> ();
				curText.text = curText.text + 500;
				break;

			case "ToggleFuel":
				curText = curTog.transform.Find ("Label").GetComponent<Text> ();
				curText.text = curText.text + 200;
				break;

			case "ToggleMissile":
				curText = curTog.transform.Find ("Label").GetComponent<Text> ();
				curText.text = curText.text + 100;
				break;

			case "ToggleMissileHeat":
				curText = curTog.transform.Find ("Label").GetComponent<Text> ();
				curText.text = curText.text + 100;
				break;
				
			case "ToggleMissileAntiSoldier":
				curText = curTog.transform.Find ("Label").GetComponent<Text> ();
				curText.text = curText.text + 100;
				break;
				
			case "ToggleMissileClusterBomb":
				curText = curTog.transform.Find ("Label").GetComponent<Text> ();
				curText.text = curText.text + 100;
				break;
			}
		}
	}

	void setStuffType(){

		// Bullets is the result when no listed toggle is on; if several are on, the last one in
		// allToogleTypeList wins.
		UnityAdvertisingController.GetStuffType choicedType = UnityAdvertisingController.GetStuffType.bullets;

		foreach (Toggle curTog in allToogleTypeList) {
			switch (curTog.name)	{	

			case "ToggleBombs":
				if (curTog.isOn) {
					choicedType = UnityAdvertisingController.GetStuffType.bombs;
				}
				break;

			case "ToggleBullets":
				if (curTog.isOn) {
					choicedType = UnityAdvertisingController.GetStuffType.bullets;
				}
				break;
				
			case "ToggleFuel":
				if (curTog.isOn) {
					choicedType = UnityAdvertisingController.GetStuffType.fuel;
				}
				break;
				
			case "ToggleMissile":
				if (curTog.isOn) {
					choicedType = UnityAdvertisingController.GetStuffType.missile;
				}
				break;
				
			case "ToggleMissileHeat":
				if (curTog.isOn) {
					choicedType = UnityAdvertisingController.GetStuffType.missileHeat;
				}
				break;
				
			case "ToggleMissileAntiSoldier":
				if (curTog.isOn) {
					choicedType = UnityAdvertisingController.GetStuffType.missileAntiSoldier;
				}
				break;
				
			case "ToggleMissileClusterBomb":
				if (curTog.isOn) {
					choicedType = UnityAdvertisingController.GetStuffType.missileClusterBomb;
				}
				break;
			}
		}

		// Stored in a static field of UnityAdvertisingController, where gotViewRewarded reads it
		// back right after this call.
		UnityAdvertisingController.currentStuffType = choicedType;
	}


	public void gotViewRewarded(){
		PanelGetTypeChoice.SetActive (false);
		setStuffType ();
		// Outside simulation mode only the panel is hidden and the type recorded; the exit button
		// stays as it was.
		if (isGetStuffOnSimulationMode) {
						// Only one of these is set per grant: tmpFuel for fuel, tmpAchieve for
						// every other type, while the other stays 0.
						float tmpFuel = 0f;
						int tmpAchieve = 0;
						string curTypeName = System.String.Empty;
						switch (UnityAdvertisingController.currentStuffType) {
						case UnityAdvertisingController.GetStuffType.bombs:
								WeponsAndFeaturesController.setAddAchieveValue (100, WeponsAndFeaturesController.RequestValueType.Bomb, out tmpAchieve);
								curTypeName = "炸弹";
								break;		
						case UnityAdvertisingController.GetStuffType.bullets:
								WeponsAndFeaturesController.setAddAchieveValue (500, WeponsAndFeaturesController.RequestValueType.Bullets, out tmpAchieve);
								curTypeName = "子弹";
								break;
						case UnityAdvertisingController.GetStuffType.missile:
								WeponsAndFeaturesController.setAddAchieveValue (100, WeponsAndFeaturesController.RequestValueType.Missile, out tmpAchieve);
								curTypeName = "导弹";
								break;
						case UnityAdvertisingController.GetStuffType.missileHeat:
								WeponsAndFeaturesController.setAddAchieveValue (100, WeponsAndFeaturesController.RequestValueType.MissileHeat, out tmpAchieve);
								curTypeName = "热搜索导弹";
								break;
						case UnityAdvertisingController.GetStuffType.fuel:
								WeponsAndFeaturesController.setAddFuel (200f, out tmpFuel);
								curTypeName = "燃料";
								break;
						case UnityAdvertisingController.GetStuffType.missileAntiSoldier:
								WeponsAndFeaturesController.setAddAchieveValue (100, WeponsAndFeaturesController.RequestValueType.MissileAntiSoldier, out tmpAchieve);
								curTypeName = "反士兵导弹";
								break;
						case UnityAdvertisingController.GetStuffType.missileClusterBomb:
								WeponsAndFeaturesController.setAddAchieveValue (100, WeponsAndFeaturesController.RequestValueType.MissileClusterBombs, out tmpAchieve);
								curTypeName = "集束炸弹";
								break;
						}
						Debug.Log ("***SIMULATED*** Video completed. Offer a reward to the player. totMoney : ");
						gotResponseFromAdv ("SUCCESS#" + curTypeName + "#" + tmpAchieve + "#" + tmpFuel);
				}
	}

	/// <summary>
	/// Closes the choice panel without granting anything and re-enables the exit button.
	/// </summary>
	public void gotExitFromViewRewarded(){
		PanelGetTypeChoice.SetActive (false);
		GameObject.Find ("ButtonExit").GetComponent<Button> ().interactable = true;
	}


	/// <summary>
	/// Parses "SUCCESS#name#count#fuel" or a single failure word; fields 1 to 3 are read only when
	/// the first field contains SUCCESS, so "FAIL" needs no more parts.
	/// </summary>
	public void gotResponseFromAdv(string result){

		Debug.Log ("*** gotResponseFromAdv *** result : " + result);

		//Respons result like "SUCCESS#思乡弹#1#0" or "FAIL"

		string[] tmpArr = result.Split ('#');
		if (tmpArr [0].Contains ("SUCCESS")) {
			// A count of "0" is taken as a fuel grant, whose string arrives as "...#0#tmpFuel", so
			// the fuel field is shown instead of the name and count.
			if (tmpArr [2] == "0") {
				TextAbsoluteMoneyWon.text = "拥有燃料 : " + tmpArr [3];
			} else {
				TextAbsoluteMoneyWon.text = "拥有 " + tmpArr[1] + " : " + tmpArr [2];
			}
		} else {
			TextAbsoluteMoneyWon.text = "任务失败";
		}


		GameObject.Find ("ButtonExit").GetComponent<Button> ().interactable = true;

	}

	// Use this for initialization
	void Start () {
		setToggleTypeLabels ();

		// GameObject.Find only returns active objects, so these buttons must be active when Start
		// runs, or Find returns null and SetActive throws.
		GameObject.Find("ButtonGetCoinsByRewardedVideo").SetActive(false);

		GameObject.Find("ButtonGetCoinsByInAppPurchase").SetActive(false);
    }

	void Update () {


	}

	/// <summary>
	/// Shared click handler keyed on the clicked object's name; the first two buttons are hidden in
	/// Start and their cases do nothing.
	/// </summary>
	public void OnGenericButtonClick( GameObject _go ){
		switch(_go.name) {

		case "ButtonGetCoinsByRewardedVideo":
                break;

		case "ButtonGetCoinsByInAppPurchase":
		  break;

		case "ButtonExit":
			if (string.IsNullOrEmpty(sceneToBack)){
				SceneManager.LoadScene(0);
			} else {
				SceneManager.LoadScene (sceneToBack);
			}

			break;

		case "ButtonSimulateGetStuff":
			_go.SetActive(false);
			PanelGetTypeChoice.SetActive(true);
			// Nothing in this class sets the flag back to false, so later rewards on this
			// component are also granted locally.
			this.isGetStuffOnSimulationMode = true;
			TextButtonWatchRewarded.text = "获取";
			TextInfoOnPanel.text = "免费获取!";
			break;

		}
	}


	
}
