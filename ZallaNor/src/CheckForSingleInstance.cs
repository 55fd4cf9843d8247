/*
 * Deletes the instanceCheck preference when the application quits; Awake and Start do nothing.
 */
using UnityEngine;

public class CheckForSingleInstance : MonoBehaviour
{
    void Awake()
    {
        
    }

    
	void Start () {
        
         
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.DeleteKey("instanceCheck");
    }
}
