/*
 * Keeps the player's ammunition and fuel counts in PlayerPrefs and credits stock when a store
 * purchase succeeds. Six weapon kinds are stored as ints and fuel as a float, each under its own
 * key. setAchieveStartingValue seeds these keys once, guarded by a flag key, and the get, add and
 * remove methods read and write the same keys. GotInAppPurchaseSuccess maps a product id from
 * either of two id sets to a slot number through a lazily built table, then calls the add methods
 * with a fixed amount. All members are static, so the only state is PlayerPrefs and that shared
 * table.
 */
using UnityEngine;
using System.Collections.Generic;


namespace ZallaNor
{
    public class WeponsAndFeaturesController : MonoBehaviour
    {
        #region Apple and google inapp purchases


        /// <summary>
        /// Store product ids. Each one is paired in productIdTable with the matching MAC-prefixed
        /// id below, and both ids of a pair credit the same stock.
        /// </summary>
        const string AppleAndGoogleProduct_get_10000_bullets = "get_10000_bullets";
        const string AppleAndGoogleProduct_get_1000_bombs = "get_1000_bombs";
        const string AppleAndGoogleProduct_get_1000_missile = "get_1000_missile";
        const string AppleAndGoogleProduct_get_1000_missileHeat = "get_1000_missileHeat";
        const string AppleAndGoogleProduct_get_1000_missileAntiSoldier = "get_1000_missileAntiSoldier";
        const string AppleAndGoogleProduct_get_1000_missileClusterBombs = "get_1000_missileClusterBombs";
        const string AppleAndGoogleProduct_get_1000_gallonsFuel = "get_1000_gallonsFuel";

        const string MACProduct_get_10000_bullets = "MAC_get_10000_bullets";
        const string MACProduct_get_1000_bombs = "MAC_get_1000_bombs";
        const string MACProduct_get_1000_missile = "MAC_get_1000_missile";
        const string MACProduct_get_1000_missileHeat = "MAC_get_1000_missileHeat";
        const string MACProduct_get_1000_missileAntiSoldier = "MAC_get_1000_missileAntiSoldier";
        const string MACProduct_get_1000_missileClusterBombs = "MAC_get_1000_missileClusterBombs";
        const string MACProduct_get_1000_gallonsFuel = "MAC_get_1000_gallonsFuel";



        #endregion

        /// <summary>
        /// PlayerPrefs key whose presence marks that starting stock was written. Only HasKey is
        /// checked, so any stored value counts, and deleting the key makes the next seeding call
        /// overwrite the current counts.
        /// </summary>
        public const string SETTED_ACHIEVE_DATA = "SETTED_ACHIEVE_DATA";
    

        /// <summary>
        /// PlayerPrefs key names for each stock kind. Changing a string here points reads at a new
        /// key, which returns 0 until written, and leaves the old stored count behind.
        /// </summary>
        public class PlayerArmoryDataDef
        {
            public const string BombsDef ="AVAIABLE_BOMBS";
            public const string MissileDef = "AVAIABLE_MISSILE";
            public const string MissileAntiSoldierDef = "AVAIABLE_MISSILE_ANTISOLDIER";
            public const string MissileClusterBombsDef = "AVAIABLE_MISSILE_CLUSTERBOMBS";
            public const string MissileHeatSeekingDef = "AVAIABLE_MISSILE_HEAT";
            public const string bulletsDef = "AVAIABLE_BULLETS";
            public const string FuelDef = "AVAIABLE_FUEL";
        }
        /// <summary>
        /// Amounts written on first seeding. Fuel is a float because it is stored with SetFloat.
        /// </summary>
        public class PlayerStartingValues
        {
            public const int BombsAtStart = 100;
            public const int MissileAtStart = 100;
            public const int MissileAntiSoldierAtStart = 100;
            public const int MissileClusterBombsAtStart = 100;
            public const int MissileHeatAtStart = 100;
            public const int BullestAtStart = 1000;
            public const float FuelAtStart = 500;
        }
        /// <summary>
        /// Per-kind amounts tied to a rewarded video view, e.g. 500 bullets and 200 fuel against
        /// 100 for each bomb or missile kind.
        /// </summary>
        public class PlayerGetStuffValueOnRewardedVideoView
        {
            public const int BombsOnView = 100;
            public const int MissileOnView = 100;
            public const int MissileAntiSoldierOnView = 100;
            public const int MissileClusterBombsOnView = 100;
            public const int MissileHeatOnView = 100;
            public const int BullestOnView = 500;
            public const int FuelOnView = 200;

        }
        /// <summary>
        /// Selects which int key the get, add and remove methods touch. Fuel has no member here
        /// because it uses separate float methods. These numbers are not the slot numbers in
        /// productIdTable: Bomb is 0 here, but slot 1 there.
        /// </summary>
        public enum RequestValueType
        {
            Bomb = 0,
            Missile = 1,
            MissileHeat = 2,
            Bullets = 3,
            MissileAntiSoldier = 4,
            MissileClusterBombs = 5

        }
        /// <summary>
        /// Maps each product id to a slot number from 0 to 6, with two ids per slot. It stays null
        /// until the first call to GotInAppPurchaseSuccess with a non-null id.
        /// </summary>
        static Dictionary<string,int> productIdTable;
       

