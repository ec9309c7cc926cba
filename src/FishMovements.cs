/*
 * Makes a fish wander around its spawn point. It picks a random target within maxDist at its
 * starting height, moves there at one unit per second while turning toward it, and picks a new
 * target once within 0.1 units.
 */
using UnityEngine;

public class FishMovements : MonoBehaviour {
	public Vector3 startingPoint;
	public float maxDist;
	public Vector3 rndShift;

	// Use this for initialization
	void Start () {
		startingPoint = transform.position;
		rndShift = startingPoint + maxDist * Random.insideUnitSphere;
		rndShift.y = startingPoint.y;
	}

	// Update is called once per frame
	void Update () {
		if (Vector3.Distance(transform.position, rndShift) > 0.1f)
		{
			transform.position = Vector3.MoveTowards(transform.position, rndShift, Time.deltaTime);
			var targetRotation = Quaternion.LookRotation(rndShift - transform.position);
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
		} else
		{
			rndShift = startingPoint + maxDist*Random.insideUnitSphere;
			rndShift.y = startingPoint.y;
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		Debug.Log("Collision");
		foreach (ContactPoint contact in collision.contacts)
		{
			// Each contact overwrites the target, so the last contact's normal sets the new
			// heading.
			rndShift = startingPoint + maxDist * contact.normal;
			rndShift.y = startingPoint.y;
		}
	}
}
