/*
 * Turns HUD and cockpit needles to follow readings from a BBHelicopterScript. Each frame the
 * selected instrument converts a reading to an absolute angle, rotates the needle by the
 * difference from the angle it stored the frame before, and then stores the new angle. Because
 * only differences are applied, the needle's authored starting pose acts as the zero reading.
 * Start, backed by a one-second repeating check, looks up the helicopter on the object tagged
 * Player, and until one is found Update does nothing. The force and fuel gauges also write their
 * rounded value into a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZallaNor {
	/// <summary>
	/// This script is for all rotating part of Hud and Cockpit - Altimeter, Speed, Force, Compass, Horizon, Fuel...
	/// The parameter with value got from Heli is "Altimeter", "Speed", "Aeordynamic force", "Compass", "Horizon", "Fuel"
	/// </summary>
	public class BBRotatePlane : MonoBehaviour {

		/// <summary>
		/// Select the right instrument
		/// </summary>
		public enum strumentType
		{
			altimeter,
			speed,
			force,
			compass,
			horizon,
			fuel,
			panelSolo
		}
		
		/// <summary>
		/// Chooses the branch in Update's switch; panelSolo has no branch, so a panel set to it
		/// never moves.
		/// </summary>
		public strumentType _strumentType;
		public Transform needleSeconds;
		public Transform needleMinutes;
		public BBHelicopterScript _BBFlyControl;

		/// <summary>
		/// Last absolute angles given to each needle; the next frame rotates only by the change
		/// from these, so resetting them without resetting the needle would shift its zero.
		/// </summary>
		private float savedAngleSeconds;
		private float savedAngleMinutes;
		private float savedAngl_z;
		private float realAngleSeconds;
		private float realAngleMinutes;
		private float realAngle_z;
		private float AngleSeconds;
		private float AngleMinutes;
		private float Angle_z;
		private Vector3 horizonAngle = Vector3.zero;

        public Text rotationValue;
        public Text fuelValue;


        /// <summary>
        /// Reconnects the instruments to the player's helicopter
        /// </summary>
        void resetDashBoardConnectionToPlayer()
        {
            // Replaces the current source of readings with the BBHelicopterScript on the object
            // tagged Player, whatever was assigned before.
            _BBFlyControl = GameObject.FindGameObjectWithTag("Player").GetComponent<BBHelicopterScript>();
        }


        // Use this for initialization
        void Start () {
			
			// A force text assigned in the Inspector is kept, while the fuel text below is always
			// looked up by name.
			if (_strumentType == strumentType.force && !rotationValue)
				rotationValue = GameObject.Find ("textRotationValue").GetComponent<Text> ();
				
			
			if (_strumentType == strumentType.fuel)
				fuelValue = GameObject.Find ("textFuelValue").GetComponent<Text> ();

            GameObject heliGO = GameObject.FindGameObjectWithTag("Player");
            if (heliGO)
            {
                if (!_BBFlyControl)
                {
                    _BBFlyControl = heliGO.GetComponent<BBHelicopterScript>();
                }
            }
            else
            {
                // No helicopter yet: poll once a second, starting after one second, until
                // checkForHeliPlayer finds it and cancels itself.
                InvokeRepeating("checkForHeliPlayer", 1, 1);
            }
        }

        void checkForHeliPlayer()
        {
            GameObject heliGO = GameObject.FindGameObjectWithTag("Player");
            if (heliGO)
            {
                if (!_BBFlyControl)
                {
                    _BBFlyControl = heliGO.GetComponent<BBHelicopterScript>();
                }
                CancelInvoke("checkForHeliPlayer");
            }
        }
	
		// Update is called once per frame
		void Update () {

            if (!_BBFlyControl)
            {
                return;
            }

            switch (_strumentType) {
			case strumentType.altimeter :
				// Two needles share one dial: the fast needle makes a full circle per 100 units
				// and the slow one a tenth as far, so at altitude 250 they stand at 900 degrees
				// (two and a half turns) and 90 degrees.
				AngleSeconds = _BBFlyControl.altitude * 360/100;
				realAngleSeconds = AngleSeconds - savedAngleSeconds;
				savedAngleSeconds = AngleSeconds;
				needleSeconds.RotateAround (needleSeconds.position, Vector3.back, realAngleSeconds);
				
				AngleMinutes = _BBFlyControl.altitude * 36/100;
				realAngleMinutes = AngleMinutes - savedAngleMinutes;
				savedAngleMinutes = AngleMinutes;
				needleMinutes.RotateAround (needleMinutes.position, Vector3.back, realAngleMinutes);
				break;



                
			case strumentType.speed :
				AngleSeconds = _BBFlyControl.speed * 360/100;
				realAngleSeconds = AngleSeconds - savedAngleSeconds;
				savedAngleSeconds = AngleSeconds;
				needleSeconds.RotateAround (needleSeconds.position, Vector3.back, realAngleSeconds);
				
				AngleMinutes = _BBFlyControl.speed * 36/100;
				realAngleMinutes = AngleMinutes - savedAngleMinutes;
				savedAngleMinutes = AngleMinutes;
				needleMinutes.RotateAround (needleMinutes.position, Vector3.back, realAngleMinutes);
				break;


            case strumentType.force:
                // Scales the force to the shown value; a force of 0.3 gives 99.9, displayed as
                // 100, and the needle turns that many degrees.
                AngleSeconds = _BBFlyControl.aerodynamicForce * 333;

                if (rotationValue)
                    rotationValue.text = Mathf.Round(AngleSeconds).ToString();

                realAngleSeconds = AngleSeconds - savedAngleSeconds;
                savedAngleSeconds = AngleSeconds;

                needleSeconds.RotateAround(needleSeconds.position, Vector3.back, realAngleSeconds);
                break;
				
			case strumentType.compass :
				AngleSeconds = _BBFlyControl.airplaneangley;
				realAngleSeconds = AngleSeconds - savedAngleSeconds;
				savedAngleSeconds = AngleSeconds;
				needleSeconds.RotateAround (needleSeconds.position, Vector3.back, realAngleSeconds);
				break;
				
			case strumentType.horizon :
				AngleSeconds = _BBFlyControl.airplaneanglex;
				realAngleSeconds = AngleSeconds - savedAngleSeconds;
				savedAngleSeconds = AngleSeconds;

				AngleMinutes = _BBFlyControl.airplaneangley;
				realAngleMinutes = AngleMinutes - savedAngleMinutes;
				savedAngleMinutes = AngleMinutes;

				Angle_z = _BBFlyControl.airplaneanglez;
				realAngle_z = Angle_z - savedAngl_z;
				savedAngl_z = Angle_z;

				// Pitch change is applied about the needle's local x axis and roll change about
				// its local z axis, in its own space.
				horizonAngle = new Vector3(realAngleSeconds, 0, realAngle_z);
				needleSeconds.Rotate(horizonAngle, Space.Self);

				break;
			case strumentType.fuel:
			
				// Negative fuel is clamped to zero on the helicopter itself, not just for display,
				// so the text never shows a negative value; 25 units then place the needle at 90
				// degrees.
				if (_BBFlyControl.fuel < 0)
					_BBFlyControl.fuel = 0;

					
				fuelValue.text = Mathf.Round(_BBFlyControl.fuel).ToString();
				AngleSeconds = _BBFlyControl.fuel*360/100;
				realAngleSeconds = AngleSeconds - savedAngleSeconds;
				savedAngleSeconds = AngleSeconds;
				needleSeconds.RotateAround (needleSeconds.position, Vector3.back, realAngleSeconds);
				break;
			                
			}
		}
	}
}
