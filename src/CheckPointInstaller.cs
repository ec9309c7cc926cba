/*
 * Snaps the object onto terrain: Set lifts it to a height of 256 so the downward ray starts above
 * the ground, then moves it to the hit point only when the collider hit is tagged "Terrain".
 */
using UnityEngine;

public class CheckPointInstaller : MonoBehaviour 
{
	[ContextMenu("Set")]
	public void Set()
	{
		Up();
		Ray ray = new Ray(transform.position, Vector3.down);
		RaycastHit hit = new RaycastHit();
		Physics.Raycast(ray, out hit);
		if (hit.collider != null && hit.collider.gameObject.CompareTag("Terrain"))
		{
			transform.position = hit.point;
		}
	}

	void Up()
	{
		Vector3 newPos = transform.position;
		newPos.y = 256;
		transform.position = newPos;
	}
}
