/*
 * While timer is positive, it counts down and keeps the attached SphereCollider disabled,
 * re-enabling it once time runs out. Leaving contact with an object tagged neutral, ally or
 * misGiver clears the three stored references and hides btnGetAlly.
 */
using UnityEngine;

public class neutralToAlly : MonoBehaviour
{
	public Sprite herd_sprite, baby_sprite;
	public GameObject btnGetAlly;
	private GameObject ally;
	private GameObject allyLover;
	private float timer;
	private GameObject misObj;
	public GameObject plGm, hChild, textLvl;
	public Transform parent;
	public StatisticBox box;

	void Start ()
	{
	
	}

	void Update ()
	{
		if (timer > 0) {
			timer -= Time.deltaTime;
			GetComponent<SphereCollider> ().enabled = false;
		} else {
			// The enabled check skips redundant writes once the collider is back on.
			if (GetComponent<SphereCollider> ().enabled == false) {
				GetComponent<SphereCollider> ().enabled = true;
			}
		}
	}

	void OnTriggerEnter (Collider coll)
	{
		
	}

	void OnTriggerExit (Collider coll)
	{
		if (coll.CompareTag ("neutral")) {
			ally = null;
			misObj = null;
			allyLover = null;
			btnGetAlly.SetActive (false);
		}
		if (coll.CompareTag ("ally")) {
			ally = null;
			misObj = null;
			allyLover = null;
			btnGetAlly.SetActive (false);
		}
		if (coll.CompareTag ("misGiver")) {
			ally = null;
			misObj = null;
			allyLover = null;
			btnGetAlly.SetActive (false);
		}
	}

	public void GetOverHere ()
	{
		
	}
}
