/*
 * Plays _clip through this object's AudioSource when it starts. A one-shot sound is renamed
 * SoundRunTime and destroyed 0.1 s after the clip's length, while a looping sound is renamed
 * loopSound and kept alive.
 */
using galladex.utility;
using UnityEngine;

namespace MeldaRix
{
    public class SoundRunTime : MonoBehaviour
    {
        [HideInInspector]
        public AudioClip _clip;
        [HideInInspector]
        public bool loopForEver;

        // Use this for initialization
        void Start()
        {
            if (!loopForEver)
            {
                gameObject.name = "SoundRunTime";
                // Example: a 2 s clip destroys the object 2.1 s after Start.
                Destroy(gameObject, _clip.length + 0.1f);
            }
            else
            {

                gameObject.name = "loopSound";
                GetComponent<AudioSource>().loop = true;
            }
            GetComponent<AudioSource>().clip = _clip;
            GetComponent<AudioSource>().Play();

        }


    }
}
