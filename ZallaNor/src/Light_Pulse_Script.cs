using UnityEngine;

public class Light_Pulse_Script : MonoBehaviour
{
    void Update()
    {
        // The intensity swings between -1 and 1 with a period of about 6.28 seconds; the negative
        // half gives values below zero.
        GetComponent<Light>().intensity = Mathf.Sin( Time.time );//no need to cache but could
    }
}
