using ExitGames.Client.Photon.LoadBalancing;

using PlayerPrefs = UnityEngine.PlayerPrefs;

 

public class MultiplayerSceneStartingController : UnityEngine.MonoBehaviour
{
   
}
