/*
 * At start, asks the native host to remove its cover. On Android it calls the current activity's
 * removeCover method, on iOS the _removeCover function linked into the app, and other platforms do
 * nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class removeCover : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern int _removeCover();
	private bool cover = true;

	// Use this for initialization
	void Start ()
	{
		cover = true;
        if (cover) {
            if (Application.platform == RuntimePlatform.Android) {
                try {
                    // using var releases the Java references when the try block exits.
                    using var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    if (jc == null) {
                        cover = false;
                        return;
                    }
                    using var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    if (jo == null) {
                        cover = false;
                        return;
                    }
                    jo.Call("removeCover");
                    cover = false;
                } catch (System.Exception e) {
                    cover = false;
                }
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _removeCover();
                cover = false;
            }
        }
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
