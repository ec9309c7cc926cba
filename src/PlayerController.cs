/*
 * Each frame casts a ray along the player's facing and, when it hits an NPCBehaviour, shows its
 * species, genus and distance, colouring the distance green when it is within
 * StaticData.RangeCurrentValue. Touching an aggressive fish opens the lose screen and pauses the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;
using QuariTix;

public class PlayerController : Mono3DBehaviour
{
    [Header("Links")]
	public Text TargetName;
	public Text TargetDistance;
	public Gun gun;

	public void Init ()
	{
		
	}

	[Header("Params")]
	public float water_level = 100;

	void Update ()
	{
		SetTargetName();
	}

	private void SetTargetName ()
	{
		var ray = new Ray(position, trans.forward);
		var hit = new RaycastHit();
		if(Physics.Raycast(ray, out hit) && hit.collider)
		{
			var tar = hit.collider.GetComponent<NPCBehaviour>();
			// A hit on a non-fish collider blanks both labels; a miss leaves them as they were.
			var enabled = false;
			var dist = 0f;
			if(tar)
			{
				dist = Vector3.Distance(position, tar.position);
				enabled = StaticData.RangeCurrentValue >= dist;
				TargetDistance.color = enabled ? Color.green : Color.red;
			}
				
			TargetName.text = tar ? string.Format("{0} {1}", tar.specie, tar.genus) : string.Empty;
			TargetDistance.text = tar ? string.Format(" {0:0.#}", dist) : string.Empty;
		}
	}

	private void OnCollisionStay(Collision other)
	{
		if (other.gameObject.CompareTag("Fish"))
		{
			var c = other.gameObject.GetComponent<NPCBehaviour>();
			if (c.agressive)
			{
				MainConroller.Instance.lose_screen.SetActive(true);
				MainConroller.Instance.Pause();
			}
		}
	}
}
