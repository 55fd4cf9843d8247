using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace galladex.planeFramework.enemyPlane
{
    /// <summary>
    /// Flies the enemy plane on its Rigidbody from the inputs handed to Move. Every value is an
    /// acceleration, so the flight does not depend on the Rigidbody's mass.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class BBPlaneController : MonoBehaviour
    {
        [SerializeField] private float maxEnginePower = 40;
        /// <summary>
        /// Forward speed at which the lift carries the whole weight and the controls work fully.
        /// Below it both fade out, so a slow plane sinks and turns less.
        /// </summary>
        public float liftSpeed = 25;
        public float airDrag = 0.15f;
        public float airBrakesDrag = 0.15f;
        /// <summary>
        /// How fast the velocity turns towards the nose, per second.
        /// </summary>
        public float aerodynamicEffect = 3;
        // Turn rates in radians per second at full input.
        public float rollRate = 2;
        public float pitchRate = 1;
        public float yawRate = 0.5f;
        public float bankedTurnRate = 0.5f;

        public GameObject WayPointCircuitGo;
        public Transform targetCiquit;
        public GameObject Runway;

        /// <summary>
        /// Set and cleared by AvoidCollisionTrigger. It brakes on its own, whatever Move is given.
        /// </summary>
        public bool AirBrakes { get; set; }
        public float MaxEnginePower { get { return maxEnginePower; } }
        public float ForwardSpeed { get { return Vector3.Dot(rb.velocity, transform.forward); } }
        /// <summary>
        /// Radians, positive with the nose down, as a rotation about the right axis.
        /// </summary>
        public float PitchAngle { get { return Mathf.Asin(Mathf.Clamp(-transform.forward.y, -1f, 1f)); } }
        /// <summary>
        /// Radians, positive with the right wing down.
        /// </summary>
        public float RollAngle { get { return Mathf.Atan2(-transform.right.y, transform.up.y); } }

        /// <summary>
        /// Height above the first solid collider below. The plane's own and trigger colliders are
        /// passed through. With nothing below it is the world height.
        /// </summary>
        public float Altitude
        {
            get
            {
                Vector3 origin = transform.position;
                RaycastHit hit;
                while (Physics.Raycast(origin, Vector3.down, out hit))
                {
                    if (!hit.collider.isTrigger && !hit.transform.IsChildOf(transform))
                    {
                        return transform.position.y - hit.point.y;
                    }
                    origin = hit.point + Vector3.down * 0.01f;
                }
                return transform.position.y;
            }
        }

        private Rigidbody rb;
        private float rollInput;
        private float pitchInput;
        private float yawInput;
        private float throttle;
        private bool airBrakesInput;

        /// <summary>
        /// The prefab carries its circuit, target and runway as children. They are let go where
        /// they stand, so that they stay put while the plane flies.
        /// </summary>
        private void Awake()
        {
            rb = GetComponent<Rigidbody>();
            if (WayPointCircuitGo)
                WayPointCircuitGo.transform.SetParent(null, true);
            if (targetCiquit)
                targetCiquit.SetParent(null, true);
            if (Runway)
                Runway.transform.SetParent(null, true);
        }

        /// <summary>
        /// Inputs are clamped to -1..1 and the throttle to 0..1. Positive roll lowers the right
        /// wing, positive pitch lowers the nose and positive yaw turns the nose right.
        /// </summary>
        public void Move(float rollInput, float pitchInput, float yawInput, float throttleInput, bool airBrakes)
        {
            this.rollInput = Mathf.Clamp(rollInput, -1f, 1f);
            this.pitchInput = Mathf.Clamp(pitchInput, -1f, 1f);
            this.yawInput = Mathf.Clamp(yawInput, -1f, 1f);
            throttle = Mathf.Clamp01(throttleInput);
            airBrakesInput = airBrakes;
        }

        public void setPower(float power)
        {
            maxEnginePower = power;
        }

        /// <summary>
        /// A kinematic body is moved by its transform only, so no forces are queued for it.
        /// </summary>
        private void FixedUpdate()
        {
            if (rb.isKinematic)
                return;

            float liftFactor = Mathf.Clamp01(ForwardSpeed / liftSpeed);

            rb.AddForce(transform.forward * (throttle * maxEnginePower), ForceMode.Acceleration);
            float drag = airDrag + (AirBrakes || airBrakesInput ? airBrakesDrag : 0f);
            rb.AddForce(-rb.velocity * drag, ForceMode.Acceleration);

            // At liftSpeed and above the lift equals the weight, so level flight holds its height
            // and the plane climbs only when its nose points up.
            rb.AddForce(transform.up * (Physics.gravity.magnitude * liftFactor * liftFactor), ForceMode.Acceleration);
            rb.velocity = Vector3.Lerp(rb.velocity, transform.forward * rb.velocity.magnitude, aerodynamicEffect * liftFactor * Time.deltaTime);

            // The inputs set the turn rates directly. A bank also turns the plane about the world
            // up axis, towards the lower wing.
            Vector3 turn = transform.right * (pitchInput * pitchRate)
                + transform.up * (yawInput * yawRate)
                - transform.forward * (rollInput * rollRate)
                + Vector3.up * (Mathf.Sin(RollAngle) * bankedTurnRate);
            rb.angularVelocity = turn * liftFactor;
        }
    }
}
