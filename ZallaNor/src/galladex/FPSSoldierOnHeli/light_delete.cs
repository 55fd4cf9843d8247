using UnityEngine;
namespace GallaDex.FPSSoldierOnHeli
{
	public class light_delete : MonoBehaviour {

		public Light Light;
		float timeout =  0.5f;
		
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {

			// The light keeps range 15 for about 0.4 seconds, then goes dark.
			if(timeout > 0.1f)
			{
				timeout -= Time.deltaTime;
				Light.range = 15;
			}
			else {
				Light.range = 0;
			}
		}
	}
}
