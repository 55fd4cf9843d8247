/*
 * Fires bombs from a limited stock, using either the X key or the HUD handler MUI_Bomb, which
 * holds the checks both paths share. An accepted shot starts the GunFire coroutine unless the
 * sibling BBHelicopterScript reports multiplayer. It then lowers both the local count and the
 * count held by WeponsAndFeaturesController. bombFired stays true for the whole launch delay, so a
 * second request cannot overlap it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace ZallaNor
{
	public class BBBombLauncher : MonoBehaviour 
	{
		public bool canShoot = true;
		public GameObject bomb;
		public AudioClip bombSound;
		public GameObject bombLaunchPoint;


        public bool isLaucherActive;
        bool bombFired;

        public int avaiableBombs;

        Text TextOnButton_ShootBombs;

       
        void Start ()
		{

            // The starting stock comes from the store; the HUD label is set only if an object
            // named ButtonShootBombOnHud exists with a child named Text.
            avaiableBombs = WeponsAndFeaturesController.getAchieveValue(WeponsAndFeaturesController.RequestValueType.Bomb);

            GameObject hudButtonShootBomb = GameObject.Find("ButtonShootBombOnHud");
            if (hudButtonShootBomb)
            {
                TextOnButton_ShootBombs = hudButtonShootBomb.transform.Find("Text").GetComponent<Text>();
                TextOnButton_ShootBombs.text = avaiableBombs.ToString();
            }
            
		}
		
		
		void Update ()
		{
			// The keyboard path spends stock as the HUD button does.
			if (Input.GetKeyDown ("x") && canShoot && isLaucherActive && bombFired==false) 
			{
			MUI_Bomb ();
			}
		}
	

	IEnumerator GunFire ()
	{
        bombFired = true;

           yield return new WaitForSeconds (0.4f);

			Instantiate (bomb, bombLaunchPoint.transform.position, transform.rotation);
			// The volume scale is the inverse of the source volume, so the two multiply to 1 for
			// this clip.
			GetComponent<AudioSource> ().PlayOneShot (bombSound, 1f / GetComponent<AudioSource> ().volume);

          bombFired = false;
       
    }

    //... Event ICanShootWeapon
	void _canShoot (bool canS)
	{
		this.canShoot = canS;
	}

        //Hud Button
        void MUI_Bomb ()
		{

            if (avaiableBombs>0)
            {
                if (canShoot && isLaucherActive && bombFired == false)
                {
                    // In multiplayer nothing is launched here, yet the stock is still spent below.
                    if(GetComponent<BBHelicopterScript>().isMultiplayer)
			        {
			        }else
			        {
				        StartCoroutine (GunFire());
			        }
			        
			        avaiableBombs--;
                
                    int achieveValue = 0;
                    // The HUD, when its button exists, shows the value reported back by the store,
                    // not the local counter.
                    WeponsAndFeaturesController.setRemoveAchieveValue(1, WeponsAndFeaturesController.RequestValueType.Bomb, out achieveValue);
                    if (TextOnButton_ShootBombs)
                        TextOnButton_ShootBombs.text = achieveValue.ToString();
                }

            }else
            {
                // Needs a BBHelicopterScript on the same object, as the multiplayer check above
                // does.
                GetComponent<BBHelicopterScript>().showMessageInfo("Your Bombs are Over...");
            }
		}
	}
}
