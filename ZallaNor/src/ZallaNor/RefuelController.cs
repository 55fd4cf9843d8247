/*
 * Shows the HUD fuel panel with the helicopter's fuel when the player's root enters the trigger.
 * The refuel itself is the public coroutine executeRefuel, which relies on playerheli from an
 * earlier entry. It may animate the shown value, adds 100 through
 * WeponsAndFeaturesController.setAddFuel and copies the returned total to the helicopter. It then
 * sends a ButtonTakeOff-named object with gotLansTakeOffButton and hides the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace ZallaNor {
	public class RefuelController : MonoBehaviour {
		bool doingRefuel;
		GameObject playerheli;

		void OnTriggerEnter(Collider other) {
			// doingRefuel blocks repeat panels while inside; any collider leaving clears it.
			if (!doingRefuel && other.transform.root.tag == "Player") {
				Debug.Log ("**** REFUEL **** : " + other.transform.root.tag);
				doingRefuel = true;
				playerheli = other.transform.root.gameObject;
				showRefuelPanel ();
			} 
		}

		void OnTriggerExit(Collider other) {
			doingRefuel = false;
		}

		void showRefuelPanel() {
			ControllerOnCanvasMainHeliHud onCanvasHud = FindObjectOfType<ControllerOnCanvasMainHeliHud> ();
			if (onCanvasHud) {
				onCanvasHud.PanelGetFuel.SetActive (true);
				float fuel = playerheli.GetComponent<BBHelicopterScript> ().fuel;
				Text textFuel = onCanvasHud.PanelGetFuel.transform.Find ("TextCurrentFuel/TextFuelValue").GetComponent<Text> (); 
				textFuel.text = fuel.ToString ();

			}
		}

		public IEnumerator executeRefuel() {
			Debug.Log ("**** REFUEL 1 **** : ");
			ControllerOnCanvasMainHeliHud onCanvasHud = FindObjectOfType<ControllerOnCanvasMainHeliHud> ();
			// The panel first shows the helicopter's fuel field, then executeRefuel replaces it
			// with the stored value from getFuelValue.
			float fuel = WeponsAndFeaturesController.getFuelValue();
			Text textFuel = onCanvasHud.PanelGetFuel.transform.Find ("TextCurrentFuel/TextFuelValue").GetComponent<Text> (); 
			textFuel.text = fuel.ToString ();
			Transform toggleSimulate = onCanvasHud.PanelGetFuel.transform.Find ("ToggleSimulate");
			Debug.Log ("**** REFUEL 2 **** : ");
			// The count-up runs only when a ToggleSimulate child exists and is on: 100 steps of
			// 0.05 seconds, about 5 seconds. It changes only the text, since fuel is then
			// overwritten by setAddFuel's out value.
			if (toggleSimulate) {
				Debug.Log ("**** REFUEL 3 **** : ");
				if (toggleSimulate.GetComponent<Toggle> ().isOn) {
					Debug.Log ("**** REFUEL 4 **** : ");
					for (int y = 0; y < 100; y++) {
						fuel++;
						textFuel.text = fuel.ToString ();
						yield return new WaitForSeconds (0.05f);
					}
				}
			

			}
			WeponsAndFeaturesController.setAddFuel (100F, out fuel);
			playerheli.GetComponent<BBHelicopterScript> ().fuel = fuel;
			GameObject fakeButt = new GameObject ("ButtonTakeOff"); 
			playerheli.SendMessage ("gotLansTakeOffButton", fakeButt, SendMessageOptions.DontRequireReceiver);
			Destroy (fakeButt);
			onCanvasHud.PanelGetFuel.SetActive (false);
			yield break;

		}
	}

}
