/*
 * Keeps an enemy plane's health and turns either enough damage or a collision after take-off into
 * a single death. Death sends gotEnemyDie with the plane's name to the objects tagged
 * GameController and Player, spawns an explosion and schedules the plane's removal. When the
 * scene's respawn system is enabled, it also removes the plane's route objects and reports the
 * loss to EnemiesControllerOnScene. Awake finds that controller before Start runs. Start waits 3 s
 * and then marks this plane as the active one in its matching respawn entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using galladex.utility;
using ZallaNor;


namespace galladex.planeFramework.enemyPlane
{
    public class EnemyDamageController : MonoBehaviour
    {
        /// <summary>
        /// Starts at 100 and is never restored; the plane dies once it drops below 1.
        /// </summary>
        float life = 100;
        public GameObject explosionOnAutoDestroy;
        /// <summary>
        /// Shared by both death paths, so whichever fires first blocks the other.
        /// </summary>
        bool isDead;

        public GameObject explosionOnKamikazeHit;
        public AudioClip soundOnKamikazeHit;
        EnemiesControllerOnScene enemiesControllerOnScene;
        public float damageToApply = 20;

        void Awake()
        {
            // Returns null when the scene has no controller, which is why every later use checks
            // it first.
            enemiesControllerOnScene = FindObjectOfType<EnemiesControllerOnScene>();
        }

        IEnumerator Start()
        {
            damageToApply = BBCommonStaticData.enemyKamikazePlaneDamageToApplyOnHitPlayerProps;
            // If the plane is destroyed during this wait, Unity stops the coroutine and the
            // registration below never happens.
            yield return new WaitForSeconds(3);

            if (enemiesControllerOnScene && enemiesControllerOnScene.isRespawnSystemAIPlaneEnambled)
            {
                foreach (var item in enemiesControllerOnScene.respawnSystemAIPlane)
                {
                    // Entries are matched by reference to this GameObject, so only the entry that
                    // spawned this plane is updated.
                    if (item.CurrentAIPlaneOnScene == this.gameObject)
                    {
                        item.CurrentActiveAIPlaneOnScene = this.gameObject;
                    }
                }
            }

        }

        /// <summary>
        /// Damage arrives by message, e.g. from BombController: 100 − 20 leaves 80, and the fifth
        /// 20-point hit brings life to 0, which kills the plane; a single 99.5 hit leaves 0.5,
        /// which also counts as dead.
        /// </summary>
        void ApplyDamage(float damage)
        {
            if (isDead)
            {
                return;
            }
            if (life < 1)
            {
                return;
            }
            life = life - damage;
            if (life < 1)
            {
                // Set first so that a crash during the 0.3 s delay does not report the kill again.
                isDead = true;
                GameObject gameContrll = GameObject.FindGameObjectWithTag("GameController");
                if (gameContrll)
                {
                    gameContrll.SendMessage("gotEnemyDie", this.gameObject.name, SendMessageOptions.DontRequireReceiver);
                }
                GameObject joueeer = GameObject.FindGameObjectWithTag("Player");
                if (joueeer)
                {
                    joueeer.SendMessage("gotEnemyDie", this.gameObject.name, SendMessageOptions.DontRequireReceiver);
                }


                GameObject newExp = Instantiate(explosionOnAutoDestroy, transform.position, Quaternion.identity);
                Destroy(newExp, 4);
                checkForRespawnSystem();
                // The short delay lets this frame's messages and explosion spawn finish before the
                // plane disappears.
                Destroy(this.gameObject, 0.3f);
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            if (isDead)
            {
                return;
            }
            // Contacts with any collider whose name contains "bomb" (case-sensitive) never kill
            // the plane.
            if (collision.collider.name.Contains("bomb"))
            {
                return;
            }
            // Collisions before take-off, such as with the runway, are ignored; after take-off any
            // other contact kills the plane at once, whatever its remaining life.
            if (this.GetComponent<BBPlaneAIController>().takenOff)
            {
                isDead = true;
                GameObject gameContrll = GameObject.FindGameObjectWithTag("GameController");
                if (gameContrll)
                {
                    gameContrll.SendMessage("gotEnemyDie", this.gameObject.name, SendMessageOptions.DontRequireReceiver);
                }
                GameObject joueeer = GameObject.FindGameObjectWithTag("Player");
                if (joueeer)
                {
                    joueeer.SendMessage("gotEnemyDie", this.gameObject.name, SendMessageOptions.DontRequireReceiver);
                }
                BBCommonStaticData.executeRunTimeSound(soundOnKamikazeHit, transform.position);

                GameObject newExp = Instantiate(explosionOnKamikazeHit, transform.position, Quaternion.identity);
                ExplosionOnAir explosionOnAir = newExp.GetComponent<ExplosionOnAir>();
                if (explosionOnAir)
                {
                    explosionOnAir.isToSoldierExplosion = true;
                }
                Destroy(newExp, 4);
                checkForRespawnSystem();
                Destroy(this.gameObject, 0.2f);
            }
        }

        /// <summary>
        /// Runs only when respawning is enabled. It removes the waypoint circuit, target circuit
        /// and runway attached to this plane's BBPlaneController so they do not outlive it, then
        /// reports the loss.
        /// </summary>
        void checkForRespawnSystem()
        {
            if (enemiesControllerOnScene && enemiesControllerOnScene.isRespawnSystemAIPlaneEnambled)
            {
                if (this.GetComponent<BBPlaneController>().WayPointCircuitGo.gameObject)
                {
                    Destroy(this.GetComponent<BBPlaneController>().WayPointCircuitGo);

                }
                if (this.GetComponent<BBPlaneController>().targetCiquit.gameObject)
                {
                    Destroy(this.GetComponent<BBPlaneController>().targetCiquit.gameObject);

                }
                if (this.GetComponent<BBPlaneController>().Runway.gameObject)
                {
                    Destroy(this.GetComponent<BBPlaneController>().Runway);

                }
                // Called last, after the route objects have been queued for destruction.
                enemiesControllerOnScene.gotAIPlaneDestroied(this.gameObject);
            }
        }
    }
}
