/*
 * Restricts autorotation to the two landscape orientations. Once, on Start, it tells the native
 * host that the scene has loaded: on Android by calling sceneLoaded on UnityPlayer's current
 * activity, and on iOS through the linked _sceneLoaded function. It also offers a jump to the
 * HttpDownLoad scene and a setter for a car-type label.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenOrientation : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Debug.Log("set ScreenOrientation");
        Debug.Log("not set ScreenOrientation");
        // On other platforms the notification is skipped and cover stays true.
        if (cover)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    if (jc == null)
                    {
                        cover = false;
                        return;
                    }
                    using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    if (jo == null)
                    {
                        cover = false;
                        return;
                    }
                    jo.Call("sceneLoaded");
                    cover = false;
                }
                catch (System.Exception)
                {
                    // Any Java-side exception is swallowed, and Start simply ends.
                    cover = false;
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _sceneLoaded();
                cover = false;
            }
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
    /// <summary>
    /// __Internal binds to code linked into the iOS player itself, so this is called only on the
    /// IPhonePlayer branch.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_sceneLoaded")]
    static extern int _sceneLoaded(); 
    private bool cover = true;
    public GameObject typeText;
    public void backToMainScene()
    {
        SceneManager.LoadScene("HttpDownLoad");
    }
    public void setCarTypeName(string type)
    {
        // Does nothing when no label is assigned; otherwise typeText must carry a Text component.
        if (typeText != null)
        {
            typeText.GetComponent<Text>().text = type;
        }
    }
}
