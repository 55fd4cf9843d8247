/*
 * Handles the dialog the same way as gameGift, except that Start asks the current Android activity
 * to run popGift instead of popGiftTimer. While the dialog is active it stays the last sibling,
 * and hiding it calls the activity's jifei method.
 */
using UnityEngine;

public class gift : MonoBehaviour {
    
    public GameObject giftDialog;
    
    // Use this for initialization
    void Start () {
        callAndroidGiftPop();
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

    public void callAndroidGiftPop() 
    {
        // Both Java wrappers are disposed by using, which releases their references after each
        // call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("popGift");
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
