/*
 * Manages the player's cameras: in 3D, Cameras[0] is a shared follow camera aimed at this object
 * and the C key cycles through the Cameras array; in 2D, the follow camera is turned off and
 * camera2D is used instead. Each 3D switch disables every camera before enabling one, so at most
 * one entry stays active. MUI_changeCamera_toEnemy borrows Cameras[0] to follow enemy-tagged
 * objects in turn, and the next MUI_changeCamera call returns to the camera recorded before that.
 * changeCameraBeforeDIE goes back to the follow camera and can pass restartLevel on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace ZallaNor
{
	public class BBCamerasControl : MonoBehaviour
	{
		public bool is2DGame;

		public bool keepHudInstrumentAlways = true;

		public GameObject[] Cameras;
		public int totCameras = 3;
		int currentCamera;
		public GameObject heliHUDInstruments;
		Vector3 cameraFollowStartPos;
		Quaternion cameraFollowStartRot;

		NewSmoothFollow _NSF;
		public Camera camera2D;

		IEnumerator Start ()
		{
			if (is2DGame == true) 
			{
				//...2D mode
				if(camera2D==null)
					camera2D=GameObject.Find("camera2D").GetComponent<Camera>();
				
				if(Cameras[0]==null)
					Cameras[0]=GameObject.Find("SharedCameraFollow");
				
				Cameras[0].SetActive (false);
			}else
			{
				//...3D mode
				if(Cameras[0]==null)
					Cameras[0]=GameObject.Find("SharedCameraFollow");
				
				if(Cameras[0].activeSelf)
				{	
				}else
				{
					foreach(var thisC in Cameras)
					{
						if(thisC!=null)
						thisC.SetActive(false);
					}
					Cameras[0].SetActive(true);
				}
				
				_NSF = Cameras [0].GetComponent<NewSmoothFollow> ();
				_NSF.target = this.transform;
								
				Cameras[0].SetActive (true);
				// This recorded pose is what executeChange puts the follow camera back to after
				// clearing its target.
				cameraFollowStartPos = Cameras[0].transform.position;
				cameraFollowStartRot = Cameras[0].transform.rotation;
			}

			yield return new WaitForSeconds (2f);
			if(!keepHudInstrumentAlways)
			{
				heliHUDInstruments.SetActive (false);
			}
		}

		void Update ()
		{
			if (is2DGame == false) 
			{
				if (Input.GetKeyDown (KeyCode.C)) 
				{
					MUI_changeCamera ();
					
				}
			}
		}
		
		int lastViewEnemyIdx=0;
		int lastUsedCamera;
		bool usedCameraOnEnemy;

		void MUI_changeCamera_toEnemy()
		{
			usedCameraOnEnemy=true;
			lastUsedCamera=currentCamera;
			GameObject[] GOenemies=  GameObject.FindGameObjectsWithTag("enemy");						

			if(GOenemies.Length>0)
			{
				// Once the index passes the last enemy it is only reset, so that call changes
				// nothing; with two enemies, calls show enemy 0, enemy 1, nothing, then enemy 0
				// again.
				if(lastViewEnemyIdx<GOenemies.Length)
				{
				foreach(var thisC in Cameras)
				{
					if(thisC!=null)
					thisC.SetActive(false);
				}
				Cameras[0].SetActive(true);

				Cameras[0].GetComponent<NewSmoothFollow>().target=GOenemies[lastViewEnemyIdx].transform;
				lastViewEnemyIdx++;

				}else
				{
				lastViewEnemyIdx=0;
				}
			}

			
		}

		void MUI_changeCamera ()
		{
			if(is2DGame == false)
			{
				if(usedCameraOnEnemy)
				{
				Cameras[0].GetComponent<NewSmoothFollow>().target=this.transform;
        		foreach(var thisC in Cameras)
				{
				if(thisC!=null)
				thisC.SetActive(false);
				}
				if(Cameras[lastUsedCamera]!=null)
				Cameras[lastUsedCamera].SetActive(true);
				currentCamera=lastUsedCamera;
				usedCameraOnEnemy=false;
				}else
				{
				currentCamera++;
				// The wrap uses totCameras, not the array length; with totCameras 3 the index runs
				// 0, 1, 2, 0.
				if(currentCamera==totCameras)currentCamera=0;

				foreach(var thisC in Cameras)
				{
				if(thisC!=null)
				thisC.SetActive(false);
				}
				if(Cameras[currentCamera]!=null)
				Cameras[currentCamera].SetActive(true);
				}

				// Index 3 is reached only when totCameras is above 3; there the cameraAIM message
				// turns aiming on and the HUD is shown, while any other index turns aiming off.
				if (currentCamera==3) 
				{
					this.gameObject.SendMessage("cameraAIM",true,SendMessageOptions.DontRequireReceiver);
					if(heliHUDInstruments)
					{
						heliHUDInstruments.SetActive (true);
					}
				} else 
				{
					if(!keepHudInstrumentAlways)
					{
					heliHUDInstruments.SetActive (false);
					}
					this.gameObject.SendMessage("cameraAIM",false,SendMessageOptions.DontRequireReceiver);
				}
			}
		}

	
	void changeCameraBeforeDIE(bool wantRestartScene=false)
	{
		if(is2DGame == false)
		{

			//...3D mode
			if (Cameras != null) 
			{
			
			foreach (var camera in Cameras) 
			{
				if(camera!=null)
				camera.SetActive(false);
			}

			}
			if(Cameras[0]!=null)
			Cameras [0].SetActive (true);

			//...Esegui un reset del gioco
			if(wantRestartScene)
			_NSF.gameObject.SendMessage("restartLevel");

		}else
		{
			//...2D mode
			
			this.camera2D.gameObject.SendMessage("restartLevel");
		}

		
	}
	IEnumerator executeChange ()
	{
		yield return new WaitForSeconds (1f);
		
		if(_NSF!=null)
		_NSF.target = null;
		
		if(Cameras[0]!=null)
		Cameras [0].transform.position = cameraFollowStartPos;
		
		if(Cameras[0]!=null)
		Cameras [0].transform.rotation = cameraFollowStartRot;
	}
}

}
