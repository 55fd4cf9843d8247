using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace galladex.planeFramework.enemyPlane
{
    /// <summary>
    /// Keeps the plane's targetCiquit on the current waypoint of the circuit. Once the plane comes
    /// within pointReachedDistance of it, the next waypoint becomes current, wrapping to 0 after
    /// the last.
    /// </summary>
    public class BBWaypointProgressTracker : MonoBehaviour
    {
        public BBWaypointCircuit circuit = new BBWaypointCircuit();
        public float pointReachedDistance = 60;

        private BBPlaneController planeController;

        private void Awake()
        {
            planeController = GetComponent<BBPlaneController>();
        }

        /// <summary>
        /// A circuit without waypoints takes the children of WayPointCircuitGo, in their order.
        /// </summary>
        private void Start()
        {
            if (circuit.waypoints.Length == 0 && planeController.WayPointCircuitGo)
            {
                List<Transform> points = new List<Transform>();
                foreach (Transform point in planeController.WayPointCircuitGo.transform)
                {
                    points.Add(point);
                }
                circuit.waypoints = points.ToArray();
            }
            trackCircuit();
        }

        private void FixedUpdate()
        {
            trackCircuit();
        }

        void trackCircuit()
        {
            if (circuit.waypoints.Length == 0)
                return;
            if ((circuit.waypoints[circuit.currentPoint].position - transform.position).magnitude < pointReachedDistance)
            {
                circuit.currentPoint = (circuit.currentPoint + 1) % circuit.waypoints.Length;
            }
            planeController.targetCiquit.position = circuit.waypoints[circuit.currentPoint].position;
        }
    }

    [System.Serializable]
    public class BBWaypointCircuit
    {
        public Transform[] waypoints = new Transform[0];
        public int currentPoint;
    }
}
