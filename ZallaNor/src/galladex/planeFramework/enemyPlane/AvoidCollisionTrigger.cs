using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace galladex.planeFramework.enemyPlane
{
    public class AvoidCollisionTrigger : MonoBehaviour
    {
        BBPlaneController pc;
        BBPlaneAIController pac;
        private float startingSpeedMultip;
        int enemiesInside;

        /// <summary>
        /// The root components are cached only after 1 s. A trigger before then is ignored.
        /// </summary>
        IEnumerator Start()
        {

            yield return new WaitForSeconds(1f);
            pc = transform.root.gameObject.GetComponent<BBPlaneController>();
            pac = transform.root.gameObject.GetComponent<BBPlaneAIController>();

            // Kept so the exit event can restore the kamikaze multiplier after braking set it to
            // 1.
            startingSpeedMultip = pac.speedMultiplierFactorOnKamikazeAttak;
        }
        /// <summary>
        /// Brakes while any "enemy" collider is inside and lets go when the last one leaves.
        /// Kamikaze mode also drops the dive multiplier to 1.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {

            if (other.tag != "enemy")
                return;
            enemiesInside++;
            if (!pac)
                return;
            if (pac.isKamikazeMode)
            {
                pc.AirBrakes = true;
                pac.speedMultiplierFactorOnKamikazeAttak = 1;
            }
            else
            {
                pc.AirBrakes = true;
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.tag != "enemy")
                return;
            enemiesInside--;
            if (!pac || enemiesInside > 0)
                return;
            if (pac.isKamikazeMode)
            {
                pc.AirBrakes = false;
                pac.speedMultiplierFactorOnKamikazeAttak = startingSpeedMultip;
            }
            else
            {
                pc.AirBrakes = false;
            }
        }


    }
}
