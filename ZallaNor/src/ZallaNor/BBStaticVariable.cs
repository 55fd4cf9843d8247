/*
 * Static settings shared across scenes: helicopter type, main-menu entry flag and rotor force
 * limit.
 */
using UnityEngine;

namespace ZallaNor {
    public class BBStaticVariable
    {
        public enum HeliType { realHeli, cubeHeli }
        public static HeliType heliType = HeliType.realHeli;

        public static bool gotOpenSceneFromMainMenu = false;

        public const float heliRotorMaxForce = 20000;
    }
}
