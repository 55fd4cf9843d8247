 /*
  * Keeps one hidden, frozen rocket clone as a child and fires it on Fire1. Shot reveals that
  * rocket, sets Activate, unparents it and starts Reload_. Two seconds later Reload_ spawns the
  * next hidden rocket and sets CanShoot again. CanShoot blocks firing until that reload finishes,
  * while _rateofSpeed enforces a minimum delay between shots.
  */
 using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
namespace GallaDex.FPSSoldierOnHeli
{
	public class RocketLauncher : MonoBehaviour {
	
		public Transform _RocketLauncher;
		public Transform RocketRespawn;
		public Transform rocket;
		public int rpgmode;
		float rpgreload1;
		public AudioClip Reloaded;
		public AudioClip Shoot;
		public float RateOfSpeed = 0.5f;
		public bool CanShoot;
		float _rateofSpeed;
	
		public AnimationClip _Idle;
		public AnimationClip _Reload;
		public AnimationClip _Shoot;
		
		string _idle_;
		string _reload_;
		string _shoot_;
		
		public Transform camera1;
		// Use this for initialization
		void Start () {
			Transform newrocket =  Instantiate(rocket, RocketRespawn.position , RocketRespawn.rotation);
			newrocket.parent = _RocketLauncher;
			newrocket.GetComponent<MeshRenderer>().enabled =false;
			newrocket.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

			CanShoot = true;
		}
		
		void OnEnable () {
				// Two seconds after enabling, a missing rocket child triggers Reload_, so the
				// first shot can come about four seconds after enable.
				Invoke ("checkForRocket", 2);
		}

		void checkForRocket()
		{
			// Instantiate adds a (Clone) suffix to names, so this finds a child made from a prefab
			// named rocket; it searches only this transform's direct children.
			Transform findrocket = transform.Find("rocket(Clone)");
			
			if(findrocket != null)
			{
					//nothing happen
			}
			else {
				StartCoroutine(Reload_());
			}
		}

		// Update is called once per frame
		void Update () {

			_idle_ = _Idle.name;
			_reload_ = _Reload.name;
			_shoot_ = _Shoot.name;
			// The timer stops growing once it passes RateOfSpeed, and Shot resets it to 0; with
			// 0.5, Fire1 works again after just over half a second.
			if(_rateofSpeed <= RateOfSpeed)
			{
			_rateofSpeed +=  Time.deltaTime;
			}

		if(rpgmode == 0)
		{
				GetComponent<Animation>().CrossFade(_idle_);
		}

			if(CrossPlatformInputManager.GetButtonDown("Fire1") & _rateofSpeed > RateOfSpeed & rpgmode == 0)
			{
					Shot ();
			}

			if(rpgmode == 4)
			{
				rpgreload1 += Time.deltaTime;
			}
			// The timer only counts up while rpgmode is 4; once it passes the reload clip's
			// length, the launcher returns to mode 0 and gets a new rocket child.
			if(rpgreload1 > GetComponent<Animation>()[_reload_].length)
			{
				rpgreload1 = 0;
				rpgmode = 0;
				Transform newrocket =  Instantiate(rocket, RocketRespawn.position , RocketRespawn.rotation);
			newrocket.parent = _RocketLauncher;
			
				Reload();
			}
		
		}

	IEnumerator Reload_()
	{
			yield return new WaitForSeconds(2);
			
			if(gameObject.activeSelf)
			{
				Transform newrocket =  Instantiate(rocket, RocketRespawn.position , RocketRespawn.rotation);
				newrocket.parent = _RocketLauncher;
				newrocket.GetComponent<MeshRenderer>().enabled =false;
			newrocket.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			
				CanShoot = true;
				fakeProjectile.SetActive(true);
			}
	
	}

		public GameObject fakeProjectile;

	public void Shot()
	{
			if(CanShoot)
			{
				CanShoot = false;
			//PROJECTILE
			Transform findrocket = transform.Find("rocket(Clone)");
			
			if(findrocket != null)
			{
					fakeProjectile.SetActive(false);
				GetComponent<AudioSource>().PlayOneShot(Shoot);
				GetComponent<Animation>().Play(_shoot_);
				findrocket.GetComponent<MeshRenderer>().enabled = true;
					findrocket.GetComponent<Rocket>().Activate = true;
					findrocket.parent = null;
					StartCoroutine(Reload_());
					
					_rateofSpeed = 0;

			}  else {
					StartCoroutine(Reload_());
			}
		
		}

	}

	public void Reload()
	{


	}

}

}
