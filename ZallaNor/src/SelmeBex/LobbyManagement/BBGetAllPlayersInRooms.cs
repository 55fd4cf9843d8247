/*
 * Holds only inspector-set references: two sprites, a GameObject, a scroll panel root and a
 * multiplayer menu controller; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using SelmeBex.LoginController;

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
