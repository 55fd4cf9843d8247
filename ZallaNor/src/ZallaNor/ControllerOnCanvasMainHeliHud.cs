/*
 * Runs the in-flight HUD. Start sets up the standalone layout once a Player-tagged helicopter
 * exists, then shows a wait message and hides the down camera. Button handlers open and close the
 * HUD, swap radar and down camera, and dispatch panel buttons by name to exit, retry, close the
 * fuel panel or start a refuel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ZallaNor {

    public class ControllerOnCanvasMainHeliHud : MonoBehaviour
    {
        public bool isMultiplayer = true;
        public Text textMessageInfo;
        public GameObject chatComponent;
        public Transform rootChatContainer;
        public Image ImageGotChatMessage;
        public GameObject RadarGO;
        public GameObject CameraDownGO;
        public GameObject[] toRemoveOnMultiplayer;

        public GameObject completeHudRoot;
        public GameObject ButtonShowHud;
        public Animator HUDAnim;

        public GameObject panelCommandViewForStandAlone;
        public GameObject SoldierCommandsOnStandAlone;
        public GameObject PanelMobileCommand;
        public GameObject PanelGameOver;
        public GameObject PanelGetFuel;
        public GameObject PanelHeliRepair;
        public GameObject CanvasBuyWeaponsPrefab;

        public GameObject[] ToremoveAfterNseconds;


        public void gotButtonShowHud()
        {
            ButtonShowHud.SetActive(false);
            HUDAnim.SetTrigger("Open");
        }

        public void gotButtonHideHud()
        {
            // Hiding the HUD also closes an open chat panel. The null check lets the HUD work
            // without one.
            HUDAnim.SetTrigger("Close");
            ButtonShowHud.SetActive(true);
            if (chatComponent && chatComponent.activeSelf)
            {
                chatComponent.SetActive(false);
            }
        }

        void Awake()
        {
            // Awake runs before Start, so this overrides any Inspector value and Start always
            // takes the standalone branch.
            isMultiplayer = false;
        }

        /// <summary>
        /// Start calls this by name through Invoke, so a rename must also change that string.
        /// </summary>
        void hideInfoCompnents()
        {
            foreach (GameObject g in this.ToremoveAfterNseconds)
            {
                if (g != null)
                {
                    Destroy(g);
                }
            }
        }

        // Use this for initialization
        IEnumerator Start()
        {
            this.Invoke("hideInfoCompnents", 12);
            if (isMultiplayer)
            {
            }
            else
            {
                GameObject ButtonOpenChatGO = GameObject.Find("ButtonOpenChat");
                if (ButtonOpenChatGO)
                {
                    ButtonOpenChatGO.SetActive(false);
                }

                // Polls each frame until the helicopter exists, so the HUD may load before it
                // spawns.
                yield return new WaitUntil(() => (GameObject.FindGameObjectWithTag("Player") != null));


                GameObject _playerHeli = GameObject.FindGameObjectWithTag("Player");
                if (_playerHeli)
                {
                    GameControlerOnHeli _stdHeli = _playerHeli.GetComponent<GameControlerOnHeli>();
                    //forStandAloneActivateComponents

                    if (_stdHeli.useSoldierOnHeli)
                    {
                        // Fills slot 1 of the soldier controller's list, so that list needs at
                        // least two entries.
                        _stdHeli.soldierOnHeliController.toEnableOnActivateSoldier[1] = SoldierCommandsOnStandAlone;
                    }

                    RadarGO.SetActive(true);
                }
                else
                {
                    Destroy(this.gameObject);
                    yield break;
                }
            }

            // Runs alongside the rest of Start. The message stays 6 seconds, while the down camera
            // goes off after 2.
            StartCoroutine(showMessage("Please Wait...", 6));
            yield return new WaitForSeconds(2);
            CameraDownGO.SetActive(false);
        }

        public void processButtonClick(GameObject _go)
        {
            // Buttons are matched by GameObject name, so renaming one in the scene silently drops
            // its action.
            switch (_go.name)
            {
                case "ButtonExitOnGameOverPanel":
                    {
                        SceneManager.LoadScene(0);
                    }
                    break;

                case "ButtonRepeatOnGameOverPanel":
                    {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                    break;

                case "ButtonExitOnGetFuel":
                    {
                        PanelGetFuel.SetActive(false);
                    }
                    break;

                case "ButtonGetFuelViewRewarded":
                    {
                        RefuelController refuelController = FindObjectOfType<RefuelController>();
                        if (refuelController)
                        {
                            // Both panel buttons are locked before the refuel starts, so it can't
                            // be launched twice or the panel closed midway. The coroutine runs on
                            // this HUD's behaviour.
                            _go.GetComponent<Button>().interactable = false;
                            PanelGetFuel.transform.Find("ButtonExitOnGetFuel").GetComponent<Button>().interactable = false;
                            StartCoroutine(refuelController.executeRefuel());
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the text after secToHide even if a later call has replaced it, so overlapping
        /// messages can be cut short.
        /// </summary>
        IEnumerator showMessage(string message, float secToHide)
        {
            textMessageInfo.text = message;
            yield return new WaitForSeconds(secToHide);

            textMessageInfo.text = string.Empty;
        }

        void gotOpenChatButton()
        {
            if (chatComponent.activeSelf)
            {
                chatComponent.SetActive(false);
            }
            else
            {
                chatComponent.SetActive(true);
            }
        }

        /// <summary>
        /// Sets radar and down camera to opposite states, keyed on whether the radar is active.
        /// </summary>
        public void gotTogleRadarButton()
        {
            if (RadarGO.activeSelf)
            {
                RadarGO.SetActive(false);
                CameraDownGO.SetActive(true);
            }
            else
            {
                RadarGO.SetActive(true);
                CameraDownGO.SetActive(false);
            }
        }
    }

}
