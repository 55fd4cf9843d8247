using UnityEngine;
namespace GallaDex.FPSSoldierOnHeli
{
	public class Crosshair : MonoBehaviour {

		public Texture2D crosshairTexture;

		/// <summary>
		/// Set once in Start, so a later screen resize leaves it off-centre.
		/// </summary>
		private Rect position;

		void Start()
		{
			// set the texture to be in the middle of the screen
			position = new Rect((Screen.width - crosshairTexture.width) / 2,
			                    (Screen.height - crosshairTexture.height ) / 2,
			                    crosshairTexture.width,
			                    crosshairTexture.height );
		}

		void OnGUI()
		{
			// draw crosshair
			GUI.DrawTexture( position, crosshairTexture );
		}

	}

}
