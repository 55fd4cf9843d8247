/*
 * Declares an empty component that adds no behaviour of its own.
 */
using UnityEngine;

namespace SelmeBex.LoginController
{
    public class BBMainMenuControlMultiplayer : MonoBehaviour
    {
    }
}
