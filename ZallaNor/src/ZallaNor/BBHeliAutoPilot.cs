/*
 * Steers a helicopter toward the nearest object carrying a chosen tag until it comes within a set
 * distance. A request from another object toggles the autopilot: it is refused below altitude 18,
 * picks a target through GetClosestObject and shows the state by colouring an indicator image
 * green or red. Start chooses the searched tag after a two-second wait, from the sibling
 * helicopter script's multiplayer flag. FixedUpdate then flies the helicopter each physics step
 * while goAutopilot is set, and hands control back to input once it is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace ZallaNor
{
    public class BBHeliAutoPilot : MonoBehaviour
    {
        private Transform currentTarget;
        [HideInInspector]
        public bool goAutopilot;
        /// <summary>
        /// Stays empty until Start finishes its two-second wait, so a request before then searches
        /// with an empty tag.
        /// </summary>
        private string TargetTag = string.Empty;
        [TagSelector]
        public string TargetTagOnMulitplayer = "remote";
        [TagSelector]
        public string TargetTagOnSimgle = "enemy";
        public float moveSpeed = 20.0f;
        public float maxDistance = 60.0f;
        public float rotationSpeed = 20.0f;
        public string[] excludeTargetContains; 
       
        private Image ImagePilotState;
        /// <summary>
        /// Looks up the "ImageAutopilot" child under _go only on the first call and reuses it
        /// afterwards.
        /// </summary>
        void gotAutoPilotRequest(GameObject _go)
        {
            if (!ImagePilotState)
            {
                ImagePilotState = _go.transform.Find("ImageAutopilot").GetComponent<Image>();
            }
            // The altitude check comes before the toggle, so below 18 the autopilot can be neither
            // switched on nor off.
            if (GetComponent<BBHelicopterScript>().altitude < 18.0f)
            {
                GetComponent<BBHelicopterScript>().showMessageInfo("Can Not Autopilot Now...");
                return;
            }
            
            Debug.Log("goAutopilot 1 : " + goAutopilot );

            if (goAutopilot)
            {
                goAutopilot = false;
                ImagePilotState.color = Color.red;
            }
            else
            {
                // The target is fixed at request time; FixedUpdate searches again only if this
                // object is later destroyed.
                GameObject _target = GetClosestObject(TargetTag);
                if (_target)
                {
                    goAutopilot = true;
                    currentTarget = _target.transform;
                    GetComponent<BBHelicopterScript>().controlledByInput = false;
                    ImagePilotState.color = Color.green;
                }
                else
                {
                    ImagePilotState.color = Color.red;
                    GetComponent<BBHelicopterScript>().showMessageInfo("Not Enemy Found...");
                    
                }
                
            }
            
            // Turning off does not clear currentTarget, so this can log the previous target.
            if (currentTarget)
            {
                Debug.Log("goAutopilot 2 : " + goAutopilot + " currentTarget : " + currentTarget.name);
            }
            else
            {
                Debug.Log("goAutopilot 2 : " + goAutopilot + " currentTarget = NULL " );
            }
              
        }

        IEnumerator Start()
        {
            yield return new WaitForSeconds(2);
            if (GetComponent<BBHelicopterScript>().isMultiplayer)
            {
                TargetTag = TargetTagOnMulitplayer;
            }
            else
            {
                TargetTag = TargetTagOnSimgle;
            }
        }
       
        void FixedUpdate()
        {
            // Returning input control on every step keeps the player in charge whenever the
            // autopilot is off.
            if (!goAutopilot)
            {
                GetComponent<BBHelicopterScript>().controlledByInput = true;
                return;
            }
            // A destroyed target compares as null here; if no replacement exists, input control
            // returns but goAutopilot stays set, so the search repeats each step.
            if (!currentTarget)
            {
                GameObject _target = GetClosestObject(TargetTag);
                if (_target)
                {
                    currentTarget = _target.transform;
                    GetComponent<BBHelicopterScript>().controlledByInput = false;
                }
                else
                {
                    GetComponent<BBHelicopterScript>().controlledByInput = true;
                }
            }
            else
            {
                // With maxDistance 60, a target 80 units away keeps the helicopter moving; at a
                // 0.02 s physics step and rotationSpeed 20 the turn covers 0.4 of the remaining
                // angle, and moveSpeed 20 advances it 0.4 units.
                if (Vector3.Distance(currentTarget.position, transform.position) > maxDistance)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(currentTarget.position - transform.position), rotationSpeed * Time.deltaTime);
                    transform.position += transform.forward * moveSpeed * Time.deltaTime;

                    // Height is snapped rather than flown, and is never set below 25 when the
                    // target sits under 10.
                    if (currentTarget.position.y < 10)
                    {
                        transform.position = new Vector3(transform.position.x, 25, transform.position.z);
                    }
                    else
                    {
                        transform.position = new Vector3(transform.position.x, currentTarget.position.y, transform.position.z);
                    }
                }
                else
                {
                    // Arriving within range ends the autopilot, and the next step restores input
                    // control.
                    goAutopilot = false;
                    ImagePilotState.color = Color.red;
                    
                }
            }

        }
        /// <summary>
        /// Returns null when no object carries the tag or every one is excluded; because of the
        /// &lt;= comparison, the last of equally near objects wins.
        /// </summary>
        GameObject GetClosestObject(string _tag)
        {
            GameObject[] allObjects = GameObject.FindGameObjectsWithTag(_tag);
            GameObject nearestObject = null;
            
            foreach (GameObject go in allObjects)
            {
                bool excluded = false;
                if (excludeTargetContains != null)
                {
                    foreach (string excludedPart in excludeTargetContains)
                    {
                        // A case-sensitive substring match, so any name containing an excluded
                        // part is skipped.
                        if (go.name.Contains(excludedPart))
                        {
                            excluded = true;
                        }
                    }
                }
                if (excluded)
                {
                    continue;
                }
                if (!nearestObject ||
                    Vector3.Distance(transform.position, go.transform.position) <=
                    Vector3.Distance(transform.position, nearestObject.transform.position))
                {
                    nearestObject = go;
                }
            }
            return nearestObject;
        }
    }
}
