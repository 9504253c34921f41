/*
 * Records the name of the last clicked object and raises a flag, both static and shared.
 */
using UnityEngine;

public class ClickTest : MonoBehaviour {
	public static string ClickName;
	public void OnButtonClick () 
	{
		ClickName=this.gameObject.name;
		IsImageClickShow=true;
	}
	public static bool IsImageClickShow=false;
}
