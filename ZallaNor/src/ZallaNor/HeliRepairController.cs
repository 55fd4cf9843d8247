/*
 * Repairs the player's helicopter when its root enters the trigger. executeRepair shows the HUD
 * repair panel and counts the displayed life up one point every 0.1 seconds while moving the
 * damage slider. It then sets the life field for the current mode to 100, sends
 * gotLansTakeOffButton with a temporary object named ButtonTakeOff, and hides the panel.
 */
using UnityEngine;
using System.Collections;

namespace ZallaNor {
	public class HeliRepairController : MonoBehaviour {
		bool doingRepair;
		GameObject playerheli;

		void OnTriggerEnter(Collider other) {
			if (!doingRepair && other.transform.root.tag == "Player") {
				Debug.Log ("**** REPAIR **** : " + other.transform.root.tag);
				doingRepair = true;
				playerheli = other.transform.root.gameObject;
				StartCoroutine (executeRepair ());
			} 
		}

		IEnumerator executeRepair() {
			ControllerOnCanvasMainHeliHud onCanvasHud = FindObjectOfType<ControllerOnCanvasMainHeliHud> ();
			if (onCanvasHud) {
				onCanvasHud.PanelHeliRepair.SetActive (true);
				float currDamage = 0;
				UnityEngine.UI.Text textDam = onCanvasHud.PanelHeliRepair.transform.Find ("TextCurrentFuel/TextDamagelValue").GetComponent<UnityEngine.UI.Text> (); 
				if (playerheli.GetComponent<BBHelicopterScript> ().isMultiplayer) {
					currDamage = playerheli.GetComponent<BBHeliDamageControl> ().multiplayerLife;
				} else {
					currDamage = playerheli.GetComponent<BBHeliDamageControl> ().singlePlayerLife;
				}
				textDam.text = currDamage.ToString ();
				// Stops after 100 steps or once the count passes 99. Starting from 70 it shows 71
				// up to 100 over about 3 seconds; the text updates before each wait and the slider
				// after it.
				for (int x = 0; x < 100; x++) {
					currDamage++;
					textDam.text = currDamage.ToString ();
					yield return new WaitForSeconds (0.1f);
					playerheli.GetComponent<BBHeliDamageControl> ().SliderPlayerDamage.value = currDamage;
					if (currDamage > 99f) {
						break;
					}
				}

				if (playerheli.GetComponent<BBHelicopterScript> ().isMultiplayer) {
					playerheli.GetComponent<BBHeliDamageControl> ().multiplayerLife = 100f;
				} else {
					playerheli.GetComponent<BBHeliDamageControl> ().singlePlayerLife = 100f;
				}

				// Only the name matters to the message; the object is destroyed right after
				// sending.
				GameObject fakeButt = new GameObject ("ButtonTakeOff"); 
				playerheli.SendMessage ("gotLansTakeOffButton", fakeButt, SendMessageOptions.DontRequireReceiver);
				Destroy (fakeButt);
				onCanvasHud.PanelHeliRepair.SetActive (false);

			}
			yield break;

		}

		void OnTriggerExit(Collider other) {
			doingRepair = false;
		}
	}

}
