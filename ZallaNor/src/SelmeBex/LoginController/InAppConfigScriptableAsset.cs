/*
 * Keeps the game's money settings in a ScriptableObject asset; the nested serializable class holds
 * the player's starting money, 1000 unless the asset sets it.
 */
using UnityEngine;

namespace SelmeBex.LoginController
{
    [System.Serializable]
    public class InAppConfigScriptableAsset : ScriptableObject
    {
        public GameMoneySettings gameMoneysettings;

        [System.Serializable]
        public class GameMoneySettings
        {
            public float playerInitialMoney = 1000f;
        }
    }
}
