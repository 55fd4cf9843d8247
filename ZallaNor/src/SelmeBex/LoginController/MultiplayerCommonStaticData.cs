using UnityEngine;

namespace SelmeBex.LoginController
{
    /// <summary>
    /// Player data shared between the login and the multiplayer screens for the session.
    /// </summary>
    public class MultiplayerCommonStaticData
    {
        public static float MinimumCoinsToStartPlayHand = 100f;
        public static Texture2D avatarImageTexture;
        public static string sharedPlayerName = string.Empty;
        public static string hiddenPlayerEmail = string.Empty;
        public static string avatarImageByte = string.Empty;
    }
}
