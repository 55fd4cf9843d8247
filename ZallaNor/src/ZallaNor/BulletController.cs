/*
 * Moves a projectile from spawn to removal. Start sets its damage from BBCommonStaticData,
 * destroys it after 14 seconds, and for the timed type schedules executeTimedExplosion. When
 * autoFindTarget is set, FixedUpdate steers it toward targetToHit and, once it is within 50 flat
 * units, cancels the timed explosion and calls autoExplode. OnCollisionEnter spawns the hit
 * explosion, and for non-homing bullets it sends ApplyDamage to the root of an enemy-tagged
 * object. The spawned explosions carry ExplosionOnAir. Their explosionToPlayer flag is set here
 * right after Instantiate, before that component's Start reads it.
 */
using UnityEngine;
using galladex.utility;

namespace ZallaNor
{
    public class BulletController : MonoBehaviour
    {

        /// <summary>
        /// Direct bullets act only on collision. Timed bullets also spawn an explosion after
        /// shootTypeTimedSeconds.
        /// </summary>
        public enum ShootType
        {
            direct,
            timed
        }


        public ShootType shootType;

        public float shootTypeTimedSeconds = 2f;

        public GameObject explosionOnHit;
        public GameObject explosionOnTimed;

        public AudioClip explosionSound;

        /// <summary>
        /// Start overwrites this with BBCommonStaticData.playerBulletDamageToApplyOnHit, so the
        /// inspector value does not survive Start.
        /// </summary>
        public float damageToApplyOnHit = 0f;


        [HideInInspector]
        public bool autoFindTarget = false;

        [HideInInspector]
        public bool isEnemyBullet = false;


        [HideInInspector]
        public Transform targetToHit;

        [HideInInspector]
        public bool explodeLite = false;

        /// <summary>
        /// These are per-second rates. FixedUpdate scales them by the step time.
        /// </summary>
        private float targetFinderRoketRotationSpeed = 50f;
        private float targetFinderRoketmoveSpeed = 200f;

        void Start()
        {
            if (!autoFindTarget)
            {
                // Non-homing bullets hide their "Trail Left" child, so that child must exist under
                // this object.
                this.transform.Find("Trail Left").gameObject.SetActive(false);
            }

            this.damageToApplyOnHit = BBCommonStaticData.playerBulletDamageToApplyOnHit;
            Destroy(this.gameObject, 14f);

            switch (shootType)
            {

                case ShootType.timed:
                    this.Invoke("executeTimedExplosion", this.shootTypeTimedSeconds);
                    break;
            }
        }



        void FixedUpdate()
        {
            if (this.autoFindTarget)
            {
                if (this.transform)
                {
                    if (this.targetToHit)
                    {
                        // Slerp clamps its factor to 1. At a 0.02 s step, 50 × 0.02 = 1, so the
                        // bullet turns to face the target fully each step, then moves 200 × 0.02 =
                        // 4 units along its new forward.
                        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(this.targetToHit.position - this.transform.position), this.targetFinderRoketRotationSpeed * Time.deltaTime);
                        this.transform.position += this.transform.forward * this.targetFinderRoketmoveSpeed * Time.deltaTime;


                        // Flat distance ignores height, so a target 50 units or less away
                        // horizontally triggers the explosion even at a different altitude.
                        float distance = BBCommonStaticData.getDistance(this.targetToHit.position, this.transform.position, true);
                        if (distance < 50f)
                        {
                            // Cancelled so that the timed explosion cannot also fire for this
                            // bullet.
                            this.CancelInvoke("executeTimedExplosion");
                            this.autoExplode();
                        }
                    }
                }
            }
        }

        #region automatic explode if has target and is close
        void autoExplode()
        {
            GameObject explosion = Instantiate(this.explosionOnTimed, this.transform.position, Quaternion.identity);

            // The homing explosion always targets the player, whatever isEnemyBullet holds.
            explosion.GetComponent<ExplosionOnAir>().explosionToPlayer = true;
            GameObject soundRunTime = GameObject.Find("SoundRunTime");

            // The runtime sound is spawned only when no active object named SoundRunTime is found.
            if (!soundRunTime)
            {
                BBCommonStaticData.executeRunTimeSound(Resources.Load("TankExplosion") as AudioClip, this.transform.position);
            }

            Destroy(explosion, 3f);
            Destroy(this.gameObject);
        }
        #endregion



        //------------------------------
        void executeTimedExplosion()
        {

            // The bullet is not destroyed here. It stays until a collision or its 14 second limit.
            GetComponent<AudioSource>().PlayOneShot(explosionSound);
            GameObject explosion = null;
            if (explodeLite)
            {
                explosion = Instantiate(Resources.Load("ExplosionMobileDamageApply"), this.transform.position, Quaternion.identity) as GameObject;
            }
            else
            {
                explosion = Instantiate(this.explosionOnTimed, this.transform.position, Quaternion.identity);
            }

            // Enemy bullets make the explosion hurt Player-tagged colliders, and player bullets
            // make it hurt enemy-tagged ones, when ExplosionOnAir uses its default mode.
            explosion.GetComponent<ExplosionOnAir>().explosionToPlayer = isEnemyBullet;
            Destroy(explosion, 3f);
        }

        void OnCollisionEnter(Collision collision)
        {

            if (this.autoFindTarget)
            {


                // Homing rockets ignore colliders whose name contains "Bullet" and keep flying.
                if (collision.collider.name.Contains("Bullet"))
                {
                    return;
                }

                // This path sends no ApplyDamage itself.
                GameObject explosion = Instantiate(this.explosionOnHit, this.transform.position, Quaternion.identity);

                Destroy(explosion, 3f);


                Destroy(this.gameObject);
            }
            else
            {

                GameObject explosion = Instantiate(this.explosionOnHit, this.transform.position, Quaternion.identity);

                Destroy(explosion, 3f);
                GetComponent<AudioSource>().PlayOneShot(explosionSound);
                switch (collision.collider.gameObject.tag)
                {

                    case "enemy":

                        // Damage is sent to the root, so hits on child colliders still reach the
                        // enemy's script. A root without ApplyDamage is ignored.
                        collision.collider.transform.root.gameObject.SendMessage("ApplyDamage", this.damageToApplyOnHit, SendMessageOptions.DontRequireReceiver);

                        break;

                    // Props and untagged objects only get the visual and sound.
                    case "enemyProps":

                        break;


                }
                // Runs for every tag, so the bullet is removed after any collision.
                Destroy(this.gameObject);
            }
        }
    }
}
