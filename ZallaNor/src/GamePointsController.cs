/*
 * Keeps one running score for the player in a static field and raises it when an enemy is
 * destroyed. gotEnemyKilled picks a unit type from substrings of the destroyed object's name and
 * passes it to addPoints, which adds that type's fixed value from the constants below and returns
 * the new total; getPlayerPoints reads the same total. Because the total is static, it starts at
 * zero and is shared by all callers without needing an instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using ZallaNor;


public class GamePointsController: MonoBehaviour {

    public enum ObjectTypeForPoints
    {
        Tank,
        Plane,
        SoldierGroupRifle,
        SoldierGroupBuilder,
        Heli,
        Boat,
        EnemyBaseStuff,
        Flak
    };

    const int pointFor_Tank = 10;
    const int pointFor_Plane = 100;
    const int pointFor_SoldierGroupRifle = 20;
    const int pointFor_SoldierGroupBuilder = 10;
    const int pointFor_Heli = 40;
    const int pointFor_Boat = 10;
    /// <summary>
    /// The point for enemy base stuff.
    /// </summary>
    const int pointFor_EnemyBaseStuff = 10;
    const int pointFor_Flak = 30;
    /// <summary>
    /// Running total shared by addPoints and getPlayerPoints; nothing in this class resets it, so
    /// it lasts as long as the loaded class.
    /// </summary>
    static int currentPlayerPoints;

    public static int addPoints(ObjectTypeForPoints _type)
    {
        // A value with no matching case, such as an int cast to the enum, leaves the total
        // unchanged and still returns it.
        switch (_type)
        {
            case ObjectTypeForPoints.Tank:
                currentPlayerPoints += pointFor_Tank;
                break;
            case ObjectTypeForPoints.Plane:
                currentPlayerPoints += pointFor_Plane;
                break;
            case ObjectTypeForPoints.SoldierGroupRifle:
                currentPlayerPoints += pointFor_SoldierGroupRifle;
                break;
            case ObjectTypeForPoints.SoldierGroupBuilder:
                currentPlayerPoints += pointFor_SoldierGroupBuilder;
                break;
            case ObjectTypeForPoints.Heli:
                currentPlayerPoints += pointFor_Heli;
                break;
            case ObjectTypeForPoints.Boat:
                currentPlayerPoints += pointFor_Boat;
                break;
            case ObjectTypeForPoints.EnemyBaseStuff:
                currentPlayerPoints += pointFor_EnemyBaseStuff;
                break;
            case ObjectTypeForPoints.Flak:
                currentPlayerPoints += pointFor_Flak;
                break;
        }
        return currentPlayerPoints;
    }

    public static int getPlayerPoints()
    {
        return currentPlayerPoints;
    }

    public static void PostScore (int score, string nick)
    {
    }

    public static void gotEnemyKilled(string name)
    {

        // Checks run in this order and the first match wins, so a name holding both "Heli" and
        // "Plane" scores 40 as a helicopter, not 100. Contains is case-sensitive, so "builder" and
        // "rifle" must appear in lower case while the others start upper case; a name matching
        // none adds nothing, and a null name throws.
        if (name.Contains("BaseStuff"))
        {
            addPoints(ObjectTypeForPoints.EnemyBaseStuff);
        }
        else if (name.Contains("Boat"))
        {
            addPoints(ObjectTypeForPoints.Boat);
        }
        else if (name.Contains("Flak"))
        {
            addPoints(ObjectTypeForPoints.Flak);
        }
        else if (name.Contains("Heli"))
        {
            addPoints(ObjectTypeForPoints.Heli);
        }
        else if (name.Contains("Plane"))
        {
            addPoints(ObjectTypeForPoints.Plane);
        }
        else if (name.Contains("builder"))
        {
            addPoints(ObjectTypeForPoints.SoldierGroupBuilder);
        }
        else if (name.Contains("rifle"))
        {
            addPoints(ObjectTypeForPoints.SoldierGroupRifle);
        }
        else if (name.Contains("Tank"))
        {
            addPoints(ObjectTypeForPoints.Tank);
        }
    }
}
