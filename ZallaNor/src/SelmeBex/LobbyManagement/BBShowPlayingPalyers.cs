 
/*
 * Holds a scroll view root and an item name, ItemPlayersInRoomForTeamChoice by default; it has no
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

using SelmeBex.LoginController;

namespace SelmeBex.LobbyManagement
{
    public class BBShowPlayingPalyers : MonoBehaviour
    {
        public Transform playersItemsScrollViewRoot;
        public string playersItemsScrollViewName = "ItemPlayersInRoomForTeamChoice";


    }
}
