/*
 * Drives the machine gun. While the gun is active and allowed, each shot spends a bullet from the
 * stock read at Start, plays sound and muzzle particles and casts a ray from the emitter. A hit
 * spawns an impact and sends ApplyDamage upward, and a hit on the destructible tag blows that
 * object up. Messages set the held-fire flag and the aim overlay that OnGUI draws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ZallaNor
{
public class BBHeliWeapons : MonoBehaviour {
	
	public float damage = 5f;
	public float applyDamageOnMultiplayer = 2f;
	
	public GameObject gun_Emitter_Object;
	public ParticleSystem emitterParticle;
	public float weapon_Fire_Delay;
	public GameObject bullet_Impact_Prefab;
	
	public string objectDestructibleTag = "destructible";
	
	float weapon_Fire_Timer;
	public bool isMachineGunActive;
	public bool canShoot;
	
	/// <summary>
	/// Held state of the on-screen fire button; the b key fires only on the frame it is pressed,
	/// while this flag keeps firing each time the delay allows.
	/// </summary>
	bool MUIShoot = false;
	
	public GameObject smoke;
	public GameObject bigExplosion;
	
	[Header("Setted Automatically")]
	public int avaiableBullets;
	Text TextOnButton_ShootBullet;

	public Texture2D _aimTEX;
	bool _enableAIM;

	bool isMultiplayer;
	
	void gotMachineGunShootUP()
	{
		MUIShoot = false;
	}
	
	void gotMachineGunShootDOWN()
	{
		MUIShoot = true;
	}
	
	void Start() {
		emitterParticle.Stop();
		
		avaiableBullets = WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.Bullets);
		GameObject hudButton = GameObject.Find("Button_ShootBullet_OnHUD");
		if(hudButton) {
			TextOnButton_ShootBullet = hudButton.transform.Find("Text").GetComponent<Text>();
			TextOnButton_ShootBullet.text = avaiableBullets.ToString();
		}
	}
	
	void Update () {
		if(!isMachineGunActive) return;
		if(!canShoot) return;
			
		
		if(avaiableBullets > 0) {
			if(Input.GetKeyDown("b") || MUIShoot) {
				// The timer grows each frame while bullets remain and is reset on each shot; with
				// a delay of 0.1 at 60 frames a second, held fire shoots about every sixth frame.
				if(weapon_Fire_Timer >= weapon_Fire_Delay) {
					weapon_Fire_Timer = 0;
					
					avaiableBullets--;
					int achieveValue = 0;
					WeponsAndFeaturesController.setRemoveAchieveValue(1, WeponsAndFeaturesController.RequestValueType.Bullets, out achieveValue);
					if(TextOnButton_ShootBullet) {
						TextOnButton_ShootBullet.text = achieveValue.ToString();
					}
					
					if(!gun_Emitter_Object.GetComponent<AudioSource>().isPlaying) {
						gun_Emitter_Object.GetComponent<AudioSource>().Play();
					}
					
					emitterParticle.Play();
					
					RaycastHit hit;
					
					if(Physics.Raycast(gun_Emitter_Object.transform.position, gun_Emitter_Object.transform.forward, out hit)) {
						
						// In multiplayer no impact is spawned and no damage is sent from here.
						if(isMultiplayer) {
						
						} else {
						
							GameObject go = Instantiate(bullet_Impact_Prefab, hit.point, Quaternion.LookRotation(hit.normal));
							Destroy(go, 2);
							hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
						
						}
						
						// Checked for every hit in both modes; the hit object is destroyed after
						// smoke and an explosion are spawned at its position.
						if(hit.collider.tag == objectDestructibleTag) {
							Instantiate(smoke, hit.collider.gameObject.transform.position, Quaternion.identity);
							Instantiate(bigExplosion, hit.collider.gameObject.transform.position, Quaternion.identity);
							Destroy(hit.collider.gameObject);
						}
					}
				}
				
			} else {
				if(emitterParticle.isPlaying)
					emitterParticle.Stop();
			}
			
			weapon_Fire_Timer += Time.deltaTime;
		} else {
			// With the stock empty, this message is requested every frame while the gun is active
			// and allowed.
			GetComponent<BBHelicopterScript>().showMessageInfo("Your Bullets Are Over...");
		}
		
		
		
	}
	
	void _canShoot(bool canS) {
		canShoot = canS;
	}
	
	
	void OnGUI() {
		if(_enableAIM) {
			// The 100 by 100 aim texture is offset by half its size, so it is centred on the
			// screen.
			GUI.DrawTexture (new Rect (Screen.width / 2-50, Screen.height / 2-50,100,100), _aimTEX, ScaleMode.ScaleToFit);
		}
	}

	void cameraAIM(bool isAIM) {

		if(isAIM) {
			_enableAIM = true;
		} else {
			_enableAIM = false;
		}

	}
}
}
