/*
 * Holds one static scene name, "GameScene" by default, shared across scenes.
 */
using UnityEngine;

namespace SelmeBex.LoginController
{
    public class BBStaticVariableMultiplayer
    {
        public static string sceneToLoad = "GameScene";
    }
}
