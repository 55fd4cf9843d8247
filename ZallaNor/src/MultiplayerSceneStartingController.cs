
/*
 * Declares an empty component class and aliases PlayerPrefs to UnityEngine's type.
 */
using PlayerPrefs = UnityEngine.PlayerPrefs;

 

public class MultiplayerSceneStartingController : UnityEngine.MonoBehaviour
{
   
}
