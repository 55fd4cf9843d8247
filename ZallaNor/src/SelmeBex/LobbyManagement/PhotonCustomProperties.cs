/*
 * Declares a MonoBehaviour component that has no fields, methods or behaviour of its own.
 */
using UnityEngine;

using SelmeBex.LoginController;

namespace SelmeBex.LobbyManagement
{
    public class PhotonCustomProperties : MonoBehaviour
    {
       
    }
}
