/*
 * Flies an enemy plane by feeding control inputs to BBPlaneController each physics step, and
 * launches copies of its onboard rockets at an attack point. Awake gathers the child
 * BombController objects as hidden templates. It also starts a 5-second poll that sets
 * attakPointTransform from the first tag in TagToAttakOrder that finds an object. FixedUpdate
 * pursues target with a Perlin-noise side wander. Once takenOff, checkToAttak measures range to
 * the attack point and either fires a rocket or, in kamikaze mode, hands control to
 * executeKamikazeMode, which moves the transform directly. With no target it sends zero inputs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace galladex.planeFramework.enemyPlane
{
    [RequireComponent(typeof(BBPlaneController))]
    public class BBPlaneAIController : MonoBehaviour
    {
        /// <summary>
        /// Chance that a launched rocket homes: errorFactor runs 0 to 9, so Low homes for 8 values
        /// in 10, Medium for 5 and High for 2.
        /// </summary>
        public LaunchAimErrorFactor launchAimErrorFactor=  LaunchAimErrorFactor.Low;
        [SerializeField] private float rollSensitivity = .2f;                      
        [SerializeField] private float pitchSensitivity = .5f;                      
        [SerializeField] private float lateralWanderDistance = 5f;                 
        [SerializeField] private float lateralWanderSpeed = 0.11f;                 
        /// <summary>
        /// Degrees; converted to radians before the pitch angle is clamped.
        /// </summary>
        [SerializeField] private float maxClimbAngle = 45;                         
        [SerializeField] private float maxRollAngle = 45;                          
        /// <summary>
        /// Every input is scaled by 1 + ForwardSpeed * speedEffect; at speed 100 the factor is 2.
        /// </summary>
        [SerializeField] private float speedEffect = 0.01f;                        
        [SerializeField] public float takeoffHeight = 20;
        public float maxEnginePowerAfterTakeOff = 15;
        /// <summary>
        /// Speed multiplier for the kamikaze dive; AvoidCollisionTrigger drops it to 1 while
        /// braking and restores the saved value afterwards.
        /// </summary>
        public float speedMultiplierFactorOnKamikazeAttak = 3;



        /// <summary>
        /// Point followed in normal mode; while it is null, FixedUpdate sends zero inputs.
        /// </summary>
        [SerializeField] private Transform target;                                
        /// <summary>
        /// Templates cloned by executeShoot. The list needs at least one entry, because an empty
        /// list still yields index 0.
        /// </summary>
        public List<GameObject> roketsOnBoardList = new List<GameObject>();
        [SerializeField] public WeponSettings weaponSettings = new WeponSettings();
        [TagSelector]
        public string[] TagToAttakOrder = new string[0];

        private BBPlaneController aeroplaneController;                     
        /// <summary>
        /// A random row in the Perlin noise, so each plane wanders on its own path.
        /// </summary>
        private float randomPerlin;                                         
        [HideInInspector]
        public bool takenOff = false;
        public Transform attakPointTransform;
        /// <summary>
        /// Waypoint index at which circuitExitController breaks off to attack.
        /// </summary>
        public int attakAtPoint =0;
         PlaneState planeState;
        bool useCircuitExitToAttak;
        Transform circuitTargetPoint;
        /// <summary>
        /// executeShoot sets this false, and it becomes true again only after the plane leaves
        /// range, giving one rocket per pass.
        /// </summary>
        bool canShoot = true;
        public bool isKamikazeMode = false;

        /// <summary>
        /// Keeps the previous attack point when no tag matches. It reschedules itself every 5 s
        /// whatever the outcome, and also points the rocket settings at the chosen object.
        /// </summary>
        private void checkForAttakPointTransform()
        {
            for (int i = 0; i < TagToAttakOrder.Length; i++)
            {
                GameObject go = GameObject.FindGameObjectWithTag(TagToAttakOrder[i]);
                if (go)
                {
                    attakPointTransform = go.transform;
                    weaponSettings.targetToHit = attakPointTransform;
                    break;
                }  
            }
            Invoke("checkForAttakPointTransform", 5);
        }

        private void Awake()
        {
         

            aeroplaneController = GetComponent<BBPlaneController>();
            randomPerlin = Random.Range(0f, 100f);
            // Only children active at this point are found; each one is hidden so it serves as a
            // template.
            BombController[] bcs = GetComponentsInChildren<BombController>();
            foreach (BombController bc in bcs)
            {
                roketsOnBoardList.Add(bc.gameObject);
                bc.gameObject.SetActive(false);
            }
            if (weaponSettings.targetToHit == null)
            {
                checkForAttakPointTransform();
            }
            else
            {
                checkForAttakPointTransform();
            }
        }

        /// <summary>
        /// Sends the plane back through the takeoff check; Unity also calls a method with this name
        /// in the editor when the component is reset.
        /// </summary>
        public void Reset()
        {
            takenOff = false;
        }

        private void FixedUpdate()
        {
            if(target != null)
            {
                if (takenOff)
                {
                    // Besides reporting range, this call launches rockets in normal mode.
                    checkToAttak(out bool canShootFactor);
                    // Out of range, or no attack point, means ordinary pursuit. In range, kamikaze
                    // planes switch to the direct dive, while normal planes keep pursuing after
                    // firing.
                    if (!canShootFactor)
                    {
                        executeNormalMode();
                    }
                    else if(isKamikazeMode)
                    {
                        executeKamikazeMode();
                    }
                    else
                    {
                        executeNormalMode();
                    }

                }
                else
                {
                    executeNormalMode();
                }
                
            }
            else
            {
                aeroplaneController.Move(0f, 0f, 0f, 0f, false);
            }

            
        }

        void executeNormalMode()
        {
            if (useCircuitExitToAttak)
            {
                circuitExitController();
            }

            // Perlin output of roughly 0 to 1 is mapped to -1 to 1, so the aim point shifts by up
            // to lateralWanderDistance (5 by default) along the plane's right.
            Vector3 targetPosWithOffset = target.position + transform.right * (Mathf.PerlinNoise(Time.time * lateralWanderSpeed, randomPerlin) * 2 - 1) * lateralWanderDistance;

            Vector3 localTargetOffsetted = transform.InverseTransformPoint(targetPosWithOffset);
            // Angles in radians in local space; a point at local (10, 0, 10) gives a yaw of about
            // 0.785, which is 45 degrees.
            float targetAngleYaw = Mathf.Atan2(localTargetOffsetted.x, localTargetOffsetted.z);
            float targetAnglePitch = -Mathf.Atan2(localTargetOffsetted.y, localTargetOffsetted.z);
            // At 45 degrees the clamp is about ±0.785 radians.
            targetAnglePitch = Mathf.Clamp(targetAnglePitch, -maxClimbAngle * Mathf.Deg2Rad, maxClimbAngle * Mathf.Deg2Rad);
            float pitchError = targetAnglePitch - aeroplaneController.PitchAngle;
            float pitchInput = pitchError * pitchSensitivity;

            // Desired bank follows the yaw angle, limited by maxRollAngle.
            float targetAngleRoll = Mathf.Clamp(targetAngleYaw, -maxRollAngle * Mathf.Deg2Rad, maxRollAngle * Mathf.Deg2Rad);

            float rollInput = 0f;
            float yawInput = 0;

            // Before takeoff, roll and yaw stay 0, so only pitch is steered. Crossing
            // takeoffHeight sets takenOff once and raises the engine power.
            if (!takenOff)
            {
                if (aeroplaneController.Altitude > takeoffHeight)
                {
                    takenOff = true;
                    aeroplaneController.setPower(maxEnginePowerAfterTakeOff);
                }

            }
            else
            {

                rollInput = targetAngleYaw;

                // Scaled bank error. Example: current roll 0 and desired 0.5 give 0.5 * 0.2 = 0.1.
                yawInput = -(aeroplaneController.RollAngle - targetAngleRoll) * rollSensitivity;
            }


            float speedFactor = 1 + (aeroplaneController.ForwardSpeed * speedEffect);

            yawInput *= speedFactor;
            pitchInput *= speedFactor;

            rollInput *= speedFactor;

            // Inputs go in as yaw, pitch and roll, followed by a fixed 0.5 and false.
            aeroplaneController.Move(yawInput, pitchInput, rollInput, 0.5f, false);

        }

        void executeKamikazeMode()
        {
            // t = 50 * deltaTime reaches 1 at a 0.02 s step, and Slerp clamps t, so the plane
            // faces the attack point at once.
            Quaternion targetRotation = Quaternion.Slerp(transform.rotation,
                Quaternion.LookRotation(attakPointTransform.position - transform.position), 50 * Time.deltaTime);
            transform.rotation = targetRotation;
            // Moves MaxEnginePower * speedMultiplierFactorOnKamikazeAttak units per second, e.g.
            // 20 * 3 = 60, without going through the flight model.
            transform.position += transform.forward * (aeroplaneController.MaxEnginePower*speedMultiplierFactorOnKamikazeAttak * Time.deltaTime);

        }

        public void SetTarget(Transform target)
        {
            this.target = target;
        }

        /// <summary>
        /// Requires a BBWaypointProgressTracker on this object. At waypoint attakAtPoint it swaps
        /// target to the attack point, then switches back to the saved circuit target once within
        /// 500 units.
        /// </summary>
        void circuitExitController()
        {
            switch (planeState)
            {
                case PlaneState.InCircuit:
                    if (GetComponent<BBWaypointProgressTracker>().circuit.currentPoint == attakAtPoint)
                    {
                        circuitTargetPoint = target;
                        SetTarget(attakPointTransform);
                        planeState = PlaneState.Attak;
                    }
                    break;
                case PlaneState.Attak:
                    Vector3 targetDelta = target.position - transform.position;
                    Debug.Log("targetDelta : " + targetDelta.magnitude);
                    if (targetDelta.magnitude < 500)
                    {
                        SetTarget(circuitTargetPoint);
                        planeState = PlaneState.InCircuit;
                    }
                    break;

            }
        }

        void checkToAttak(out bool _isInRange)
        {
            bool isInRange = false;
            // Reported as out of range when there is no attack point.
            _isInRange = isInRange;
            if (!attakPointTransform)
                return;
            float distance= galladex.utility.BBCommonStaticData.getDistance(attakPointTransform.position, transform.position, true, out isInRange, weaponSettings.distanceToShoot);
            if (isKamikazeMode)
            {
                if (isInRange)
                {
                    // Within 30 units the body becomes non-kinematic so physics acts on it;
                    // farther out it stays kinematic while the transform is moved directly.
                    if (distance < 30)
                    {
                        GetComponent<Rigidbody>().isKinematic = false;
                    }
                    else
                    {
                        GetComponent<Rigidbody>().isKinematic = true;

                    }
                }

            }
            else
            {

                // A shot starts on the first in-range step. executeShoot clears canShoot before
                // its first yield, so no second coroutine starts.
                if (isInRange && canShoot)
                {
                    StartCoroutine(executeShoot(weaponSettings.targetToHit));
                }
                if (!canShoot && !isInRange)
                {
                    canShoot = true;
                }
            }

            _isInRange = isInRange;

        }

        IEnumerator executeShoot(Transform _target)
        {
            // The integer overload excludes the count, so any entry can be chosen.
            int idx = Random.Range(0, roketsOnBoardList.Count);
            canShoot = false;
            yield return new WaitForEndOfFrame();
            // Copies the hidden template at its current pose on the plane, then activates the
            // copy.
            GameObject bomb = Instantiate(roketsOnBoardList[idx], roketsOnBoardList[idx].transform.position, roketsOnBoardList[idx].transform.rotation);

            bomb.SetActive(true);
            BombController bc = bomb.GetComponent<BombController>();
            // Detached so it no longer follows the plane.
            bomb.transform.SetParent(null);
            bomb.AddComponent<Rigidbody>();
            int errorFactor = Random.Range(0, 10);
            bool factorToCheckUseFinder = false;
            switch (launchAimErrorFactor)
            {
                case LaunchAimErrorFactor.Low:
                    if (errorFactor >= 2)
                        factorToCheckUseFinder = true;
 
                    break;
                case LaunchAimErrorFactor.Medium:
                    if (errorFactor >= 5)
                        factorToCheckUseFinder = true;
                    break;
                case LaunchAimErrorFactor.High:
                    if (errorFactor >= 8)
                        factorToCheckUseFinder = true;
                    break;

            }
            // Homing rockets fly without gravity and home only if weaponSettings allows it. The
            // others fall as bombs with a mass of 2000 and homing off.
            if (factorToCheckUseFinder)
            {
                bomb.GetComponent<Rigidbody>().useGravity = false;
                bc.useTargetFinder = weaponSettings.useTargetFinder;
            }
            else
            {
                
                bomb.GetComponent<Rigidbody>().useGravity = true;
                bc.useTargetFinder = false;
                bomb.GetComponent<Rigidbody>().mass = 2000;
            }
            // Every rocket gets the shared weapon settings, whichever branch was taken.
            bc.targetToHit = weaponSettings.targetToHit;
            bc.targetFinderRoketDamageToApply = weaponSettings.targetFinderRoketDamageToApply;
            bc.targetFinderRoketmoveSpeed = weaponSettings.targetFinderRoketmoveSpeed;
            bc.targetFinderRoketRotationSpeed = weaponSettings.targetFinderRoketRotationSpeed;
            bc.canMove = true;

            //enable fx
            bc.tailEffect.SetActive(true);
            bc.GetComponent<AudioSource>().Play();

            yield break;
     

        }

        [System.Serializable]
        public class WeponSettings
        {
            /// <summary>
            /// Overwritten by checkForAttakPointTransform whenever a tagged attack point is found.
            /// </summary>
            public Transform targetToHit;
            [HideInInspector]
            public bool useTargetFinder=true;
            public float targetFinderRoketRotationSpeed = 20;
            public float targetFinderRoketmoveSpeed = 20;
            public float targetFinderRoketDamageToApply = 20;
            /// <summary>
            /// Range passed to the distance check in checkToAttak.
            /// </summary>
            public float distanceToShoot=500;
        }
        public enum LaunchAimErrorFactor
        {
            Low,
            Medium,
            High
        }

        /// <summary>
        /// States of circuitExitController: following the circuit or flying at the attack point.
        /// </summary>
        public enum PlaneState
        {
            InCircuit,
            Attak

        }
    }

}
