/*
 * Base for press gestures: while pressed and while status is -1, a subclass's InputCheck runs each
 * frame, and release resets the shared static state.
 */
using UnityEngine;

public class GestureControl : MonoBehaviour
{
	public static int status = -1;
	protected bool isSelected;

	public static float TouchTime;
	protected void OnMouseDown()
	{
		isSelected = true;
	}
	protected void OnMouseUp()
	{
		isSelected = false;
		status = -1;
		TouchTime = 0;
	}


	protected void Update()
	{
		if (!isSelected) return;
		if (status == -1) InputCheck();
	}

	protected virtual void InputCheck()
	{
	}
}
