/*
 * Removes its game object destroyInSec seconds after the object starts.
 */
using UnityEngine;

namespace ZallaNor
{
    public class BBAutodestroy : MonoBehaviour {

        public float destroyInSec = 3f;

        void Start()
        {
            Destroy(gameObject, destroyInSec);
        }
    }
}
