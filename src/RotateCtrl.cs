/*
 * While pressed, spins Car about Y at 180 degrees a second, with the direction set by this
 * object's name, Left or Right; any other name does nothing.
 */
using UnityEngine;
using System;

public class RotateCtrl : MonoBehaviour {
	public GameObject Car;
	private bool IsRotate;
	void Start(){
	}
	void Update(){
		if(IsRotate){
			if((this.gameObject.name).Equals("Left"))
			{
				Car.transform.Rotate(Vector3.up,180*Time.deltaTime);
			}
			if((this.gameObject.name).Equals("Right"))
			{
				Car.transform.Rotate(-Vector3.up,180*Time.deltaTime);
			}
		}
	}
	void OnMouseDown(){
		IsRotate=true;
	}
	void OnMouseUp(){
		IsRotate = false;
	}
}
