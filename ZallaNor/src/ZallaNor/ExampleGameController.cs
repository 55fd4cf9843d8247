/*
 * Sets up the player's helicopter when the scene starts, as a coroutine. The helicopter comes from
 * a list indexed by the saved PlayerPrefs int "PLAYER_HELI" (index 0 when none is saved), from a
 * single prefab, or from the scene object tagged "Player". It is then optionally parented under a
 * boat and marked as embedded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ZallaNor
{
    public class ExampleGameController : MonoBehaviour
    {

        /// <summary>
        /// When null, no helicopter is spawned by this script, and docking on a boat then parents
        /// the helicopter already in the scene, the object tagged "Player".
        /// </summary>
        [Header("If Null Is Supposed Heli Already In The Scene, Ignored if Use Hangar Choosen")]
        public GameObject playerHeliPrefab;
        [Header("Used In Case Use Hangar Choosen Heli")]
        public GameObject[] playerHeliPrefabList;
        [Header("If playerHeliPrefab == Null Spawn List Ignored, Can't be null in case Use Hangar Choosen")]
        public Transform heliPlayerSpawnPoint;

        public bool isHeliInstatiatedOnBoat = false;
        public Transform boatWhereInstatiatePlayerHeli;

		public bool useHelicopterChoosenInHangarScene = false;
        IEnumerator Start()
        {
            if (useHelicopterChoosenInHangarScene)
            {
                GameObject _Player = null;// your helicopter GameObject
                if (PlayerPrefs.HasKey("PLAYER_HELI"))
                {
                    // The saved index must lie within playerHeliPrefabList; an index outside it
                    // throws before anything spawns.
                    _Player = Instantiate(playerHeliPrefabList[PlayerPrefs.GetInt("PLAYER_HELI")], heliPlayerSpawnPoint.position, heliPlayerSpawnPoint.rotation);
                }
                else
                {

                    _Player = Instantiate(playerHeliPrefabList[0], heliPlayerSpawnPoint.position, heliPlayerSpawnPoint.rotation);
                }

                // The boat parenting happens only after this wait, not in the same step as the
                // spawn.
                yield return new WaitForEndOfFrame();
                if (isHeliInstatiatedOnBoat)
                {
                    _Player.transform.SetParent(boatWhereInstatiatePlayerHeli);
                    _Player.GetComponent<BBHelicopterScript>().isEmbeddedOtherTransform = true;
                    Debug.Log("player : " + _Player.transform.parent.name);
                }
            }
            else
            {
                // Used as-is when playerHeliPrefab is null; if no object has the tag, _Player
                // stays null and the parenting below would throw.
                GameObject _Player = GameObject.FindGameObjectWithTag("Player");
                if (playerHeliPrefab != null)
                {
                    _Player = Instantiate(playerHeliPrefab, heliPlayerSpawnPoint.position, heliPlayerSpawnPoint.rotation);
                    // The one-second wait applies only to a freshly spawned helicopter.
                    yield return new WaitForSeconds(1);

                }

                yield return new WaitForEndOfFrame();
                if (isHeliInstatiatedOnBoat)
                {
                    _Player.transform.SetParent(boatWhereInstatiatePlayerHeli);
                    _Player.GetComponent<BBHelicopterScript>().isEmbeddedOtherTransform = true;
                    Debug.Log("player : " + _Player.transform.parent.name);
                }
            }

        }

		void Update()
		{
		}
	}
}
