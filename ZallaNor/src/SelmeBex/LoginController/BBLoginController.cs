/*
 * Declares the possible outcomes of registration and login, a private field for the current
 * outcome, a message Text and a controller GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelmeBex.LoginController
{
    public class BBLoginController : MonoBehaviour
    {
        public enum LoginAccessResult
        {
            None,
            RegisterSuccess,
            RegisterFail,
            LoginSuccess,
            LoginFail
        };

        private LoginAccessResult loginAccessResult;
        public Text TextMessage;
        public GameObject mainAccessController;
        
    }
}
