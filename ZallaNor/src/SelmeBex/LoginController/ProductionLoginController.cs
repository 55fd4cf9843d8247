/*
 * Copies the local player's name, e-mail and avatar texture into MultiplayerCommonStaticData
 * statics, and also stores the avatar as a base64 PNG string. Start does nothing.
 */
using UnityEngine;
using SelmeBex.LoginController;

namespace SelmeBex.LoginController
{
    public class ProductionLoginController : MonoBehaviour
    {

        void Start()
        {

        }

        public void setLocalPlayerData(string sharedName, string hiddeneMail, Texture2D sharedPlayerImage)
        {
            MultiplayerCommonStaticData.avatarImageTexture = sharedPlayerImage;
            MultiplayerCommonStaticData.sharedPlayerName = sharedName;
            MultiplayerCommonStaticData.hiddenPlayerEmail = hiddeneMail;
            // The texture must be readable, because this conversion encodes it to PNG.
            MultiplayerCommonStaticData.avatarImageByte = BBStaticData.getStringByteFromTexture(sharedPlayerImage);
        }

    }
}
