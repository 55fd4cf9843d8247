using UnityEngine;

using UnityEngine.UI;

using SelmeBex.LoginController;

namespace SelmeBex.LobbyManagement
{
    public class CheckForMultiplayerRooms : MonoBehaviour
    {
        /// <summary>
        /// "in" is a C# keyword, so the @ prefix is needed for it to be used as an enum member
        /// name.
        /// </summary>
        enum BBRegionList { asia, au, eu, jp, us, usw, sa, cae, kr, @in, none };

        BBRegionList Current_BBRegion;

        public int[] pingList;
        public int[] roomsList;

        public bool canClick;
        public GameObject baseMainMenuContainer;
        
        public GameObject CompleteCreateRoomUGUIMultiplayer; //contiene la schermata di creazione delle room
        public GameObject ChooseMapUI;//contiene la schermata di riepilogo delle room 

        public GameObject ContainerChooseMPServer; //contiene il bottone per iniziare la ricerca delle room

        public GameObject ContainerChooseMPServerDirect;



        public GameObject MultiplayerRoomsControllerSCRIPT;//contiene lo script da associare


        public BBMainMenuControlMultiplayer mainMenuControlMultiplayer;


        public GameObject TeamChoiceContainer; //contiene la schermata per scegliere la squadra

        public GameObject ShowRoomsWindow; //contiene la lista delle room attive

        public GameObject BBMaxPlayerNumRoot;//contiene la spinta per scegliere il numero di concorrenti

        public GameObject InputFieldLockedPassword; //contiene la scritta per inserire la password di accesso alle room bloccate

        public InputField InputFieldPlayername;

        InputField InputFieldRoomName;

         

        Text UILabelInfoMessageOnMPConnecting;

        public bool useDirectAccess;

        public bool useDirectAccesToSeePlayersInRooms;
        public bool directConnectToBestServer;

    }
}
