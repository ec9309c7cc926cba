/*
 * On player contact, uses the parent's index in the controller's barrier array to show the level
 * it needs, then calls the barrier opener.
 */
using UnityEngine;

public class Barrier : MonoBehaviour
{

	private void OnCollisionEnter(Collision coll)
	{
		if (coll.gameObject.CompareTag("Player"))
		{
			int idx = System.Array.IndexOf(MainConroller.Instance.Bariers, transform.parent);
			var level = StaticData.BarriersOpenFromLevel[ idx ];
			var message = string.Format("You need level {0} to pass", level);
			MainConroller.Instance.popup.Show(message, 2f);
			MainConroller.Instance.OpenBariers();
		}
	}
}
