/*
 * Starts loading, in the background, the scene whose name is stored in the SCENE_TO_LOAD
 * preference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BBLoading : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {        
        SceneManager.LoadSceneAsync(PlayerPrefs.GetString("SCENE_TO_LOAD"));
    }
}
