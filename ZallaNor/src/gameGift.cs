/*
 * Shows a gift dialog and bridges to the current Android activity. Start asks the activity to run
 * popGiftTimer. While the dialog is active, Update keeps it as the last sibling so it draws over
 * the other UI under the same parent. HideGiftDialog hides the dialog and then calls the
 * activity's jifei method.
 */
using UnityEngine;

public class gameGift : MonoBehaviour {
    
    public GameObject giftDialog;
    
    // Use this for initialization
    void Start () {
        callAndroidTimerGiftPop();
    }
    
    // Update is called once per frame
    void Update () {
        if(giftDialog.activeInHierarchy){
        int number = giftDialog.transform.parent.childCount;
            giftDialog.transform.SetSiblingIndex(number-1);
        }
    }

    public void ShowGiftDialog(){

        giftDialog.SetActive(true);
    }
    public void HideGiftDialog(){
        print("调用计费");

        giftDialog.SetActive(false);

        jifei();
    }

    public void callAndroidTimerGiftPop() 
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("popGiftTimer");
            }
        }
    }

    public void jifei() 
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("jifei");
            }
        }
    }
}
