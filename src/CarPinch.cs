/*
 * Clamps this object's uniform scale to between 3 and 4.5, judged by x alone; for example, 5
 * becomes 4.5.
 */
using UnityEngine;

public class CarPinch : MonoBehaviour
{
	public void CarPinchScaleCtrlEvent()
	{
		if(this.gameObject.transform.localScale.x>=4.5f)
		{
			this.gameObject.transform.localScale=new Vector3(4.5f,4.5f,4.5f);
		}
		if(this.gameObject.transform.localScale.x<3f)
		{
			this.gameObject.transform.localScale=new Vector3(3f,3f,3f);
		}
	}
}
