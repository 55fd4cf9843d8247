/*
 * Draws a sniper scope overlay: CrossFire as a centred square the height of the screen, with
 * CrossFireBlack over the side strips.
 */
using UnityEngine;
namespace GallaDex.FPSSoldierOnHeli
{
	public class SnaiperRifle_AimControl : MonoBehaviour {
		public Texture2D CrossFire;
		public Texture2D CrossFireBlack;
		
		void OnGUI () {
		
		GUI.DrawTexture(new Rect(Screen.width/2 - Screen.height/2, 0, Screen.height , Screen.height), CrossFire);
		
		// On 1920x1080, the square spans x 420 to 1500.
		GUI.DrawTexture(new Rect(0, 0, Screen.width/2 - Screen.height/2, Screen.height), CrossFireBlack);
		GUI.DrawTexture(new Rect(Screen.width/2 + Screen.height/2, 0, Screen.width, Screen.height ), CrossFireBlack);
		
		}
	}
}
