using UnityEngine;


namespace ZallaNor
{
    /// <summary>
    /// Fires one homing shell at the target handed over by the squad controller. There is no charge
    /// or player input.
    /// </summary>
    public class SoldierShooting : MonoBehaviour
    {


        [HideInInspector]
        public int m_PlayerNumber = 1;            // Used to identify the different players
        public GameObject m_Shell;                   // Prefab of the shell
        public Transform m_FireTransform;            // A child of the tank where the shells are spawned
        public float m_MinLaunchForce = 15f;        // The force given to the shell if the fire button is not held
        public float m_MaxLaunchForce = 30f;        // The force given to the shell if the fire button is held for the max charge time
        public float m_MaxChargeTime = 0.75f;       // How long the shell can charge for before it is fired at max force

        public AudioSource m_ShootingAudio;         // Reference to the audio source used to play the shooting audio. NB: different to the movement audio source
        public AudioClip m_FireClip;                // Audio that plays when each shot is fired

        public bool useManualShoot;


        public void remoteFire(Transform _target,float dam)
        {
            // Lets other components on this soldier react, for example with an animation, before
            // the shell spawns.
            this.SendMessage("gotFireMessage",SendMessageOptions.DontRequireReceiver);

            transform.LookAt(_target.position);
            Fire(_target,dam);
        }

		void OnEnable()
		{
		}
		
		void Start () 
		{
			float newAngle = 30f;

			// Requires a child named shellPoint and tilts it up 30 degrees on X. Any Y or Z
			// rotation it had is reset to zero.
			this.transform.Find("shellPoint").eulerAngles = new Vector3(newAngle,0,0);
		}

		void Update () 
		{
		}


		private void Fire (Transform target,float dam)
		{
			// The shell spawns at m_FireTransform with no launch force. ShellExplosion alone moves
			// it toward the target.
			GameObject go= Instantiate (m_Shell,m_FireTransform.position,m_FireTransform.rotation);
			go.GetComponent<ShellExplosion> ()._target = target;
			go.GetComponent<ShellExplosion>().m_Damage = dam;
		}
    }
}
