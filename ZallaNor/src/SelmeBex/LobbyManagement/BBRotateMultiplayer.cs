/*
 * Spins its object about its local Z axis at 30 degrees per second, whatever the frame rate.
 */
using SelmeBex.LoginController;
using UnityEngine;
using UnityEngine.UI;

namespace SelmeBex.LobbyManagement
{
    public class BBRotateMultiplayer : MonoBehaviour
    {

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(0, 0, Time.deltaTime * 30);
        }
    }
}
