/*
 * Drives a ground flak turret as an enemy: FixedUpdate yaws blockGroup and pitches cannonsGroup
 * toward target, and each volley fires one projectile per spawn point. Start waits half a second
 * and takes the nearest object tagged tagToShoot. It then schedules checkForTarget every second,
 * and _executeAutoShoot, which reschedules itself at random intervals and fires only while the
 * distance stored by FixedUpdate is under startShootAtMeter. A volley runs setBulletsData, which
 * randomizes the per-barrel ShootDataContainer entries, then fire, which copies them onto the
 * spawned BulletControllers. ApplyDamage counts totLife down and, on death, notifies the scene and
 * destroys the turret.
 */
using MeldaRix;
using galladex.utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZallaNor
{
    //*** This version if for Asset have to be an ENEMY*************************
    public class FlakControllerAsEnemy : MonoBehaviour
    {
        /// <summary>
        /// Indexed alongside projecticleSpawnList in fire, so it needs at least as many entries as
        /// there are spawn points.
        /// </summary>
        public ShootDataContainer[] shootDataContainer;
        public Transform[] projecticleSpawnList;
        public Animator[] recoilAniList;
        public ParticleSystem[] fireParticle;
        public Transform[] shellEjectPoints;
        public float shootRateSec = 2;
        public GameObject projectile;
        public Transform cannonsGroup;
        public Transform blockGroup;
        public float turretRotationSpeed = 60f;
        public Transform target;

        /// <summary>
        /// Hashed once so fire can set the recoil trigger without a string lookup for each
        /// animator.
        /// </summary>
        int shootHash = Animator.StringToHash("shoot");
        /// <summary>
        /// Cleared for the whole volley plus shootRateSec; only the button path checks it before
        /// firing.
        /// </summary>
        bool canShoot = true;
        [TagSelectorAttribute]
        public string tagToShoot = "Player";
        /// <summary>
        /// Not reassigned in this class, so every bullet from fire gets homing enabled and the
        /// current target.
        /// </summary>
        bool autoFinderBullet = true;
        /// <summary>
        /// Written in FixedUpdate while a target exists and read by _executeAutoShoot, so it holds
        /// the value from the last physics step.
        /// </summary>
        float distance;
        public float startShootAtMeter = 1500;

        public Vector2 MinMaxFlaksShootRateSeconds = new Vector2(5, 10);
        public AudioClip shootSound;
        public float cannonsYRotCalibrationFactor = 12;
        public bool animateCannons=false;
        public GameObject explosionOnDestroyed;
        /// <summary>
        /// Hit points; ApplyDamage treats anything below 1 as dead.
        /// </summary>
        float totLife=100;
        EnemiesControllerOnScene enemiesControllerOnScene;



        /// <summary>
        /// Waiting on setBulletsData first makes the volley use freshly randomized data.
        /// setBulletsData finishes at once, so fire starts in the same frame. This path does not
        /// check canShoot.
        /// </summary>
        IEnumerator executeAutoShoot()
        {
            yield return StartCoroutine(setBulletsData());
            StartCoroutine(fire());
        }

        /// <summary>
        /// Fires only while there is a target closer than startShootAtMeter, then re-arms itself
        /// after a random delay between MinMaxFlaksShootRateSeconds.x and .y, with or without a
        /// target. CancelInvoke by name also stops the 10 s InvokeRepeating from Start, so this
        /// leaves one pending call.
        /// </summary>
        private void _executeAutoShoot()
        {
            if (target)
            {
                // Uses the distance from the last FixedUpdate; no new measurement is taken here.
                if(distance< startShootAtMeter)
                StartCoroutine(executeAutoShoot());

            }
            CancelInvoke("_executeAutoShoot");
            Invoke("_executeAutoShoot", Random.Range(MinMaxFlaksShootRateSeconds.x, MinMaxFlaksShootRateSeconds.y));
        }

        /// <summary>
        /// Runs every second from Start and re-picks the nearest tagged object, so the turret
        /// switches to whichever one is now closest. When none exists, target becomes null and
        /// FixedUpdate stops aiming.
        /// </summary>
        void checkForTarget()
        {
            // Unity's overloaded comparison makes a destroyed target count as missing here, as
            // well as a null one.
            if (target == false)
            {
                GameObject closestObj = GetClosestObject(tagToShoot);
                if (closestObj)
                {
                    target = closestObj.transform;
                }
            }
            else
            {
                GameObject closestObj = GetClosestObject(tagToShoot);
            if (closestObj == target.gameObject)
                {
                    return;
                }
                else
                {
                    target = closestObj ? closestObj.transform : null;
                }
            }

        }


        /// <summary>
        /// Manual fire for a clicked object named ButtonFireOnFlak, allowed only after the previous
        /// volley's cooldown has ended.
        /// </summary>
        void gotButtonClick(GameObject _go)
        {
            switch (_go.name)
            {
                case "ButtonFireOnFlak":
                    if (canShoot)
                    {
                        StartCoroutine(setBulletsData());
                        StartCoroutine(fire());
                    }
                    break;
            }


        }
        private void Awake()
        {
            
        // May stay null; Start and ApplyDamage check it before use.
        enemiesControllerOnScene = FindObjectOfType<EnemiesControllerOnScene>();


        }

        // Use this for initialization
        IEnumerator Start()
        {
            yield return new WaitForSeconds(.5f);
            // Initial cannon elevation offset; setBulletsData replaces it with 6 to 11 on every
            // volley.
            cannonsYRotCalibrationFactor = 2;

            for (int i = 0; i < recoilAniList.Length; i++)
            {
                recoilAniList[i].speed = 5;
            }

            GameObject closestObj = GetClosestObject(tagToShoot);
            if (closestObj)
            {
                target = closestObj.transform;
            }

            // First check after 5 s, then once per second.
            InvokeRepeating("checkForTarget", 5, 1);

            // First auto-shot decision comes 5 s after this line.
            InvokeRepeating("_executeAutoShoot", 5, 10);
            // About 3.5 s after Start, when the respawn system is enabled, each respawn entry
            // whose CurrentFlakOnScene is this object records it as the active flak.
            yield return new WaitForSeconds(3);

            if (enemiesControllerOnScene)
            {
                if (enemiesControllerOnScene.isRespawnSystemFlakEnambled)
                    foreach (EnemiesControllerOnScene.RespawnSystemFlak rs in enemiesControllerOnScene.respawnSystemFlak)
                    {
                        if (rs.CurrentFlakOnScene == gameObject)
                        {
                            rs.CurrentActiveFlakOnScene = gameObject;
                        }
                    }


            }


        }

        IEnumerator setBulletsData()
        {
            // The integer overload excludes the upper bound, giving an elevation offset of 6 to
            // 11.
            cannonsYRotCalibrationFactor = UnityEngine.Random.Range(6,12);
            float shootTimedSeconds = 1.5f;
            shootTimedSeconds = Random.Range(1f, 4f);
            float _speed = 0;
            _speed = Random.Range(1000f, 5000f);
            // Values run 0 to 9 and only 0 gives a direct shot, so about 9 volleys in 10 are
            // timed.
            int randomFactorBetwenTimedShootOrNot = Random.Range(0, 10);
            bool isTimedShoot = randomFactorBetwenTimedShootOrNot > 0 ? true:false;

            // Every barrel in a volley gets the same speed, type and timer; damageToApplyOnHit
            // keeps its Inspector value.
            for (int i = 0; i < shootDataContainer.Length; i++)
            {
                //if randomFactorBetwenTimedShootOrNot istrue then destroy at x seconds orr at first impact
                shootDataContainer[i].shootType = isTimedShoot? BulletController.ShootType.timed: BulletController.ShootType.direct;
              
                shootDataContainer[i].bulletSpeed =  _speed;
                shootDataContainer[i].ifShootTimedExplodeAtSeconds = shootTimedSeconds;
                shootDataContainer[i].wantParabolicShoot = false;
            }
            yield break;
        }

        void FixedUpdate()
        {
            if (target == false)
            {
                return;

            }



            float aimTargetY;

            // Height of the target along the base's up axis. Example: with the base at the origin,
            // up (0,1,0) and the target at (30,40,0), this gives 40, a projected point of
            // (30,0,0), a distance of 50, and a base that turns toward +X.
            aimTargetY = Vector3.Dot(blockGroup.up, (target.position - blockGroup.position));

            distance = Vector3.Distance(target.position, blockGroup.position);
            Vector3 projectedTarget = target.position - blockGroup.up * aimTargetY;
            Vector3 dir = projectedTarget - blockGroup.position;
            Quaternion targetRotation = Quaternion.LookRotation(dir, transform.up);

            // Turning is capped per step; at a 0.02 s fixed step and 60 degrees per second, that
            // is 1.2 degrees per step.
            blockGroup.rotation = Quaternion.RotateTowards(blockGroup.rotation, targetRotation, turretRotationSpeed * Time.deltaTime);

            // Local aim vector made of height plus the calibration offset over the horizontal
            // range. Continuing the example with cannonsGroup at the origin and an offset of 6
            // gives (0,46,30), an elevation of about 57 degrees.
            Vector3 cannonTargetAngle = new Vector3(0, aimTargetY + cannonsYRotCalibrationFactor, (projectedTarget - cannonsGroup.position).magnitude);
            Quaternion cannonTargetRotation = Quaternion.LookRotation(cannonTargetAngle);

            cannonsGroup.localRotation = Quaternion.RotateTowards(cannonsGroup.localRotation, cannonTargetRotation, turretRotationSpeed * Time.deltaTime);


        }

        IEnumerator fire()
        {
            // Cleared first so a button click during the volley or the cooldown is ignored.
            canShoot = false;
            if (animateCannons)
            {
                for (int i = 0; i < recoilAniList.Length; i++)
                {
                    recoilAniList[i].SetTrigger(shootHash);
                }
                // Particles start 0.1 s after the recoil trigger, and only when animateCannons is
                // set.
                yield return new WaitForSeconds(0.1f);
                for (int i = 0; i < fireParticle.Length; i++)
                {
                    fireParticle[i].Play();
                }
            }

            GetComponent<AudioSource>().PlayOneShot(shootSound);
            for (int i = 0; i < projecticleSpawnList.Length; i++)
            {
                // One bullet per spawn point, placed at the spawn point's pose and set up from the
                // shootDataContainer entry with the same index.
                GameObject bullet = Instantiate(projectile, projecticleSpawnList[i].position, projecticleSpawnList[i].rotation);
                bullet.GetComponent<BulletController>().shootType = shootDataContainer[i].shootType;
                bullet.GetComponent<BulletController>().isEnemyBullet = true;
                bullet.GetComponent<BulletController>().shootTypeTimedSeconds = shootDataContainer[i].ifShootTimedExplodeAtSeconds;
                bullet.GetComponent<BulletController>().damageToApplyOnHit = shootDataContainer[i].damageToApplyOnHit;
                if (autoFinderBullet)
                {
                    bullet.GetComponent<BulletController>().autoFindTarget = true;
                    bullet.GetComponent<BulletController>().targetToHit = target;
                }

                // Gravity is on only for parabolic shots; setBulletsData turns these off for every
                // barrel.
                bullet.GetComponent<Rigidbody>().useGravity = shootDataContainer[i].wantParabolicShoot;

                // Impulse mode applies bulletSpeed as momentum, so the launch velocity is
                // bulletSpeed divided by the bullet's mass.
                bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.forward * shootDataContainer[i].bulletSpeed, ForceMode.Impulse);
            }


            // canShoot returns only after this cooldown.
            yield return new WaitForSeconds(shootRateSec);

            canShoot = true;
        }



        /// <summary>
        /// Linear scan of every object with the tag; ties go to the later object because of &lt;=.
        /// Returns null with a distance of 0 when none exist; otherwise _distance holds the
        /// winner's distance.
        /// </summary>
        GameObject GetClosestObject(string _tag, out float _distance)
        {


            GameObject[] allObjects=GameObject.FindGameObjectsWithTag(_tag);
            GameObject closestObject = null;
            float actualDistance = 0;
            _distance = 0;
            foreach (GameObject go in allObjects)
            {
                // Seeding with the first object makes its own comparison succeed, so _distance is
                // set on the first pass.
                if (!closestObject)
                {
                    closestObject = go;

                }
                actualDistance = Vector3.Distance(transform.position, go.transform.position);

                if (actualDistance <= Vector3.Distance(transform.position, closestObject.transform.position))
                {
                    _distance = actualDistance;

                    closestObject = go;

                }

            }
            return closestObject;
        }

        /// <summary>
        /// Same scan without reporting the distance; Start and checkForTarget use it.
        /// </summary>
        GameObject GetClosestObject(string _tag)
        {


            GameObject[] allObjects = GameObject.FindGameObjectsWithTag(_tag);
            GameObject closestObject = null;
            foreach (GameObject go in allObjects)
            {
                if (!closestObject)
                {
                    closestObject = go;

                }

                if (Vector3.Distance(transform.position, go.transform.position) <= Vector3.Distance(transform.position, closestObject.transform.position))
                {

                    closestObject = go;

                }

            }
            return closestObject;
        }

        void ApplyDamage(float damage)
        {
            // Once dead, later hits return here, so the death sequence runs only once.
            if (totLife < 1)
                return;

            totLife -= damage;
            Debug.Log("ApplyDamage ON FLAK : "+damage+" : "+totLife);
            if (totLife < 1)
            {

                if (explosionOnDestroyed)
                {
                    GameObject effect = Instantiate(explosionOnDestroyed, transform.position, Quaternion.identity);
                    // The effect is removed after 5 s.
                    Destroy(effect, 5);
                }


                if (GameObject.FindGameObjectWithTag("GameController"))
                {
                    // DontRequireReceiver avoids an error when the receiver has no gotEnemyDie
                    // method.
                    GameObject.FindGameObjectWithTag("GameController").SendMessage("gotEnemyDie", gameObject.name, SendMessageOptions.DontRequireReceiver);
                }

                if (GameObject.FindGameObjectWithTag("Player"))
                {
                    GameObject.FindGameObjectWithTag("Player").SendMessage("gotEnemyDie", gameObject.name, SendMessageOptions.DontRequireReceiver);
                }
                // Skips the explosion sound while any object named SoundRunTime exists.
                // SoundRunTime.Start gives that name to one-shot sound objects until they are
                // destroyed, so overlapping deaths play a single sound.
                GameObject soundOb = GameObject.Find("SoundRunTime");
                if (!soundOb)
                    BBCommonStaticData.executeRunTimeSound(Resources.Load("TankExplosion") as AudioClip, transform.position);

                if (enemiesControllerOnScene)
                {
                    if (enemiesControllerOnScene.isRespawnSystemFlakEnambled)
                        enemiesControllerOnScene.gotFlakDestroied(gameObject);
                }

                // The turret lingers for 0.3 s; totLife below 1 blocks further damage meanwhile.
                Destroy(gameObject, .3f);
            }


        }


        /// <summary>
        /// Per-barrel shot settings, matched by index to projecticleSpawnList.
        /// </summary>
        [System.Serializable]
        public struct ShootDataContainer{

            public float bulletSpeed ;
            public BulletController.ShootType shootType;
            public float ifShootTimedExplodeAtSeconds ;
            public bool wantParabolicShoot ;
            public float damageToApplyOnHit;
        }

    }
}
