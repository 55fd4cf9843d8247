using UnityEngine;
using UnityEngine.UI;
using Photon;
using ExitGames.Client.Photon;
using SelmeBex.LoginController;
using ExitGames.Client.Photon.LoadBalancing;

namespace SelmeBex.LobbyManagement
{
    public class BBGetAllPlayersInRooms : MonoBehaviour
    {
        public Sprite emptyChair;
        public Sprite avatar;
        public GameObject statsItem;
        public Transform PanelScrollRoot;
        
        public BBMainMenuControlMultiplayer mainMenuControlMultiplayer;
        
    }
}
