/*
 * Sets camera presets and turns the last object found tagged MainCar.
 */
using UnityEngine;




public class JoystickCtrl : MonoBehaviour {
	private GameObject Car;
	void Update(){
		if(GameObject.FindWithTag("MainCar") != null){
			Car = GameObject.FindWithTag("MainCar");
		}
	}
	public void Up()
	{
		Camera.main.transform.position =new Vector3(0,10.4f,-10);
		Camera.main.transform.rotation=Quaternion.identity;
	}
	public void Down()
	{
		Camera.main.transform.position =new Vector3(0,11f,-10);
		Camera.main.transform.rotation=Quaternion.Euler(20,0,0);
	}
	public void Left()
	{
		// Turns by one frame's share of 180 degrees a second, so it must be called every frame to
		// keep turning.
		Car.transform.Rotate(Vector3.up,180*Time.deltaTime);
	}
	public void Right()
	{
		Car.transform.Rotate(-Vector3.up,180*Time.deltaTime);
	}
}
