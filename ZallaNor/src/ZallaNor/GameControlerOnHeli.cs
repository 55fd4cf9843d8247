/*
 * Runs the helicopter's game flow: the counters for enemies and base targets, the game-over
 * panels, the scene buttons, and the switch between flying and controlling a soldier carried on
 * board. Start picks the enemy tag from the helicopter's multiplayer flag and waits three seconds.
 * It then finds the counter texts by name, fills them with tag counts, and finally finds the HUD
 * controller, so callbacks that open the game-over panel work only after Start has finished. The
 * death callbacks recount tagged objects and recolour the counters. When the last enemy goes, a
 * coroutine shows the game-over panel after four seconds, unless a respawn system still has
 * respawns left. Update and the soldier button move the cameras, HUD and listed objects between
 * helicopter mode and soldier mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

namespace ZallaNor {
	/// <summary>
	/// This script handle all the elements of "panelCockpitOnHelicopter" and "UI canvas" of Heli
	/// Buttons to start and exit game/levels
	/// Buttons to activate the soldier
	/// All texts of UI
	/// </summary>
	public class GameControlerOnHeli : MonoBehaviour {
		
		/// <summary>
		/// Inspector data for soldier mode; the two object lists swap visibility when the soldier
		/// is switched on and swap back when it is switched off.
		/// </summary>
		[System.Serializable]
		public class SoldierOnHeliController
		{
			public GameObject[]			toDisableOnActivateSoldier;
			public GameObject[]			toEnableOnActivateSoldier;

			public bool					isSoldierActive;

			public GameObject			SoldierRootController;

			/// <summary>
			/// Local pose of the soldier on the helicopter, captured in Start so that boarding
			/// again can restore it.
			/// </summary>
			[HideInInspector]
			public Vector3				SoldierStartPosOnHeli;
			[HideInInspector]
			public Quaternion			SoldierStartRotOnHeli;

			/// <summary>
			/// The helicopter the soldier is re-parented to when boarding; Start sets it to this
			/// transform.
			/// </summary>
			[HideInInspector]
			public Transform			HeliOwner;


			public GameObject			MobileTouchControllPrefab;
			/// <summary>
			/// Instance made from MobileTouchControllPrefab each time the soldier is switched on,
			/// and destroyed when it is switched off.
			/// </summary>
			public GameObject			MobileTouchControllInstatiated;


			/// <summary>
			/// Found by name when the soldier is switched on, hidden during soldier mode and shown
			/// again afterwards.
			/// </summary>
			public GameObject			NewMobileControlHeli;


		}


		private ControllerOnCanvasMainHeliHud controllerOnCanvasMainHeliHud;

		/// <summary>
		/// zTutorial only for codes based games "useSoldierOnHeli" true or false. If scripts are not activated it will destroy them
		/// </summary>
		public bool useSoldierOnHeli = true;
		public SoldierOnHeliController soldierOnHeliController;

		private bool isMultiplayer;
		[HideInInspector]
		public int currentEnemies;

		public string BuyStuffScene ="MoneyControlScene";
		public string MainMenuScene ="WorkingScene";

		private Text TextEnemyNumber;
		private Text TextPlayerBaseStuff, TextEnemiesBaseStuff;

		/// <summary>
		/// Empty until Start sets it from the helicopter's multiplayer flag; every enemy count uses
		/// it.
		/// </summary>
		private string tagForEnemies = string.Empty;

		[TagSelector]
		public string enemyTagForSingle = "enemy";
		[TagSelector]
		public string enemyTagForMultiplayer = "remote";




		/// <summary>
		/// This is the callback comig from "PlayerBaseTarget" and "EnemiesBaseTarget", when you destroy something important to get points 
		/// </summary>
		void gotPlayerStuffDestroyed()
		{
			
			// Counts the remaining objects with the tag at call time and turns the counter's
			// parent Image red when none are left.
			if(TextPlayerBaseStuff){
				int numOfPlayerStuff = GameObject.FindGameObjectsWithTag("PlayerBaseTarget").Length;
				TextPlayerBaseStuff.text = numOfPlayerStuff.ToString();

				if(numOfPlayerStuff < 1)
				{
					TextPlayerBaseStuff.transform.GetComponentInParent<Image>().color = Color.red;

				}
			}
		}


		/// <summary>
		/// Works like the player-side counter, for objects tagged EnemiesBaseTarget.
		/// </summary>
		void gotEnemiesStuffDestroyed()
		{

			if(TextEnemiesBaseStuff){
				int numOfEnemiesStuff = GameObject.FindGameObjectsWithTag("EnemiesBaseTarget").Length;
				TextEnemiesBaseStuff.text = numOfEnemiesStuff.ToString();
				if(numOfEnemiesStuff < 1)
				{
					TextEnemiesBaseStuff.transform.GetComponentInParent<Image>().color = Color.red;
					
				}
			}
		}

		/// <summary>
		/// //Calling the gameOver panel. Player is dead!
		/// </summary>
		void gotPlayerDieOnGCOnHeli()
		{
			// Needs controllerOnCanvasMainHeliHud, which Start assigns only after its three-second
			// wait.
			controllerOnCanvasMainHeliHud.PanelGameOver.SetActive (true); 

			controllerOnCanvasMainHeliHud.PanelGameOver.transform.Find ("TextPoints/TextPointsValue").GetComponent<Text> ().text =GamePointsController.getPlayerPoints().ToString();
		}

		/// <summary>
		/// Another callback coming from "Bb_flightcontrol" this time for counting enemies destroyed via code or via collision
		/// </summary>
		/// <param name="name">Name.</param>
		void gotEnemyDie(string name)
		{

			GetComponent<BBHelicopterScript>().showMessageInfo("Enemy Destroyed : " + name);
			// Points are credited by enemy name before the counter is updated.
			GamePointsController.gotEnemyKilled(name);

			// The counter shows this count minus one, treating the reported enemy as still
			// counted: 3 tagged objects display 2.
			int n_enemies = GameObject.FindGameObjectsWithTag (tagForEnemies).Length;

			if(TextEnemyNumber){
				Debug.Log("------->>> gotEnemyDie : " + name + " : " + n_enemies);
				TextEnemyNumber.text = (n_enemies-1).ToString();

				GameObject imgBckEnemyNumber = GameObject.Find("ImageEnemiesNumber");
				// Fewer than 2 means the last counted enemy has just died, so its background turns
				// green.
				if(n_enemies < 2)
				{
					if(imgBckEnemyNumber)
					{
						imgBckEnemyNumber.GetComponent<RawImage>().color = Color.green;
						TextEnemyNumber.text =  (n_enemies-1).ToString();
					}
				}
				else
				{
					TextEnemyNumber.text =  (n_enemies-1).ToString();
				}

			}

            // When the scene has an enemy controller, the game-over check also consults its
            // respawn systems; without one, the panel is shown unconditionally after the wait.
            if (n_enemies < 2)
            {
                EnemiesControllerOnScene enemiesControl = FindObjectOfType<EnemiesControllerOnScene>();

                if (enemiesControl)
                {
                    StartCoroutine(checkForGameOver(enemiesControl));
                }
                else
                {
                    StartCoroutine(checkForGameOver());
                }

            }
		}


		/// <summary>
		/// Check for game over after a delta time. This is oly for no respawn systen type of game
		/// </summary>
		/// <returns>The for game over.</returns>
		IEnumerator checkForGameOver()
		{
			yield return new WaitForSeconds (4);
			controllerOnCanvasMainHeliHud.PanelGameOver.SetActive (true);
			// The points line is hidden here, unlike the player-death panel, which fills it.
			controllerOnCanvasMainHeliHud.PanelGameOver.transform.Find ("TextPoints").gameObject.SetActive (false);

		}


		/// <summary>
		/// Check for game over after a delta time. This is oly for no respawn systen type of game
		/// </summary>
		/// <returns>The for game over.</returns>
		IEnumerator checkForGameOver(EnemiesControllerOnScene enemiesControl)
		{
			yield return new WaitForSeconds (4);
			// Respawn state is read after the wait, so respawns used during those four seconds are
			// counted.
			if (isGameOver(enemiesControl)) {
				controllerOnCanvasMainHeliHud.PanelGameOver.SetActive (true);
				controllerOnCanvasMainHeliHud.PanelGameOver.transform.Find ("TextPoints").gameObject.SetActive (false);
			}
			
		}




		// Use this for initialization
		IEnumerator Start () {

			Cursor.visible = true;

			// Requires a BBHelicopterScript on this same object.
			isMultiplayer = GetComponent<BBHelicopterScript> ().isMultiplayer;
			
			if(isMultiplayer)
				tagForEnemies = enemyTagForMultiplayer;
			else
				tagForEnemies = enemyTagForSingle;
			// The texts and tag counts below are read only after this wait, so objects created
			// during it are included.
			yield return new WaitForSeconds (3); //delay for correct starting badmesage found! cause ground target are instantiable 
			GameObject TextEnemyNumberGO = GameObject.Find ("TextCurrentEnemies");
			if(TextEnemyNumberGO)
			{
				TextEnemyNumber = TextEnemyNumberGO.GetComponent<Text> ();
				TextEnemyNumber.text = GameObject.FindGameObjectsWithTag (tagForEnemies).Length.ToString ();
			}

			GameObject TextPlayerStuffGO = GameObject.Find ("TextPlayerBaseStuff");
			if(TextPlayerStuffGO)
			{
				TextPlayerBaseStuff = TextPlayerStuffGO.GetComponent<Text> ();
				TextPlayerBaseStuff.text = GameObject.FindGameObjectsWithTag ("PlayerBaseTarget").Length.ToString ();
				
			}

			GameObject TextEnemiesStuffGO = GameObject.Find ("TextEnemiesBaseStuff");
			if(TextEnemiesStuffGO)
			{
				TextEnemiesBaseStuff = TextEnemiesStuffGO.GetComponent<Text> ();
				TextEnemiesBaseStuff.text = GameObject.FindGameObjectsWithTag ("EnemiesBaseTarget").Length.ToString ();
				
			}

			//Refering to useSoldierOnHeli 
			if(useSoldierOnHeli)
			{
				// Soldier mode needs SoldierRootController assigned; its current local pose
				// becomes the boarding pose.
				soldierOnHeliController.SoldierStartPosOnHeli = soldierOnHeliController.SoldierRootController.transform.localPosition;
				soldierOnHeliController.SoldierStartRotOnHeli = soldierOnHeliController.SoldierRootController.transform.localRotation;
				soldierOnHeliController.HeliOwner = transform;

			}
			else{

				GameObject buttonActivateSoldier = GameObject.Find("ButtonActivateSoldier");
				if(buttonActivateSoldier)
					buttonActivateSoldier.SetActive(false);

				// Without soldier mode, the objects in both lists are destroyed, not just hidden.
				foreach(GameObject item in soldierOnHeliController.toDisableOnActivateSoldier)
				{
					Destroy(item);
				}
				
				foreach(GameObject item in soldierOnHeliController.toEnableOnActivateSoldier)
				{
					Destroy(item);
				}
			}

            // Assigned last, so it stays null during the three-second wait unless the soldier
            // button has already found it.
            if (!controllerOnCanvasMainHeliHud)
            {
                controllerOnCanvasMainHeliHud = FindObjectOfType<ControllerOnCanvasMainHeliHud>();
            }
		}
		
		// Update is called once per frame
		void Update () {
			if(useSoldierOnHeli)
			{
				updateSoldierController();
			}
		}





		void updateSoldierController()
		{

            //Cancel mapped key on BBFpsControl en BBFpsControlHeliVersion
			if(CrossPlatformInputManager.GetButtonDown("Cancel") && soldierOnHeliController.isSoldierActive)
			{
                // Cancel leaves soldier mode. A soldier walking free (no parent) is first put back
                // aboard: parented to the helicopter, position frozen, collider off, and pose
                // reset to the captured one.
                if (soldierOnHeliController.SoldierRootController.transform.parent == null)
				{
					soldierOnHeliController.SoldierRootController.transform.SetParent(soldierOnHeliController.HeliOwner);
                    soldierOnHeliController.SoldierRootController.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
					soldierOnHeliController.SoldierRootController.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
					soldierOnHeliController.SoldierRootController.GetComponent<Collider>().enabled = false;
					soldierOnHeliController.SoldierRootController.transform.localPosition = soldierOnHeliController.SoldierStartPosOnHeli;
					soldierOnHeliController.SoldierRootController.transform.localRotation = soldierOnHeliController.SoldierStartRotOnHeli;
				
				}
				
				// The helicopter then gets back its active cameras, listeners, dashboard objects,
				// mobile control and HUD, undoing what the soldier button took.
				Cursor.visible = true;	
                soldierOnHeliController.isSoldierActive = false;
				foreach(GameObject cameraGO in GetComponent<BBCamerasControl>().Cameras)
				{
					if(cameraGO.activeSelf)
					{
						cameraGO.GetComponent<Camera>().enabled = true;
						cameraGO.GetComponent<AudioListener>().enabled = true;
					}
				}


				foreach(GameObject item in soldierOnHeliController.toDisableOnActivateSoldier)
				{
					item.SetActive(true);
				}
				
				foreach(GameObject item in soldierOnHeliController.toEnableOnActivateSoldier)
				{
					// This object is never hidden here; it stays active for standalone soldier
					// control. Null entries are skipped, as on activation.
					if(!item || item.name == "SoldierCommandsOnStandAlone")  //This is important! soldier control under Stand Alone instantiation
						continue;
					item.SetActive(false);
				}

				Destroy(soldierOnHeliController.MobileTouchControllInstatiated);
				if(soldierOnHeliController.NewMobileControlHeli)
					soldierOnHeliController.NewMobileControlHeli.SetActive(true);

                if (controllerOnCanvasMainHeliHud)
                {
                    controllerOnCanvasMainHeliHud.gotButtonShowHud();
                }
			}

			// The go button toggles boarding whatever the soldier mode: a parented soldier is
			// dropped into the world with rotation frozen and collider on, and a free one is put
			// back aboard as with Cancel.
			if(CrossPlatformInputManager.GetButtonDown("go"))
			{				

				if(soldierOnHeliController.SoldierRootController.transform.parent == null)
				{
					soldierOnHeliController.SoldierRootController.transform.SetParent(soldierOnHeliController.HeliOwner);
                    soldierOnHeliController.SoldierRootController.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
					soldierOnHeliController.SoldierRootController.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
					soldierOnHeliController.SoldierRootController.GetComponent<Collider>().enabled = false;
					soldierOnHeliController.SoldierRootController.transform.localPosition = soldierOnHeliController.SoldierStartPosOnHeli;
					soldierOnHeliController.SoldierRootController.transform.localRotation = soldierOnHeliController.SoldierStartRotOnHeli;
				
				}
				else{
					
					soldierOnHeliController.SoldierRootController.transform.SetParent(null);
                    soldierOnHeliController.SoldierRootController.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
					soldierOnHeliController.SoldierRootController.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
					soldierOnHeliController.SoldierRootController.GetComponent<Collider>().enabled = true;
					
				}
			}
		}

		/// <summary>
		/// All button click on Game Controller panels
		/// </summary>
		/// <param name="_go">_go.</param>
		void gotButtonClickOnGameControllerOnHeli(GameObject _go)
		{
			// Dispatches on the clicked object's name; any other name does nothing.
			switch(_go.name)
			{
			case "ButtonBuyStuffScene":
				GetCoinsController.sceneToBack =SceneManager.GetActiveScene().name;
				SceneManager.LoadScene( BuyStuffScene);
				break;
			case "ButtonActivateSoldier":
				// Each click flips soldier mode, hiding the HUD when it turns on and showing it
				// when it turns off.
				soldierOnHeliController.isSoldierActive = !soldierOnHeliController.isSoldierActive;

				//This is for Make the elements of dashboard came off and soldier controller visible
				if(!controllerOnCanvasMainHeliHud)
					controllerOnCanvasMainHeliHud = _go.transform.root.GetComponent<ControllerOnCanvasMainHeliHud>();
				if(controllerOnCanvasMainHeliHud)
				{
					if(soldierOnHeliController.isSoldierActive)
						controllerOnCanvasMainHeliHud.gotButtonHideHud();
					else
						controllerOnCanvasMainHeliHud.gotButtonShowHud();
				}
				if(soldierOnHeliController.isSoldierActive)
				{
					// Disabling the components rather than the camera objects leaves
					// BBCamerasControl's camera selection as it was, so the same cameras come back
					// when soldier mode ends.
					foreach(GameObject cameraGO in GetComponent<BBCamerasControl>().Cameras)
					{
						if(cameraGO.activeSelf)
						{
							cameraGO.GetComponent<Camera>().enabled = false;
							cameraGO.GetComponent<AudioListener>().enabled = false;
						}
					}
					
					foreach(GameObject item in soldierOnHeliController.toDisableOnActivateSoldier)
					{
						item.SetActive(false);
					}
					
					foreach(GameObject item in soldierOnHeliController.toEnableOnActivateSoldier)
					{
						if(item) //This is special for Soldier Controll in Stand alone!
						{
							// This object is skipped here, so it is neither shown on entering
							// soldier mode nor hidden on leaving it.
							if(item.name == "SoldierCommandsOnStandAlone")  //This is important! soldier control under Stand Alone instantiation
								continue;
							item.SetActive(true);
						}
					}

					soldierOnHeliController.NewMobileControlHeli = GameObject.Find("NewMobileControl");
					if(soldierOnHeliController.NewMobileControlHeli)
						soldierOnHeliController.NewMobileControlHeli.SetActive(false);
					
					// Requires MobileTouchControllPrefab to be set.
					soldierOnHeliController.MobileTouchControllInstatiated = Instantiate(soldierOnHeliController.MobileTouchControllPrefab);

					
				}
				else{
					// Switching off gives the helicopter back what switching on took, as Cancel does.
					foreach(GameObject cameraGO in GetComponent<BBCamerasControl>().Cameras)
					{
						if(cameraGO.activeSelf)
						{
							cameraGO.GetComponent<Camera>().enabled = true;
							cameraGO.GetComponent<AudioListener>().enabled = true;
						}
					}

					foreach(GameObject item in soldierOnHeliController.toDisableOnActivateSoldier)
					{
						item.SetActive(true);
					}

					foreach(GameObject item in soldierOnHeliController.toEnableOnActivateSoldier)
					{
						if(!item || item.name == "SoldierCommandsOnStandAlone")
							continue;
						item.SetActive(false);
					}

					Destroy(soldierOnHeliController.MobileTouchControllInstatiated);
					if(soldierOnHeliController.NewMobileControlHeli)
						soldierOnHeliController.NewMobileControlHeli.SetActive(true);
				}
				
				
				
				break;
			case "ButtonExitGame":
				
				if(isMultiplayer)
				{
					
				}
				else{
					// Single player returns to the scene at build index 0.
					SceneManager.LoadScene (0);
				}
				
				break;

			}
		}

		/// <summary>
		/// Returns false as soon as any enabled respawn system has an entry that wants respawning
		/// and has respawns left; all seven systems are checked the same way. For example, a tank
		/// entry with wantRespawnOnDestroy true and respawnTimes 1 keeps the game going, while
		/// respawnTimes 0 does not. With nothing left it returns true.
		/// </summary>
		private bool isGameOver(EnemiesControllerOnScene ec)
		{
			bool tmpRet = true;
			
			if(ec.isRespawnSystemAIPlaneEnambled)
			{
				foreach(EnemiesControllerOnScene.RespawnSystemAIPlane rsaip in ec.respawnSystemAIPlane)
				{
					if(rsaip.wantRespawnOnDestroy )
					{
						Debug.Log ("isGameOver plane : " + rsaip.respawnTimes);
						if(rsaip.respawnTimes > 0)
						{
							return false;
						}
					}
				}
			}
			
			if(ec.isRespawnSystemFlakEnambled)
			{
				foreach(EnemiesControllerOnScene.RespawnSystemFlak rsf in ec.respawnSystemFlak)
				{
					if(rsf.wantRespawnOnDestroy)
					{
						if(rsf.respawnTimes > 0)
						{
							return false;
						}
					}
				}
				
			}
			
			if(ec.isRespawnSystemHeliEnambled)
			{
				foreach(EnemiesControllerOnScene.RespawnSystemHelicopter rsh  in ec.respawnSystemHeli)
				{
					if(rsh.wantRespawnOnDestroy)
					{
						if(rsh.respawnTimes > 0)
						{
							return false;
						}
					}
				}		
				
			}
			
			if(ec.isRespawnSystemTankEnambled)
			{
				foreach(EnemiesControllerOnScene.RespawnSystemTank rst in ec.respawnSystemTank)
				{
					if(rst.wantRespawnOnDestroy)
					{
						if(rst.respawnTimes > 0)
						{
							return false;
						}
					}
				}	
				
			}
			
			if(ec.isRespawnSystemBoatEnambled)
			{
				foreach(EnemiesControllerOnScene.RespawnSystemBoat rsb in ec.respawnSystemBoat)
				{
					if(rsb.wantRespawnOnDestroy)
					{
						if(rsb.respawnTimes > 0)
						{
							return false;
						}
					}
				}
			}
			
			if(ec.isRespawnSystemTroopsSoldierBuilderEnambled)
			{
				foreach(EnemiesControllerOnScene.RespawnSystemTroopsSoldierBuilder rsbm in ec.respawnSystemTroopsSoldierBuilder)
				{
					if(rsbm.wantRespawnOnDestroy)
					{
						if(rsbm.respawnTimes > 0)
						{
							return false;
						}
					}
				}	
			}
			
			if(ec.isRespawnSystemTroopsSoldierRifleEnambled)
			{
				foreach(EnemiesControllerOnScene.RespawnSystemTroopsSoldierRifle rstsr in ec.respawnSystemTroopsSoldierRifle)
				{
					if(rstsr.wantRespawnOnDestroy)
					{
						if(rstsr.respawnTimes > 0)
						{
							return false;
						}
					}
				}	
			}

			Debug.Log ("isGameOver tmpRet : " + tmpRet);
			return tmpRet;
		}


	}
}
