/*
 * Moves an enemy or player bomb or rocket once movement is switched on, and turns its collisions
 * into damage, explosion effects and removal of the projectile. A non-player projectile either
 * homes on targetToHit or flies straight along its local forward axis. A player projectile moves
 * only when homing is enabled. Contact with an object tagged water switches movement on and shows
 * the tail effect. Damage reaches the hit object and its parents through
 * SendMessageUpwards("ApplyDamage", ...), and every projectile destroys itself after 30 s if
 * nothing else removes it first.
 */
using UnityEngine;
using galladex.utility;
using ZallaNor;

namespace galladex.planeFramework.enemyPlane
{
    public class BombController : MonoBehaviour
    {

        /// <summary>
        /// Gate for all movement in FixedUpdate; this class sets it true only on a water contact,
        /// but it is public so other scripts may set it too.
        /// </summary>
        [HideInInspector()]
        public bool canMove;
        public float bombSpeedOnWater = 10;
        /// <summary>
        /// Stops the playerShip branch from applying damage twice when a second contact arrives
        /// before the deferred Destroy takes effect.
        /// </summary>
        bool shipHitted = false;
        public GameObject explosionOnHit;
        public AudioClip soundOnHit;
        public GameObject tailEffect;
        public bool isOnSeaBattle;
        /// <summary>
        /// Same single-hit guard for the default collision branch.
        /// </summary>
        bool isExplosed = false;
        public bool useTargetFinder = false;
        Transform myTransform;
        [HideInInspector()]
        public Transform targetToHit;

        [HideInInspector()]
        public float targetFinderRoketRotationSpeed = 20;
        [HideInInspector()]
        public float targetFinderRoketmoveSpeed = 20;
        public float targetFinderRoketDamageToApply = 20f;
        public bool isPlayerBomb = false;

        void Start()
        {
            // The Inspector value is always replaced here by the shared enemy rocket damage, so
            // any value set before Start is lost.
            targetFinderRoketDamageToApply = BBCommonStaticData.enemyRoketDamageToApply;
            myTransform = this.transform;

            // Lifetime cap so projectiles that never hit anything do not pile up in the scene.
            Destroy(gameObject, 30f);

        }

        void FixedUpdate()
        {
            if (!isPlayerBomb)
            {
                if (canMove)
                {
                    if (useTargetFinder)
                    {
                        // With homing on but no target, the projectile stays where it is for this
                        // step until a target is assigned.
                        if (!targetToHit)
                        {
                            return;
                        }
                        // Slerp uses speed times the fixed step as its fraction, e.g. 20 × 0.02 =
                        // 0.4, so each step covers 40% of the remaining turn; a product of 1 or
                        // more snaps straight at the target.
                        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(targetToHit.position - myTransform.position),
                            targetFinderRoketRotationSpeed * Time.deltaTime);
                        // Moves along the freshly turned forward axis, so the path curves toward
                        // the target at targetFinderRoketmoveSpeed units per second.
                        myTransform.position += myTransform.forward * targetFinderRoketmoveSpeed * Time.deltaTime;
                    }
                    else
                    {
                        if (canMove)
                        {
                            // Translate works in local space here, so a non-homing projectile
                            // keeps its current heading at the same speed as the homing one.
                            transform.Translate(Vector3.forward * (targetFinderRoketmoveSpeed * Time.deltaTime));
                        }
                    }
                }
            }
            else
            {
                // Player projectiles have no straight-flight mode and only move while homing.
                if (canMove && useTargetFinder)
                {
                    if (!targetToHit)
                    {
                        return;
                    }
                    myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(targetToHit.position - myTransform.position),
                        targetFinderRoketRotationSpeed * Time.deltaTime);
                    myTransform.position += myTransform.forward * targetFinderRoketmoveSpeed * Time.deltaTime;
                }
            }


        }

        void OnCollisionEnter(Collision collision)
        {
            // Objects tagged enemy are ignored completely: no damage, no effect, and the
            // projectile survives.
            if (collision.gameObject.tag == "enemy")
            {
                return;
            }
            switch (collision.gameObject.tag)
            {
                case "water":
                    // Touching water is what starts movement, so a dropped bomb begins to travel
                    // only after it lands on water.
                    canMove = true;
                    tailEffect.SetActive(true);
                    break;

                case "playerShip":
                    if (shipHitted)
                    {
                        return;
                    }
                    // DontRequireReceiver means no error is raised when neither the hit object nor
                    // its parents define ApplyDamage.
                    collision.gameObject.SendMessageUpwards("ApplyDamage", targetFinderRoketDamageToApply, SendMessageOptions.DontRequireReceiver);
                    shipHitted = true;
                    GameObject newExp0 = Instantiate(explosionOnHit, transform.position, Quaternion.identity);
                    Destroy(newExp0, 4f);
                    Destroy(this.gameObject);
                    break;
                // Target se le instancia un emp de explocion y se destrulle la bomba
                case "PlayerBaseTarget":
                    if (explosionOnHit)
                    {
                        GameObject newExp1 = Instantiate(explosionOnHit, transform.position, Quaternion.identity);
                        newExp1.GetComponent<ExplosionOnAir>().isToSoldierExplosion = true;
                        Destroy(newExp1, 4f);
                    }
                    Destroy(this.gameObject);
                    break;
                default:
                    // In a sea battle, untagged or other-tagged contacts are ignored and the
                    // projectile keeps going; otherwise it deals damage and explodes once.
                    if (!isOnSeaBattle && !isExplosed)
                    {
                        collision.gameObject.SendMessageUpwards("ApplyDamage",
                            targetFinderRoketDamageToApply,
                            SendMessageOptions.DontRequireReceiver);
                        isExplosed = true;
                        if (explosionOnHit)
                        {
                            GameObject newExp = Instantiate(explosionOnHit, transform.position, Quaternion.identity);
                            ExplosionOnAir explosionOnAir = newExp.GetComponent<ExplosionOnAir>();
                            if (explosionOnAir)
                            {
                                explosionOnAir.isToSoldierExplosion = true;
                            }

                            Destroy(newExp, 4f);
                        }

                        Destroy(this.gameObject);
                    }

                    break;
            }
        }



        void autoDestry()
        {
        }
    }
}
