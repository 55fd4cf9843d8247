/*
 * Turns a UI element's pointer events or slider changes into Unity SendMessage calls on a set of
 * receiver GameObjects. useEvent picks which single pointer callback (click, press or release)
 * runs clickCall. For button controls, clickCall spawns an optional "tap" prefab and then sends
 * the method named in functionReceiverName, with this GameObject as its argument. The slider path
 * sends the slider's float value instead and shows that value in a child label. The receivers come
 * from the inspector, or from a once-a-second search by tag that starts in Start and stops at the
 * first hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



namespace SelmeBex.GameManagement
{
    public class GallaDexSendMessage : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {

        #region enum
        /// <summary>
        /// Only one pointer callback sends for a given value, so a control never fires twice per
        /// tap.
        /// </summary>
        public enum _EventType
        {
            click,
            buttUP,
            ButtDown,

        }

        public enum ControlType
        {
            button,
            slider,
        }

        /// <summary>
        /// The value decides the reach: normal calls SendMessage on the receiver only, upwards also
        /// reaches its ancestors, and broadcast also reaches its descendants.
        /// </summary>
        public enum MessageType
        {
            normal,
            upwards,
            broadcast
        }
        #endregion

        #region common
        public _EventType useEvent;
        public ControlType controlType;
        public MessageType messageType;

        /// <summary>
        /// When auto-find succeeds, findTarget replaces this whole array, which drops any receivers
        /// set in the inspector.
        /// </summary>
        public GameObject[] gameObjectsReceiver;
        public SendMessageOptions sendMessageOptions;

        public bool wantAutoFindReceiverByTag = true;
        public string tagToFind = "GameController";
        #endregion

        #region controlType button
        public string functionReceiverName = "gotButtonClick";
        #endregion


        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Each event type sends on its own pointer event: click here, ButtDown on press and
            // buttUP on release.
            if (useEvent == _EventType.click)
            {
                clickCall();
            }

        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (useEvent == _EventType.ButtDown)
            {
                clickCall();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (useEvent == _EventType.buttUP)
            {
                clickCall();
            }
        }

        /// <summary>
        /// Polled by InvokeRepeating. An empty search leaves the receivers as they are and keeps
        /// polling. The first non-empty result is stored and cancels the polling, so later objects
        /// with the same tag are never added.
        /// </summary>
        void findTarget()
        {
            GameObject[] gos = GameObject.FindGameObjectsWithTag(tagToFind);

            if (gos != null && gos.Length > 0)
            {
                gameObjectsReceiver = gos;
                this.CancelInvoke("findTarget");
            }
        }


        void Start()
        {
            if (wantAutoFindReceiverByTag)
            {
                // The first search runs one second after Start and then once each second, so
                // clicks in that first second reach only the inspector receivers.
                this.InvokeRepeating("findTarget", 1.0f, 1.0f);
            }


     



        }

        void clickCall()
        {
            if (controlType == ControlType.button)
            {

                // The prefab is loaded on every click. If no resource is named "tap", nothing is
                // spawned, but the message is still sent.
                GameObject tapMe = Resources.Load("tap") as GameObject;
                if (tapMe != null)
                {
                    Instantiate(tapMe);
                }
                foreach (GameObject target in gameObjectsReceiver)
                {
                    switch (messageType)
                    {
                        case MessageType.normal:
                            // Passing this GameObject lets one receiver method tell apart the
                            // buttons that call it.
                            target.SendMessage(functionReceiverName, gameObject, sendMessageOptions);
                            break;
                        case MessageType.broadcast:
                            target.BroadcastMessage(functionReceiverName, gameObject, sendMessageOptions);
                            break;
                        case MessageType.upwards:
                            target.SendMessageUpwards(functionReceiverName, gameObject, sendMessageOptions);
                            break;
                    }

                }
                

            }
        }
        #region control SLIDER
        /// <summary>
        /// Meant to be bound to a slider's value-changed event. It does not check controlType, and
        /// it uses the same method name as the button path.
        /// </summary>
        public void onSliderChangeValue(float val)
        {
            // Shows the raw float in the child named TextValue, for example 0.25 shows as "0.25".
            transform.Find("TextValue").GetComponent<Text>().text = val.ToString();

            foreach (GameObject target in gameObjectsReceiver)
            {
                switch (messageType)
                {
                    case MessageType.normal:
                        target.SendMessage(functionReceiverName, val, sendMessageOptions);
                        break;
                    case MessageType.broadcast:
                        target.BroadcastMessage(functionReceiverName, val, sendMessageOptions);
                        break;
                    case MessageType.upwards:
                        target.SendMessageUpwards(functionReceiverName, val, sendMessageOptions);
                        break;
                }

            }
        }
        #endregion control SLIDER
      

    }
}
