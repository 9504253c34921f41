/*
 * Calls a static Java method on the hosting Android activity to leave Unity; failures are only
 * logged.
 */
using UnityEngine;
public class QianTaoJson : MonoBehaviour
{

	public void SendOutMessageToAndroidiOS()
	{
		try
		{   //活动所在路径
			AndroidJavaClass jc = new AndroidJavaClass("com.weldebex.tspmobile.MaintainUnityBaseActivity");
			jc.CallStatic("BackToAPP", "OutUnity");
		}
		catch (System.Exception e)
		{
			Debug.Log(e.Message);
		}
	}

}
