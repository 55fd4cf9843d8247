/*
 * Holds game configuration as a Unity ScriptableObject asset: server and lobby access choices, a
 * coin-system mode, a list of local maps, the scenes to launch and two player-data URLs. The
 * nested serializable classes group related fields, and the enums limit each choice to a fixed set
 * of options.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SelmeBex.LoginController
{
    [System.Serializable]
    public class GameDataScriptable : ScriptableObject
    {
		
        public ServerAccessData serverAccessData;
        public CoinsSystemSettings coinsSystemSettings;
        /// <summary>
        /// Starts as an empty list, so a new instance has a list to add maps to rather than a null
        /// field.
        /// </summary>
        public List<LocalMapsData> localMapsData = new List<LocalMapsData>();
		
        public enum ServerAccessMode
        {
            SingleServer,
            BestServer,
        }

        public enum LobbyRoomAccessMode
        {
            FindFreeSeatAngGoAutoCreateRoom,
            FindFreeSeatAngGoAskForCreateRoom,
            PlayerChoose,
        }

        public enum MaxPlayersInRoomOnCreate
        {
            /// <summary>
            /// The underlying values follow declaration order, 0 for Two through 5 for Twelve, so
            /// each name equals twice its value plus two; Eight is 3, and 3*2+2 = 8.
            /// </summary>
            Two, Four, Six, Eight, Ten, Twelve
        }

        public bool UsePhotonCloudServer = true;

        public string MultiplayerSceneToLaunch = string.Empty;
        public string SinglePlayerSceneToLaunch = string.Empty;

        public string URLPlayersDataPathFolder = "http://www.game-server.example/_newapps/playerLoginCheckDemo/players/";
        public string URLUploadPlayersdataScriptPath = "http://www.game-server.example/_newapps/playerLoginCheckDemo/addPlayer.php";

        [System.Serializable]
        public class LocalMapsData
        {
            public string sceneName;
            public string sceneNameToShow;
            public string scenePathOnproject = "Assets/HeliSimAssetRoot/Scene/DemoGameScene/";
            public Texture2D sceneIcon;
            public bool enabled = true;
            public bool isInSceneBuils;
        }

        [System.Serializable]
        public class ServerAccessData
        {
            public ServerAccessMode serverAccessMode;
            public LobbyRoomAccessMode lobbyRoomAccessMode;
            public MaxPlayersInRoomOnCreate maxPlayersInRoomOnCreate;
            public bool atLoginSaveStartingRoomValue = true;
        }

        [System.Serializable]
        public class CoinsSystemSettings
        {
            public CoinsSystemSettingsMode coinsSystemSettingsMode;
        }

        public enum CoinsSystemSettingsMode
        {
            UseInAppAndRewardedVideo,
            UseOnlyRewardedVideo,
            UseOnlyInApp,
            GiveCoinsForFree,
        }
    }
}
