using UnityEngine;

/// <summary>
/// Keeps this object above the "God" object in x and z while holding its own height.
/// </summary>
public class SurroundClouds : MonoBehaviour {

	GameObject theGod;
    // Use this for initialization
    void Start () {
		theGod = GameObject.Find("God");
	}
	
	// Update is called once per frame
	void Update () {
			transform.position = new Vector3(theGod.transform.position.x, transform.position.y, theGod.transform.position.z);
	}
}
