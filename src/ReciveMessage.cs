/*
 * Loads the scene named by the incoming string argument, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReciveMessage : MonoBehaviour
{





    public void ReceiveMsgFromIosOrAndroid(string _str)
    {
       LoadSceneAsync(_str);
    }

    private void LoadSceneAsync(string _str)
    {
        SceneManager.LoadScene(_str);
    }

}