        /// <summary>
        /// Returns the stored count for the requested kind. A missing key or an enum value outside
        /// the switch yields 0.
        /// </summary>
        public static int getAchieveValue(RequestValueType type)
        {
            int currValue = 0;

            switch (type)
            {
                case RequestValueType.Bomb:
                    currValue =  PlayerPrefs.GetInt(PlayerArmoryDataDef.BombsDef);
                    break;
                case RequestValueType.Missile:
                    currValue =  PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileDef);
                    break;
                case RequestValueType.MissileHeat:
                    currValue =  PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileHeatSeekingDef);
                    break;
                case RequestValueType.Bullets:
                    currValue =  PlayerPrefs.GetInt(PlayerArmoryDataDef.bulletsDef);
                    break;
                case RequestValueType.MissileAntiSoldier:
                    currValue =  PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileAntiSoldierDef);
                    break;
                case RequestValueType.MissileClusterBombs:
                    currValue =  PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileClusterBombsDef);
                    break;
            }
            return currValue;
        }

        /// <summary>
        /// A missing key reads as 0, so fuel is 0 until setAchieveStartingValue or setAddFuel
        /// writes it.
        /// </summary>
        public static float getFuelValue()
        {

            return  PlayerPrefs.GetFloat(PlayerArmoryDataDef.FuelDef);
         
          
        }
        /// <summary>
        /// Reads the count, subtracts, writes it back and reports the new count through
        /// currentValue. No lower bound is applied, so removing 150 from 100 stores -50.
        /// </summary>
        public static void setRemoveAchieveValue(int toRemoveValue, RequestValueType type,out int currentValue)
        {
            // Out parameters must be assigned on every path. An enum value outside the switch
            // leaves 0 here and writes nothing.
            currentValue = 0;
         
            switch (type)
            {
                case RequestValueType.Bomb:
                     currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.BombsDef);
                    currentValue -= toRemoveValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.BombsDef, currentValue);
                    break;
                case RequestValueType.Missile:
                     currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileDef);
                    currentValue -= toRemoveValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileDef, currentValue);
                    break;
                case RequestValueType.MissileHeat:
                     currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileHeatSeekingDef);
                    currentValue -= toRemoveValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileHeatSeekingDef, currentValue);
                    break;
                case RequestValueType.MissileAntiSoldier:
                    currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileAntiSoldierDef);
                    currentValue -= toRemoveValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileAntiSoldierDef, currentValue);
                    break;
                case RequestValueType.Bullets:
                     currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.bulletsDef);
                    currentValue -= toRemoveValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.bulletsDef, currentValue);
                    break;
                case RequestValueType.MissileClusterBombs:
                    currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileClusterBombsDef);
                    currentValue -= toRemoveValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileClusterBombsDef, currentValue);
                    break;
            }
           
        }
        /// <summary>
        /// Same read, modify and write pattern as setRemoveAchieveValue, but adding. For example, a
        /// stored 100 bombs plus 1000 writes and returns 1100.
        /// </summary>
        public static void setAddAchieveValue(int toAddValue, RequestValueType type,out int currentValue)
        {
            currentValue = 0;

            switch (type)
            {
                case RequestValueType.Bomb:
                     currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.BombsDef);
                    currentValue += toAddValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.BombsDef, currentValue);
                    break;
                case RequestValueType.Missile:
                    currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileDef);
                    currentValue += toAddValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileDef, currentValue);
                    break;
                case RequestValueType.MissileAntiSoldier:
                    currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileAntiSoldierDef);
                    currentValue += toAddValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileAntiSoldierDef, currentValue);
                    break;
                case RequestValueType.MissileHeat:
                     currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileHeatSeekingDef);
                    currentValue += toAddValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileHeatSeekingDef, currentValue);
                    break;
                case RequestValueType.Bullets:
                    currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.bulletsDef);
                    currentValue += toAddValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.bulletsDef, currentValue);
                    break;
                case RequestValueType.MissileClusterBombs:
                    currentValue = PlayerPrefs.GetInt(PlayerArmoryDataDef.MissileClusterBombsDef);
                    currentValue += toAddValue;
                    PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileClusterBombsDef, currentValue);
                    break;
            }
           
        }
        /// <summary>
        /// Adds to the stored fuel and returns the new total. A missing key starts from 0.
        /// </summary>
        public static void setAddFuel(float toAddValue,out float currentValue)
        {

            currentValue = 0;

            currentValue = PlayerPrefs.GetFloat(PlayerArmoryDataDef.FuelDef);
            currentValue += toAddValue;
            PlayerPrefs.SetFloat(PlayerArmoryDataDef.FuelDef, currentValue);
          
        }
        /// <summary>
        /// Takes the final fuel amount, not an amount to subtract, so the caller must compute the
        /// remaining value first.
        /// </summary>
        public static void setRemoveFuel(float newValue)
        {

            PlayerPrefs.SetFloat(PlayerArmoryDataDef.FuelDef, newValue);

        }
        /// <summary>
        /// Seeds every stock key once. Before this runs, every read returns 0 because no keys exist
        /// yet.
        /// </summary>
        public static void setAchieveStartingValue()
        {
            // Later calls do nothing, so counts changed by play or purchases are not reset.
            if (!PlayerPrefs.HasKey(SETTED_ACHIEVE_DATA))
            {

                PlayerPrefs.SetInt(PlayerArmoryDataDef.BombsDef, PlayerStartingValues.BombsAtStart);
                PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileDef, PlayerStartingValues.MissileAtStart);
                PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileHeatSeekingDef, PlayerStartingValues.MissileHeatAtStart);
                PlayerPrefs.SetInt(PlayerArmoryDataDef.bulletsDef, PlayerStartingValues.BullestAtStart);
                PlayerPrefs.SetFloat(PlayerArmoryDataDef.FuelDef, PlayerStartingValues.FuelAtStart);
                PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileAntiSoldierDef, PlayerStartingValues.MissileAntiSoldierAtStart);
                PlayerPrefs.SetInt(PlayerArmoryDataDef.MissileClusterBombsDef, PlayerStartingValues.MissileClusterBombsAtStart);

                // Written after all stock keys, so the flag is only set once every kind has a
                // value.
                PlayerPrefs.SetInt(SETTED_ACHIEVE_DATA, 1);




            }

        }

        /// <summary>
        /// on iAPManager when inapp purchase success , got the productID and then finding the coresponding id here
        /// 
        /// </summary>
        public static void GotInAppPurchaseSuccess(string productId)
        {

            // Hold the new totals for the log line. They stay 0 when nothing is credited.
            int currValue = 0;

            float f_currValue = 0;


          

           

            // A null id skips all crediting but still reaches the log below.
            if (productId != null)
            {

                // Built on first use and reused afterwards. The capacity of 14 matches the seven
                // slots with two ids each.
                if (productIdTable == null)
                {
                    productIdTable = new Dictionary<string, int>(14) {
        { AppleAndGoogleProduct_get_10000_bullets,0},
        {MACProduct_get_10000_bullets,0},
        { AppleAndGoogleProduct_get_1000_bombs,1},
        { MACProduct_get_1000_bombs,1},
        { AppleAndGoogleProduct_get_1000_missile,2},
        { MACProduct_get_1000_missile,2},
        { AppleAndGoogleProduct_get_1000_missileHeat,3},
        { MACProduct_get_1000_missileHeat,3},
        { AppleAndGoogleProduct_get_1000_gallonsFuel,4},
        { MACProduct_get_1000_gallonsFuel,4},
        { AppleAndGoogleProduct_get_1000_missileAntiSoldier,5},
        { MACProduct_get_1000_missileAntiSoldier,5},
        { AppleAndGoogleProduct_get_1000_missileClusterBombs,6},
        { MACProduct_get_1000_missileClusterBombs,6}
    };


                }
                int storeId = -1;
                // Ids not in the table are ignored without any error, and only the log line runs.
                if (productIdTable.TryGetValue(productId, out storeId))
                {                
                        
                      // Slot numbers come from productIdTable, not from RequestValueType. For
                      // example, "get_1000_bombs" gives slot 1, which credits 1000 bombs.
                      switch (storeId)
                    {
                        case 0:
                            {
                                setAddAchieveValue(10000, RequestValueType.Bullets, out currValue);
                            }
                            break;
                        case 1:
                            {
                                setAddAchieveValue(1000, RequestValueType.Bomb, out currValue);
                            }
                            break;
                        case 2:
                            {
                                setAddAchieveValue(1000, RequestValueType.Missile, out currValue);
                            }
                            break;
                        case 3:
                            {
                                setAddAchieveValue(1000, RequestValueType.MissileHeat, out currValue);
                            }
                            break;
                        // Fuel goes through the float method, so currValue stays 0 for this slot
                        // and only f_currValue is set.
                        case 4:
                            {
                                setAddFuel(1000f, out f_currValue);
                            }
                            break;
                        case 5:
                            {
                                setAddAchieveValue(1000, RequestValueType.MissileAntiSoldier, out currValue);
                            }
                            break;
                        case 6:
                            {
                                setAddAchieveValue(1000, RequestValueType.MissileClusterBombs, out currValue);
                            }
                            break;

                    }
                }
            }
            
            // For a fuel purchase CurrValue logs 0, and for the other slots f_currValue logs 0.
            // Both are 0 for a null or unknown id.
            Debug.Log("productId : " + productId + ")##### GotInAppPurchaseSuccess #### CurrValue : " + currValue + " f_currValue : " + f_currValue);


        }




    }
}
