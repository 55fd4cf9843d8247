/*
 * Flies a rigidbody helicopter from input axes or from an automatic take-off and landing routine.
 * Update measures altitude with a downward raycast, turns the collective input v_2 into a
 * main-rotor throttle rotor_Velocity clamped to 0..1, spins the rotor meshes, and handles fuel,
 * the alarm and the altitude cap. checkIfFlying then rewrites the rigidbody constraints and the
 * land/take-off buttons every frame. FixedUpdate turns rotor_Velocity and the axes v, h_2 and the
 * tail value into relative force and torque. Height hold (keepLastY) works by freezing Y position
 * and is toggled from several UI message handlers. Scene objects are looked up by name in Start,
 * or one second later in multiplayerPostStart when isMultiplayer is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;



namespace ZallaNor {
    
    public class BBHelicopterScript : MonoBehaviour {


        /// <summary>
        /// States read by FixedUpdate and Update. Start sets ExecutingManualTakeOff, which switches
        /// to None once altitude passes 20; the other two states are entered only through
        /// gotLansTakeOffButton.
        /// </summary>
        public enum AutoLandingAndTakeOff {
            None,
            ExecutingLanding,
            ExecutingTakeOff,
            ExecutingManualTakeOff

        }

        public AutoLandingAndTakeOff autoLandingAndTakeOff;

        /// <summary>
        /// When set, startup simulates a press on a button named "ButtonTakeOff", which replaces
        /// the manual take-off state with ExecutingTakeOff right away.
        /// </summary>
        public bool autoTakeOffOnStart = true;
        public MonoBehaviour[] listToDeactivateOnRemotePlayer;
        public GameObject[] listToDeactivateOnRemote;
        public MonoBehaviour[] listToDeactivateOnLocal;
        public MonoBehaviour[] listToActivateOnRemote;
        const bool useNewControl = true;
        public bool is2DGame;
        public bool controlledByInput = true;


        public GameObject main_Rotor_GameObject;
        public GameObject tail_Rotor_GameObject;
        /// <summary>
        /// Main-rotor throttle, clamped to [0,1] in Update; it scales lift, torque, fuel drain,
        /// engine audio pitch and rotor spin.
        /// </summary>
        private float rotor_Velocity;

        private float rotor_Rotation;

        /// <summary>
        /// Recomputed each Update as the anti-torque that cancels the main rotor's yaw torque,
        /// minus the yaw input h; FixedUpdate subtracts it along Y.
        /// </summary>
        private float tail_Rotor_Velocity;

        private float tail_Rotor_Rotation;

        [HideInInspector]
        public bool _isFlying;

        /// <summary>
        /// Pitch input, taken from the "Vertical" axis in state None or written by the auto
        /// take-off and landing routines.
        /// </summary>
        [HideInInspector]
        public float v;

        /// <summary>
        /// Roll input from "Horizontal2", read only outside 2D mode.
        /// </summary>
        [HideInInspector]
        public float h_2;
        /// <summary>
        /// Per-frame change to rotor_Velocity; zero lets the throttle ease back toward hover.
        /// </summary>
        [HideInInspector]
        public float v_2;

        /// <summary>
        /// Yaw input from "Horizontal"; it is subtracted from the balancing tail-rotor value.
        /// </summary>
        [HideInInspector]
        public float h;

        /// <summary>
        /// Raycast distance below altitudeSensor. It stays 0 when the sensor is missing or the ray
        /// hits nothing, which reads as being on the ground.
        /// </summary>
        [HideInInspector]
        public float altitude;

        Transform altitudeSensor;

        [HideInInspector]
        public float speed;

        [HideInInspector]
        public float aerodynamicForce;
        [HideInInspector]
        public float airplaneangley;
        [HideInInspector]
        public float airplaneanglex;
        [HideInInspector]
        public float airplaneanglez;

        [HideInInspector]
        public Text infoMessages;

        public Text textMessageFuelAlert;

        public Image lightRedGreenKeepQuote;
        public Sprite[] _greenRedSprite;
        /// <summary>
        /// Height hold. While true, checkIfFlying freezes Y position when flying, and freezes X and
        /// Z as well below 5 units.
        /// </summary>
        public bool keepLastY;

        /// <summary>
        /// While true in state None, Update forces v_2 to -1, which lowers the throttle by 0.001
        /// per frame down to 0.
        /// </summary>
        bool stopEngine;

        AudioSource alarmAS;

        public bool atStartEngineIsStoped;

        public GameObject MUI_Panel;

        public GameObject MobileCommands;

        bool showCameraUnderView;

        GameObject cameraUnderView;

        public Slider SliderPowerFactor;

        Image ImageKeppQuote;

        public bool isEmbeddedOtherTransform;


        float mobile_v;
        float mobile_v2;
        float mobile_h;
        float mobile_h2;

        public bool useKeyBoardCommands;
        public GameObject PanelCommandsForStandAlone;

        Image ButtGoUp;

        Button ButtonLanding;
        Button ButtonTakeOff;
        public SelmeBex.GameManagement.GallaDexSendMessage messButtonLanding;
        SelmeBex.GameManagement.GallaDexSendMessage messButtonTakeOff;





        /// <summary>
        /// Awake replaces this value, so the inspector value has no effect.
        /// </summary>
        [Header("Overrided by BBStaticVariable.heliRotorMaxForce CONST")]
        public float max_Rotor_Force = 22241.107f;

        public float max_Rotor_Velocity = 7200;
        public float max_tail_Rotor_Force = 15000f;
        public float max_Tail_Rotor_Velocity = 2200;
        public float forward_Rotor_Torque_Multiplier = 0.5f;
        public float sideways_Rotor_Torque_Multiplier = 0.5f;
        public bool main_Rotor_Active = true;
        public bool tail_Rotor_Active = true;
        public float maxAltitude = 200;
        public float maxAltitude2DGame = 50;
        /// <summary>
        /// Replaced in Awake. FixedUpdate drains fuelConsume * rotor_Velocity per physics step, so
        /// a full throttle with 0.001 costs 0.001 per step.
        /// </summary>
        public float fuel = 100;
        public float fuelConsume = 0.001f;
        public float _speed = 5f;

        bool playAlarm = true;
        public float landingAltitudeAlarm = 2f;

        /// <summary>
        /// Divides the "Vertical2" axis. At 4, a full stick gives v_2 = 0.25, raising the throttle
        /// by 0.00025 per frame.
        /// </summary>
        [HideInInspector]
        public float powerFactor = 4f;

        /// <summary>
        /// Multiplies the total rotor torque. It is overwritten every Update from the slider value
        /// times 10 when a slider is found.
        /// </summary>
        public float speedFactor = 1f;
		
		public bool isMultiplayer = true;


        /// <summary>
        /// In state None or manual take-off with input control, Update reassigns v_2 from the axis,
        /// so this value lasts only until then.
        /// </summary>
        private void gotDownEngineDOWN() {

            Debug.Log(v_2);
            v_2 = -1f;

        }

        /// <summary>
        /// Toggles the stopped state. Only stopping frees the rigidbody, releases height hold and shows sprite 1.
        /// Restarting changes no constraints or sprites here.
        /// </summary>
        void gotStopEngine() {


            stopEngine = !stopEngine;

            if ( stopEngine ) {
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                keepLastY = false;
                if ( lightRedGreenKeepQuote ) {

                    lightRedGreenKeepQuote.sprite = _greenRedSprite[ 1 ];
                }

            }


        }

 

        /// <summary>
        /// playAlarm gates only the low-altitude alarm in Update; the fuel alarm plays regardless.
        /// Green marks the alarm as enabled.
        /// </summary>
        void gotAlarmButton(GameObject _go ) {


            playAlarm =!playAlarm;

            if (playAlarm ) {
                _go.GetComponent<Image>().color = Color.green;
            } else {
                _go.GetComponent<Image>().color = Color.red;
            }

        }

        /// <summary>
        /// Runs before Start and any physics step, so lift and fuel are set before the first
        /// FixedUpdate.
        /// </summary>
        void Awake() {
            max_Rotor_Force = BBStaticVariable.heliRotorMaxForce;
            WeponsAndFeaturesController.setAchieveStartingValue();
            fuel = WeponsAndFeaturesController.getFuelValue();


        }

        /// <summary>
        /// Does the same scene lookups as Start after a one-second wait. Unlike Start it does not
        /// look up ButtonKeepQuote, so ImageKeppQuote stays unset and its colour updates are
        /// skipped. Update null-checks alarmAS and re-finds altitudeSensor, so it can run during
        /// the wait.
        /// </summary>
        IEnumerator multiplayerPostStart() {

            yield return new WaitForSeconds( 1 );
            cameraUnderView = GameObject.Find( "Camera_below" );

            alarmAS = GameObject.Find( "_alarm" ).GetComponent<AudioSource>();

            GameObject SliderPowerFactorGO = GameObject.Find( "SliderHeliSpeedFactor" );

            if ( SliderPowerFactorGO ) {
                SliderPowerFactor = SliderPowerFactorGO.GetComponent<Slider>();

            }

            GameObject lightRedGreenKeepQuote_go = GameObject.Find( "lightRedGreenKeepQuote" );
            if ( lightRedGreenKeepQuote_go ) {
                lightRedGreenKeepQuote = lightRedGreenKeepQuote_go.GetComponent<Image>();
                lightRedGreenKeepQuote.sprite = _greenRedSprite[ 1 ];
            }

            setLandTakeOffButtons();


            altitudeSensor = this.transform.Find( "altitudeSensor" );

            GameObject infoMessagesGO = GameObject.Find( "textMessageInfo" );
            if ( infoMessagesGO ) {
                infoMessages = GameObject.Find( "textMessageInfo" ).GetComponent<Text>();
            }

            if (MUI_Panel == null ) {
                MUI_Panel = GameObject.Find( "MUI_Panel" );
            }


            // Allows only vertical movement until checkIfFlying or a state change rewrites the
            // constraints.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;


            // Waits for the end of the frame before the simulated take-off press.
            yield return new WaitForEndOfFrame();

            if ( autoTakeOffOnStart ) {

                // The temporary object exists only for its name, because gotLansTakeOffButton
                // switches on _go.name. It is destroyed after one second.
                GameObject initTakeOff = new GameObject( "ButtonTakeOff" );
                gotLansTakeOffButton( initTakeOff );
                Destroy( initTakeOff, 1f );

            }
        }

        void Start() {
            // Every 10 s, reports the current fuel value to WeponsAndFeaturesController.
            InvokeRepeating( "updateFuelConsume" , 10f , 10f );
            keepLastY = false;
            // In this state FixedUpdate leaves v alone, and Update reads v_2 from "Vertical2"
            // without checking stopEngine.
            autoLandingAndTakeOff = AutoLandingAndTakeOff.ExecutingManualTakeOff;

            stopEngine = atStartEngineIsStoped;
			
            // In multiplayer the scene lookups below are skipped here and done in
            // multiplayerPostStart, started here.
            if (isMultiplayer ) {
                StartCoroutine( multiplayerPostStart() );
                return;
			}

            cameraUnderView = GameObject.Find( "Camera_below" );

            alarmAS = GameObject.Find( "_alarm" ).GetComponent<AudioSource>();

            GameObject SliderPowerFactorGO = GameObject.Find( "SliderHeliSpeedFactor" );

            if ( SliderPowerFactorGO ) {
                SliderPowerFactor = SliderPowerFactorGO.GetComponent<Slider>();

            }

            GameObject lightRedGreenKeepQuote_go = GameObject.Find( "lightRedGreenKeepQuote" );
            if ( lightRedGreenKeepQuote_go ) {
                lightRedGreenKeepQuote = lightRedGreenKeepQuote_go.GetComponent<Image>();
                lightRedGreenKeepQuote.sprite = _greenRedSprite[ 1 ];
            }

            setLandTakeOffButtons();


            altitudeSensor = this.transform.Find( "altitudeSensor" );

            GameObject infoMessagesGO = GameObject.Find( "textMessageInfo" );
            if ( infoMessagesGO ) {
                infoMessages = GameObject.Find( "textMessageInfo" ).GetComponent<Text>();
            }

            if (MUI_Panel == null ) {
                MUI_Panel = GameObject.Find( "MUI_Panel" );
            }


            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;


            // Only the single-player path looks up this button, so in multiplayer the keep-height
            // button colour is never updated.
            GameObject ButtonKeepQuote = GameObject.Find( "ButtonKeepQuote" );
            if ( ButtonKeepQuote ) {

                ImageKeppQuote = ButtonKeepQuote.GetComponent<Image>();
            }

            if ( autoTakeOffOnStart ) {

                GameObject initTakeOff = new GameObject( "ButtonTakeOff" );
                gotLansTakeOffButton( initTakeOff );
                Destroy(initTakeOff, 1f);

            }


        } //           S T A R T

        void updateFuelConsume() {

            WeponsAndFeaturesController.setRemoveFuel( fuel );


        }

        void FixedUpdate() {

            // While the damage component reports destruction, all constraints are released and no
            // rotor force is applied.
            if (GetComponent<BBHeliDamageControl>().isDestroying ) {

                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

                return;
            }



            if ( isMultiplayer ) {

            }


            // Drains fuel in proportion to the throttle; at zero throttle no fuel is used.
            fuel -= fuelConsume * rotor_Velocity;


            Vector3 rotor_Torque_Force_Modifier = Vector3.zero;



            // When a soldier is active or input control is off, v and h_2 keep whatever values
            // they last held.
            if ( !GetComponent<GameControlerOnHeli>().soldierOnHeliController.isSoldierActive 
			     && controlledByInput  
			) {
                switch ( autoLandingAndTakeOff ) {
                    case AutoLandingAndTakeOff.None:
                        v = CrossPlatformInputManager.GetAxis( "Vertical" );

                        break;
                    case AutoLandingAndTakeOff.ExecutingLanding:
                        // The out arguments write straight into the fields v and v_2.
                        realExecuteAutolanding(out v , out v_2 );

                        break;
                    case AutoLandingAndTakeOff.ExecutingTakeOff:

                        realExecuteAutoTakeoff(out v , out v_2 );

                        break;

                    case AutoLandingAndTakeOff.ExecutingManualTakeOff:

                        // Manual take-off never touches v. Above 20 it ends exactly as the auto
                        // take-off does: it engages height hold, freezes Y and turns the
                        // indicators green.
                        if ( altitude > 20 ) {


                            autoLandingAndTakeOff = AutoLandingAndTakeOff.None;

                            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;

                            if ( lightRedGreenKeepQuote ) {
                                lightRedGreenKeepQuote.sprite = _greenRedSprite[ 0 ];
                            }


                            if ( ImageKeppQuote ) {
                                ImageKeppQuote.color = Color.green;
                            }
                            keepLastY = true;

                        } else {
                        }



                        break;
                }



                if ( !is2DGame ) {
                    h_2 = CrossPlatformInputManager.GetAxis( "Horizontal2" );
                }
            }


            // X is the pitch torque from v, Z the roll torque from -h_2, and Y is fixed at 1,
            // which is the main rotor's own yaw torque. For example v = 1 and h_2 = 0 give (0.5,
            // 1, 0) with the default multipliers.
            Vector3 direction_torque = new Vector3(v * forward_Rotor_Torque_Multiplier , 1 , -h_2 * sideways_Rotor_Torque_Multiplier * _speed );



            if ( main_Rotor_Active ) {
                rotor_Torque_Force_Modifier += direction_torque * max_Rotor_Force * rotor_Velocity;
                // Lift acts along the craft's local up and is proportional to the throttle, so
                // tilting the body tilts the thrust.
                GetComponent<Rigidbody>().AddRelativeForce( Vector3.up * max_Rotor_Force * rotor_Velocity );
                // Slerps pitch and roll toward level while keeping the yaw, faster at higher
                // throttle. It skips the correction when tilted 80 degrees or more.
                if ( Vector3.Angle( Vector3.up , transform.up ) < 80f ) {
                    transform.rotation = Quaternion.Slerp( transform.rotation , Quaternion.Euler( 0 , transform.rotation.eulerAngles.y , 0 ) , Time.deltaTime * rotor_Velocity * 2f );
                }
            }
            if ( tail_Rotor_Active ) {
                // Cancels the Y component added above; the net yaw torque depends on
                // tail_Rotor_Velocity set in Update.
                rotor_Torque_Force_Modifier -= Vector3.up * max_tail_Rotor_Force * tail_Rotor_Velocity;
            }
            GetComponent<Rigidbody>().AddRelativeTorque( rotor_Torque_Force_Modifier * speedFactor );

        }


        /// <summary>
        /// ButtGoUp is assigned only by the GameObject overload, so that overload must run first.
        /// Red means the hold is on here, the reverse of the other indicators.
        /// </summary>
        void MUI_GoUpQuote(bool wantKeep ) {


            if ( !wantKeep){
                keepLastY = false;
                ButtGoUp.color = Color.green;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            } else {
                keepLastY = true;
                ButtGoUp.color = Color.red;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
            }

        }

        /// <summary>
        /// Caches the pressed button's Image on the first call, then toggles height hold.
        /// </summary>
        void MUI_GoUpQuote( GameObject _go) {

            if ( !ButtGoUp ) {
                ButtGoUp = _go.GetComponent<Image>();

            }

            if ( keepLastY ) {
                keepLastY = false;
                ButtGoUp.color = Color.green;

                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            } else {
                keepLastY = true;
                ButtGoUp.color = Color.red;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
            }

        }

        /// <summary>
        /// Toggles height hold and updates both indicators. In 2D the Z position and Y rotation
        /// stay frozen in both states, and engaging the hold clears a negative pitch input.
        /// checkIfFlying rewrites the constraints again on the next frame.
        /// </summary>
        void MUI_keepQuote( ) {

            keepLastY = !keepLastY;

            if ( keepLastY ) {
                if ( lightRedGreenKeepQuote ) {
                    lightRedGreenKeepQuote.sprite = _greenRedSprite[ 0 ];
                }

                if ( ImageKeppQuote ) {
                    ImageKeppQuote.color = Color.green;
                }
                if ( !is2DGame ) {
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;

                } else {
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationY;

                }


                if ( v < 0f )
                {
                    v = 0f;
                }

            } else {
                if ( lightRedGreenKeepQuote ) {
                    lightRedGreenKeepQuote.sprite = _greenRedSprite[ 1 ];
                }
                if ( ImageKeppQuote ) {
                    ImageKeppQuote.color = Color.red;
                }

                if ( !is2DGame ) {
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                } else {
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;
                }

            }


        }

        void Update() {

            if ( GetComponent<BBHeliDamageControl>().isDestroying ) {

                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

                return;
            }


            if ( Input.GetKeyDown( KeyCode.Escape ) && isMultiplayer) {



            }


            RaycastHit hit; // get altitude
            float distanceToGround = 0f;
            if ( altitudeSensor != null )
                if ( Physics.Raycast( altitudeSensor.position , -Vector3.up , out hit ) ) {
                    distanceToGround = hit.distance;
                }

            altitude = distanceToGround;
            // Plays the alarm between 0.3 and landingAltitudeAlarm; below 0.3 counts as landed and
            // stays silent. Nothing here stops the alarm.
            if ( altitude < landingAltitudeAlarm ) {
                if( altitude < 0.3f) {

                } else {


                    if (alarmAS != null && playAlarm) {
                        if ( !alarmAS.isPlaying ) {
                            alarmAS.Play();
                        }
                    }

                }

            }


            airplaneangley = transform.eulerAngles.y;
            airplaneanglex = transform.eulerAngles.x;
            airplaneanglez = transform.eulerAngles.z;

            // Scaled velocity magnitude. realExecuteAutolanding compares this scaled value with 6.
            speed = GetComponent<Rigidbody>().velocity.magnitude * 2.237f;


            if ( altitudeSensor == null ) {

                altitudeSensor = this.transform.Find( "altitudeSensor" );
            }

            // Pitch follows the throttle, from 0 when idle to 1 at full.
            GetComponent<AudioSource>().pitch = rotor_Velocity;
            if ( main_Rotor_Active ) {
                main_Rotor_GameObject.transform.rotation = transform.rotation * Quaternion.Euler( -90 , rotor_Rotation , 0 );

            }
            if ( tail_Rotor_Active ) {
                tail_Rotor_GameObject.transform.rotation = transform.rotation * Quaternion.Euler( tail_Rotor_Rotation , 0 , 0 );
            }

            // The spin angle advances max velocity × throttle × deltaTime degrees; a throttle of
            // 0.5 gives 3600 degrees per second for the main rotor.
            rotor_Rotation += max_Rotor_Velocity * rotor_Velocity * Time.deltaTime;
            tail_Rotor_Rotation += max_Tail_Rotor_Velocity * rotor_Velocity * Time.deltaTime;



            // CONTROL INPUT ------------------------------




            float tail_Rotor_Velocity_Default = ( GetComponent<Rigidbody>().mass * Mathf.Abs( Physics.gravity.y ) ) / ( max_Rotor_Force );


            // Tail value whose torque, max_tail_Rotor_Force × value, equals the main rotor's Y
            // torque, max_Rotor_Force × rotor_Velocity. With 30000, 0.5 and 15000 it is 1.0. It
            // uses the throttle from before this frame's change.
            float tail_Rotor_Velocity_Default_Modifier = ( max_Rotor_Force * rotor_Velocity ) / max_tail_Rotor_Force;




            //UP
            if ( !GetComponent<GameControlerOnHeli>().soldierOnHeliController.isSoldierActive 
			    && controlledByInput 
			) {
                switch ( autoLandingAndTakeOff ) {
                    case AutoLandingAndTakeOff.None:

                        if ( !stopEngine ) {
                            // A stopped engine overrides the stick and keeps pulling the throttle
                            // down.
                            v_2 = CrossPlatformInputManager.GetAxis( "Vertical2" ) / powerFactor;
                        } else {
                            v_2 = -1f;
                        }

                        break;
                    case AutoLandingAndTakeOff.ExecutingManualTakeOff:

                        v_2 = CrossPlatformInputManager.GetAxis( "Vertical2" ) / powerFactor;

                        break;
                }


            }

            //FORWARD
            if ( !GetComponent<GameControlerOnHeli>().soldierOnHeliController.isSoldierActive 
			    && controlledByInput 
			    && !is2DGame
			) {
                h = CrossPlatformInputManager.GetAxis( "Horizontal" );
            }

            if ( v_2 != 0 ) {
                // The change is applied per frame, not per second. The auto take-off's v_2 of 2
                // adds 0.002 each frame.
                rotor_Velocity += v_2 * 0.001f;


            } else {
                // With no collective input, the throttle eases toward mass·|g|/max_Rotor_Force,
                // the throttle whose lift equals the weight. For example 1000 kg, 9.81 and 19620
                // give 0.5. The factor deltaTime²·15 is small: 0.006 per frame at 0.02 s.
                rotor_Velocity = Mathf.Lerp( rotor_Velocity , tail_Rotor_Velocity_Default , Time.deltaTime * Time.deltaTime * 15f );
            }

            // With h = 0 the yaw torques cancel, and positive h reduces the anti-torque.
            tail_Rotor_Velocity = tail_Rotor_Velocity_Default_Modifier - h;


            if ( rotor_Velocity > 1f ) {
                rotor_Velocity = 1;
            } else if ( rotor_Velocity < 0 ) {
                rotor_Velocity = 0;
            }

            aerodynamicForce = rotor_Velocity;




            // Below 10 it shows the alert and plays the alarm whatever playAlarm says. Below 0 it
            // stops the engine and releases the hold.
            if ( fuel < 10f ) {
                if ( textMessageFuelAlert != null ) {
                    textMessageFuelAlert.text = "!!! !!! !!! FUEL Alert : " + fuel;
                    textMessageFuelAlert.enabled = true;
                }

                if ( alarmAS != null && !alarmAS.isPlaying ) {
                    alarmAS.Play();
                }

                if ( fuel < 0f ) {
                    stopEngine = true;
                    keepLastY = false;
                    if ( lightRedGreenKeepQuote ) {
                        lightRedGreenKeepQuote.sprite = _greenRedSprite[ 1 ];
                    }

                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                }
            }

            if ( keepLastY ) {

            }
			

            if ( !is2DGame ) {
                if ( transform.position.y > maxAltitude ) {
                    // In 3D the craft is pushed back to 20 units below the cap, so 200 becomes
                    // 180. In 2D it is clamped at the cap itself.
                    transform.position = new Vector3( transform.position.x , maxAltitude - 20f , transform.position.z );
                }
            } else {

                if ( transform.position.y > maxAltitude2DGame ) {
                    transform.position = new Vector3( transform.position.x , maxAltitude2DGame , transform.position.z );
                }

            }
			
			checkIfFlying();
			

            if ( SliderPowerFactor ) {
                // A slider value of 0.5 gives a speedFactor of 5.
                speedFactor = SliderPowerFactor.value * 10;
            }
        }


        /// <summary>
        /// Counts as flying above 2 units. An embedded craft is detached from its parent once above
        /// 5. Constraints are rewritten on every call, so they override what the UI handlers set:
        /// flying without hold clears them, and on the ground without hold X and Z are frozen.
        /// </summary>
        private void checkIfFlying() {

            if ( altitude > 2 ) {
                if ( isEmbeddedOtherTransform && altitude > 5) {
                    transform.SetParent( null );
                    isEmbeddedOtherTransform = false;
                }
                _isFlying = true;
                if ( keepLastY ) {

                    if ( altitude < 5f ) {
                        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;

                    } else {
                        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
                    }

                } else {
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                }
                // A 2D craft keeps its plane in both states, as MUI_keepQuote sets it.
                if ( is2DGame ) {
                    GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;
                }

            } else {
                _isFlying = false;

                if ( !keepLastY ) {
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                }

            }
			
			if (controlledByInput) {
                // Shooting is allowed only while flying and under input control; receivers are
                // optional.
                gameObject.SendMessage( "_canShoot" , _isFlying , SendMessageOptions.DontRequireReceiver );

            } else {
                gameObject.SendMessage( "_canShoot" , false , SendMessageOptions.DontRequireReceiver );

            }
            

            // Buttons change only in state None. Between 2 and 8 units while flying they keep
            // their current state. The landing button becomes active above 8, and the take-off
            // button when on the ground.
            if ( autoLandingAndTakeOff == AutoLandingAndTakeOff.None ) {

                if ( _isFlying ) {
                    if ( altitude > 8f ) {
                        if ( ButtonLanding ) {
                            ButtonLanding.interactable = true;
                            messButtonLanding.enabled = true;
                            ButtonTakeOff.interactable = false;
                            messButtonTakeOff.enabled = false;
                        }
                    } else if ( altitude < 2f ) {


                    }
                } else {
                    if ( ButtonTakeOff ) {
                        ButtonTakeOff.interactable = true;
                        messButtonTakeOff.enabled = true;
                    }

                    if ( ButtonLanding ) {
                        ButtonLanding.interactable = false;
                        messButtonLanding.enabled = false;
                    }
                }
            }

        } //-


        /// <summary>
        /// Below 20 it applies a slight nose input and v_2 = 2, so the throttle rises by 0.002 per
        /// frame and the hover easing never applies. At 20 or above it returns to None and engages
        /// height hold.
        /// </summary>
        void realExecuteAutoTakeoff(out float v , out float v_2) {


            v = 0f;
            v_2 = 0f;
            if ( altitude < 20f ) {


                v = -0.1f;
                v_2 = 2f;

                if ( infoMessages ) {
                    infoMessages.text = "起飞";
                }
            } else {


                autoLandingAndTakeOff = AutoLandingAndTakeOff.None;

                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;

                if ( lightRedGreenKeepQuote ) {
                    lightRedGreenKeepQuote.sprite = _greenRedSprite[ 0 ];
                }


                if ( ImageKeppQuote ) {
                    ImageKeppQuote.color = Color.green;
                }
                keepLastY = true;

                if ( infoMessages ) {
                    infoMessages.text = string.Empty;
                }
            }



        }




        /// <summary>
        /// Above 10, v_2 is -0.001 when speed exceeds 6 and -0.05 otherwise; below 10 the pitch is
        /// zeroed and the throttle sinks slowly. The X/Z freeze is reapplied every physics step,
        /// while checkIfFlying also rewrites constraints each frame. The routine ends in None below
        /// 2 and clears the status text.
        /// </summary>
        void realExecuteAutolanding(out float v , out float v_2) {



            if ( altitude < 10f ) {


                v = 0f;

                v_2 = -0.001f;

            } else {
                v = 0.1f;

                if ( speed > 6f ) {
                    v_2 = -0.001f;
                } else {
                    v_2 = -0.05f;
                }

            }




            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

            if ( infoMessages ) {
                infoMessages.text = "降落";
            }
            if ( altitude < 2 ) {

                autoLandingAndTakeOff = AutoLandingAndTakeOff.None;

                if ( infoMessages ) {
                    infoMessages.text = string.Empty;
                }
            }


        }

        /// <summary>
        /// Caches the land and take-off buttons and their message components by object name.
        /// Landing starts disabled and take-off enabled; a missing button leaves its fields null.
        /// </summary>
        private void setLandTakeOffButtons() {

            GameObject button = GameObject.Find( "ButtonLanding" );
            if ( button ) {

                ButtonLanding = button.GetComponent<Button>();
                ButtonLanding.interactable = false;
                messButtonLanding = button.GetComponent<SelmeBex.GameManagement.GallaDexSendMessage>();


            }

            button = GameObject.Find( "ButtonTakeOff" );
            if ( button ) {

                ButtonTakeOff = button.GetComponent<Button>();
                ButtonTakeOff.interactable = true;

                messButtonTakeOff = button.GetComponent<SelmeBex.GameManagement.GallaDexSendMessage>();


            }


        }

        /// <summary>
        /// Landing resets the slider, so speedFactor drops to its minimum × 10 on the next Update.
        /// It also releases the hold, enters ExecutingLanding and sets the throttle straight to
        /// 0.6. Take-off only resets the slider and sets the state; the hold is engaged later at 20
        /// units.
        /// </summary>
        void gotLansTakeOffButton(GameObject _go) {

            switch ( _go.name ) {
                case "ButtonLanding":
                    if ( SliderPowerFactor ) {
                        SliderPowerFactor.value = SliderPowerFactor.minValue;
                    }
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

                    if ( lightRedGreenKeepQuote ) {
                        lightRedGreenKeepQuote.sprite = _greenRedSprite[ 1 ];
                    }

                    if ( ImageKeppQuote ) {
                        ImageKeppQuote.color = Color.red;
                    }

                    keepLastY = false;

                    autoLandingAndTakeOff = AutoLandingAndTakeOff.ExecutingLanding;
                    ButtonLanding.interactable = false;

                    messButtonLanding.enabled = false;


                    rotor_Velocity = 0.6f;

                    break;
                case "ButtonTakeOff":
                    if ( SliderPowerFactor ) {
                        SliderPowerFactor.value = SliderPowerFactor.minValue;
                    }
                    autoLandingAndTakeOff = AutoLandingAndTakeOff.ExecutingTakeOff;

                    if ( ButtonTakeOff ) {
                        ButtonTakeOff.interactable = false;
                    }
                    if ( messButtonTakeOff ) {
                        messButtonTakeOff.enabled = false;
                    }

                    break;

            }



        }


        void gotShowHelpButton(GameObject _go) {


        }

        /// <summary>
        /// Shows the text for 8 seconds and then clears it. An earlier call's coroutine still
        /// clears the text 8 s after its own start, even if a later message replaced it.
        /// </summary>
        IEnumerator ie_showMessageInfo(string message) {

            if ( !infoMessages ) {

                yield break;
            }

            infoMessages.text = message;

            yield return new WaitForSeconds(8f);

            infoMessages.text = string.Empty;

        }
        /// <summary>
        /// Public entry point, so other components can show a message without starting the
        /// coroutine themselves.
        /// </summary>
        public void showMessageInfo(string message) {

            StartCoroutine(ie_showMessageInfo(message));

        }
    }
}
