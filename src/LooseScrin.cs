/*
 * A component with empty Start and Update and no behaviour.
 */
using UnityEngine;

public class LooseScrin : MonoBehaviour
{

	void Start () {
	
	}
	
	void Update () {
	
	}
}
