/*
 * Applies one burst of area damage when it starts, then removes itself after autodestroyInSeconds.
 * Start picks one mode. With customControlled, it hits colliders whose name contains
 * customNameToFind. With isToSoldierExplosion, it hits everything not tagged Player or enemy,
 * using a fixed radius and damage of 20. Otherwise radius and damage come from BBCommonStaticData,
 * and explosionToPlayer picks the tag. In every mode damage falls off linearly with distance, and
 * each matching collider gets its own ApplyDamage message.
 */
using galladex.utility;
using UnityEngine;
using System.Collections;

namespace ZallaNor
{
    public class ExplosionOnAir : MonoBehaviour
    {

        public float radiusImpact = 100f;
        public float damage = 10f;

        [HideInInspector]
        public bool explosionToPlayer = false;

        [HideInInspector]
        public bool customControlled = false;

        [HideInInspector]
        public string customNameToFind = "flak";

        /// <summary>
        /// Checked only when customControlled is false.
        /// </summary>
        public bool isToSoldierExplosion = false;

        public float autodestroyInSeconds = 20f;


        private void autodestroy()
        {

            Destroy(this.gameObject);
        }

        /// <summary>
        /// Nothing is yielded before yield break, so the whole damage pass runs in the first call
        /// to Start.
        /// </summary>
        IEnumerator Start()
        {
            Invoke("autodestroy", autodestroyInSeconds);
            if (customControlled)
            {
                Collider[] colls = Physics.OverlapSphere(this.transform.position, radiusImpact);
                foreach (Collider c in colls)
                {
                    if (c.name.Contains(customNameToFind))
                    {
                        Debug.Log("*************************** : " + c.name + " : " + customNameToFind);
                        float dist = (this.transform.position - c.transform.position).magnitude;
                        // For example, radius 100, damage 10 and a collider 30 units away give 10
                        // × 0.7 = 7. Distance is measured to the collider's transform, not its
                        // surface.
                        float valueFactorized = 1f - (dist / radiusImpact);

                        // SendMessageUpwards also reaches scripts on the collider's parents.
                        c.gameObject.SendMessageUpwards("ApplyDamage", damage * valueFactorized, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            else if (isToSoldierExplosion)
            {
                this.radiusImpact = 20f;
                this.damage = 20f;
                Collider[] colls = Physics.OverlapSphere(this.transform.position, radiusImpact);
                foreach (Collider c in colls)
                {
                    if (!(c.tag.Equals("Player") || c.tag.Equals("enemy")))
                    {

                        float dist = (this.transform.position - c.transform.position).magnitude;
                        float valueFactorized = 1f - (dist / radiusImpact);
                        // Hits of 1 or less are skipped. With radius 20 and damage 20, that drops
                        // anything 19 units away or farther.
                        if (damage * valueFactorized > 1f)
                        {
                            c.gameObject.SendMessage("ApplyDamage", damage * valueFactorized, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            else
            {
                this.radiusImpact = BBCommonStaticData.explosionOnAirRadiusImpact;
                this.damage = BBCommonStaticData.explosionOnAirDamageFactor;
                string tagToFind = (explosionToPlayer) ? "Player" : "enemy";
                Collider[] colls = Physics.OverlapSphere(this.transform.position, radiusImpact);
                foreach (Collider c in colls)
                {
                    if (c.tag == tagToFind)
                    {

                        float dist = (this.transform.position - c.transform.position).magnitude;
                        float valueFactorized = 1f - (dist / radiusImpact);
                        if (damage * valueFactorized > 1f)
                        {
                            c.gameObject.SendMessage("ApplyDamage", damage * valueFactorized, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            yield break;
        }


    }
}
