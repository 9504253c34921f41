/*
 * On Start, spawns LoadAsync.CarObj at a fixed position, turned 180 degrees about Y; LoadQuanjin
 * would load the T600 resource to the same spot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplitLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Instantiate(LoadAsync.CarObj, new Vector3(0f, 9.95f, -7.8f), Quaternion.Euler(0, 180, 0));
    }

    IEnumerator LoadQuanjin()
    {
        GameObject go = Resources.Load("T600") as GameObject;
        Instantiate(go, new Vector3(0f, 9.95f, -7.8f), Quaternion.Euler(0, 180, 0));
		yield return 0;
    }
}
