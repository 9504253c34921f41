/*
 * At start, tells the native host that the scene has loaded, by calling sceneLoaded on the Android
 * current activity or _sceneLoaded on iOS. It also offers a method that returns to the
 * HttpDownLoad scene.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class sceneLoadedNotify : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern int _sceneLoaded();
	private bool cover = true;

	// Use this for initialization
	void Start () {
        // cover starts true, so this runs once; it is cleared on each Android path and on iOS.
        if (cover) {
            if (Application.platform == RuntimePlatform.Android) {
                try {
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
                    jo.Call("sceneLoaded");
                    cover = false;
                } catch (System.Exception e) {
                    cover = false;
                }
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _sceneLoaded();
                cover = false;
            }
        }
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	
	  public void backToMainScene()
	{
		// Loads by name, replacing all open scenes; the scene must be in the build.
		UnityEngine.SceneManagement.SceneManager.LoadScene("HttpDownLoad");
	}
}
