 
/*
 * Keeps the player's coin balance as a float in PlayerPrefs under PLAYER_CASH. The methods read
 * the preference each time instead of caching it, so every instance sees the same value. Start
 * gives a starting balance from the in-app config only when the key is missing. The add and remove
 * methods return the balance read back after writing; their Text versions also show it formatted
 * by getCashValueFromFloat. The checks compare the stored balance with the multiplayer minimum or
 * with a proposed bet.
 */
using UnityEngine;
using UnityEngine.UI;
using SelmeBex.LoginController;


namespace SelmeBex.LoginController
{
    public class CoinsController : MonoBehaviour
    {
        public const string PlayerCoinsTotalValuePlayerPref = "PLAYER_CASH";
        public InAppConfigScriptableAsset inAppConfigScriptableAsset;

        void Awake()
        {
            
        }

        void Start()
        {
            // An existing balance is kept, so only the first run gets the configured starting
            // money.
            if (PlayerPrefs.HasKey(CoinsController.PlayerCoinsTotalValuePlayerPref))
            {


            }
            else
            {
                PlayerPrefs.SetFloat(CoinsController.PlayerCoinsTotalValuePlayerPref, inAppConfigScriptableAsset.gameMoneysettings.playerInitialMoney);
            }

        }

        public float getPlayerCoins()
        {
            // GetFloat returns 0 when the key does not exist yet, for example if this is called
            // before Start.
            return PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
        }

        public float getPlayerCoins(Text _textToUpdate)
        {
            return PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
        }

        public bool canStartGame()
        {
            Debug.Log("canStartGame getPlayerCoins() : " + getPlayerCoins());
            bool retValue = false;
            // A balance equal to the minimum counts as enough.
            if (getPlayerCoins() >= MultiplayerCommonStaticData.MinimumCoinsToStartPlayHand)
            {
                retValue = true;
            }else
            {
                retValue = false;
            }

            return retValue;
        }

        public float addCoins(float value)
        {
            float TempPlayerGameMoney = PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
            TempPlayerGameMoney += value;
            PlayerPrefs.SetFloat(PlayerCoinsTotalValuePlayerPref, TempPlayerGameMoney);

           
            return PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
        }

         public float removeCoins(float value)
        {
            float TempPlayerGameMoney = PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
            // There is no lower bound: removing 30 from 20 stores -10.
            TempPlayerGameMoney -= value;
            PlayerPrefs.SetFloat(PlayerCoinsTotalValuePlayerPref, TempPlayerGameMoney);

             return PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
        }
        public float addCoins(float value, Text _textToUpdate)
        {
            float TempPlayerGameMoney = PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
            TempPlayerGameMoney += value;
            PlayerPrefs.SetFloat(PlayerCoinsTotalValuePlayerPref, TempPlayerGameMoney);

                // For example, a balance of 12345 is shown as "12,345", and a balance of 7 is
                // shown as "7".
                _textToUpdate.text = BBStaticData.getCashValueFromFloat(PlayerPrefs.GetFloat(CoinsController.PlayerCoinsTotalValuePlayerPref));
           



            return PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
        }

        public float removeCoins(float value, Text _textToUpdate)
        {
            float TempPlayerGameMoney = PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
            TempPlayerGameMoney -= value;
            PlayerPrefs.SetFloat(PlayerCoinsTotalValuePlayerPref, TempPlayerGameMoney);
                 _textToUpdate.text = BBStaticData.getCashValueFromFloat(PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref));
           


            return PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
        }

        public bool canExecuteBet(float value)
        {
            bool result = false;
            float playerFactualCash = PlayerPrefs.GetFloat(PlayerCoinsTotalValuePlayerPref);
            // This only checks the bet and does not deduct it: cash 100 with a bet of 100 returns
            // true.
            if(playerFactualCash >= value)
            {
                result = true;
            }

            return result;
        }

    }
}
