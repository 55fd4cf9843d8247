/*
 * Tracks the helicopter's health and death. ApplyDamage lowers either the multiplayer or the
 * single player life and mirrors it on a HUD slider found by name at Start. A life below zero, or
 * in single player a collision faster than collisionFactor, sets isDestroying and runs
 * executeDestoy. A five second spawn grace, an active shield and, optionally, low altitude all
 * block damage. gotShieldRequest is handed the HUD button and toggles a shield with limited uses,
 * which a once-a-second countdown switches off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ZallaNor
{
public class BBHeliDamageControl : MonoBehaviour {

	public bool automaticallyRestartOnPlayerDie = true;
	public bool doNotGetDamageOnTakeOff = true;
	
	public float collisionFactor = 1;
	
	public GameObject selfExplosion;
	public AudioClip explSound;

	[HideInInspector]
	public bool isDestroying;

	[HideInInspector]
	public float multiplayerLife = 100f;

	[HideInInspector]
	public float singlePlayerLife = 30f;

	public GameObject inJuredFire;

	public GameObject[] ToHideOnDestroy;
	public GameObject[] ToActivateOnDestroy;
	public GameObject[] ToDetachAndAddRigidBody;
	public GameObject[] ToDestroyOnDestroy;
	
	public GameObject PlayerUiPrefab;
	public Slider SliderPlayerDamage;

	public GameObject shieldGo;

	int shieldCountDown = 10;
	/// <summary>
	/// Shield activations left; each activation spends one, and at zero the next request disables
	/// the button.
	/// </summary>
	int AvaiableUseShild = 6;
	bool isShieldOn;
	Text TextShieldCountDown;
	Button ButtonShield;
	Image ImageCanActivateShield;
	Text TextAvaiableUseShild;
	
	/// <summary>
	/// While true, ApplyDamage and OnCollisionEnter ignore everything; Start sets it and clears it
	/// five seconds later.
	/// </summary>
	bool justInstantiated = true;
	
	void freeJustInstantiated() {
		justInstantiated = false;
	}

	/// <summary>
	/// Called once a second from activation; it shows the count and then decrements it, so from 10
	/// it shows 10 down to 0 and ends on the eleventh call, restoring the button and dropping the
	/// shield.
	/// </summary>
	void shieldCountDownController() {
		TextShieldCountDown.text = shieldCountDown.ToString();
		shieldCountDown--;
		if(shieldCountDown < 0) {
			CancelInvoke("shieldCountDownController");
			ButtonShield.interactable = true;
			ButtonShield.gameObject.GetComponent<SelmeBex.GameManagement.GallaDexSendMessage>().enabled = true;
			shieldCountDown = 10;
			shieldGo.SetActive(false);
			isShieldOn = false;
			ImageCanActivateShield.color = Color.red;
		}
	}

	/// <summary>
	/// The lookups run only while the cached fields are unset, so later calls reuse the parts of
	/// the first button object.
	/// </summary>
	void gotShieldRequest(GameObject _go) {

		if(!TextShieldCountDown)
			TextShieldCountDown = _go.transform.Find("TextShieldCountDown").GetComponent<Text>();

		if(!ButtonShield)
			ButtonShield = _go.GetComponent<Button>();
		
		if(!ImageCanActivateShield)
			ImageCanActivateShield = _go.transform.Find("ImageCanActivateShield").GetComponent<Image>();

		if(!TextAvaiableUseShild)
			TextAvaiableUseShild = _go.transform.Find("TextAvaiableUseShild").GetComponent<Text>();

		// Switching the shield off early leaves the countdown running, so the button stays
		// disabled until the countdown ends.
		if(shieldGo.activeSelf) {
			ImageCanActivateShield.color = Color.red;
			shieldGo.SetActive(false);
			isShieldOn = false;
		} else {
			if(AvaiableUseShild < 1) {
				ButtonShield.interactable = false;
				ButtonShield.gameObject.GetComponent<SelmeBex.GameManagement.GallaDexSendMessage>().enabled = false;
				return;
			}
			_go.transform.Find("ImageAvaiableShield").GetComponent<Image>().enabled = true;

			ImageCanActivateShield.color = Color.green;
			shieldGo.SetActive(true);
			isShieldOn = true;
			ButtonShield.interactable = false;
			ButtonShield.gameObject.GetComponent<SelmeBex.GameManagement.GallaDexSendMessage>().enabled = false;
			InvokeRepeating("shieldCountDownController", 1f, 1f);

			AvaiableUseShild--;
			TextAvaiableUseShild.text = AvaiableUseShild.ToString();
		}
	}

	
	void Start () {

		GameObject sliderGO = GameObject.Find("SliderPlayerDamage");
		if(sliderGO) {
			print("singlePlayerLife >>>>>>>>>>>> : " + singlePlayerLife);
			SliderPlayerDamage = sliderGO.GetComponent<Slider>();
			if(GetComponent<BBHelicopterScript>().isMultiplayer) {
				SliderPlayerDamage.value = multiplayerLife;
			} else {
				SliderPlayerDamage.value = singlePlayerLife;
			}
		}
		isDestroying = false;
		justInstantiated = true;
		Invoke("freeJustInstantiated", 5f);
	}

	

	/// <summary>
	/// Game-over sequence: shows the ad on Android, removes every object tagged "enemy", applies the four
	/// object lists, then explodes and either restarts the camera or reports death.
	/// </summary>
	void executeDestoy() {

		print("----------------------gameover-----------------------------");
		ShowAD();

		GetComponent<AudioSource>().enabled = false;

		
		GameObject[] enemyes = GameObject.FindGameObjectsWithTag("enemy");
		foreach(GameObject g in enemyes) {
			Destroy(g);
		}
		
		foreach(GameObject g in ToHideOnDestroy) {
			g.SetActive(false);
		}

		foreach(GameObject g in ToActivateOnDestroy) {
			g.SetActive(true);
		}
		
		foreach(GameObject g in ToDetachAndAddRigidBody) {
			g.transform.parent = null;
		}
		
		foreach(GameObject g in ToDestroyOnDestroy) {
			Destroy(g);
		}
		
		if(explSound != null) {
			GetComponent<AudioSource>().PlayOneShot(explSound);
		}
		
		if(selfExplosion != null) {
			GameObject ps
				 = Instantiate(selfExplosion, transform.position, Quaternion.identity);
			var main = ps.GetComponent<ParticleSystem>().main;
			main.startSizeMultiplier = 10f;
		}
		
		if(automaticallyRestartOnPlayerDie) {
			gameObject.SendMessage("changeCameraBeforeDIE", automaticallyRestartOnPlayerDie, SendMessageOptions.DontRequireReceiver);
		} else {
			
			SendMessage("gotPlayerDieOnGCOnHeli", SendMessageOptions.DontRequireReceiver);
		}
	}

	void ApplyDamage(float dam) {
		
		
		// Damage is dropped while shielded, while dying, during the spawn grace, and below 10
		// units of altitude when doNotGetDamageOnTakeOff is set.
		if(isShieldOn) return;
		if(isDestroying) return;		
		if(justInstantiated) return;
		if(doNotGetDamageOnTakeOff) {
			if(GetComponent<BBHelicopterScript>().altitude < 10f) {
				return;
			}
		}
		
		
		
		// In multiplayer the damage is taken from the multiplayer life, which the slider starts from.
		float life;
		if(GetComponent<BBHelicopterScript>().isMultiplayer) {
			life = multiplayerLife-=dam;
		} else {
			life = singlePlayerLife-=dam;
		}
		SliderPlayerDamage.value = life;
		
		// Death needs life strictly below zero: with 30 life and hits of 5, the sixth hit leaves 0
		// and only the seventh, at -5, destroys.
		if(life < 0) {
			isDestroying = true;
			executeDestoy();
			
		}

		// This check runs after the death check, so it is also reached on the fatal hit.
		if(life < 3)
			inJuredFire.SetActive(true);
		
		
	}

    void OnCollisionEnter(Collision collision)
    {
    	if(justInstantiated) return;

		if(GetComponent<BBHelicopterScript>().isMultiplayer) return;

    	
		if(collision.collider.tag == "missile") return;
    	
    	if(isDestroying)
    		return;
    	

      	// Any contact faster than collisionFactor kills at once, whatever life remains; with the
      	// default of 1, a relative speed of 1.5 is fatal.
      	if(collision.relativeVelocity.magnitude > collisionFactor) {
       		isDestroying = true;
       		// Here the camera message is sent when automatic restart is off; with it on,
       		// executeDestoy sends it.
       		if(!automaticallyRestartOnPlayerDie)
       			gameObject.SendMessage("changeCameraBeforeDIE", automaticallyRestartOnPlayerDie, SendMessageOptions.DontRequireReceiver);
       		executeDestoy();
       		
       		// Within this class, only this crash path schedules removal of the helicopter, 4.5
       		// seconds later.
       		Destroy(gameObject, 4.5f);
      	}
    }

    /// <summary>
    /// Only works on Android, where it calls ShowAD on the current Unity activity; elsewhere it
    /// does nothing.
    /// </summary>
    public void ShowAD() {
		print("显示广告");  
		if(Application.platform != RuntimePlatform.Android) return;
		// The using blocks release both Java handles right after the call.
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				//调用Java方法  
				jo.Call("ShowAD");  
			}
		}
	} 
  }
}
