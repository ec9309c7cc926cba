/*
 * Spawns max_objects pooled objects when a PlayerController enters the trigger and returns all of
 * them to the pool when it leaves. Each object is a random key from allowed_objects_keys, placed
 * at a random point within spawn_radius and dropped onto layer_mask ground. AttachToGround is an
 * editor action that snaps the zone to the ground below it or, failing that, above it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnZone : MonoBehaviour
{
	public int max_objects;
	public float respawn_cd;
	public float activate_radius;
	public float spawn_radius;
	public LayerMask layer_mask;

	public string[] allowed_objects_keys;
	private MonoPull pull;
	private const float _aux_height = 100f;
	/// <summary>
	/// Tracks every object handed out so that Clear can return exactly those; a second enter before
	/// an exit adds another max_objects on top.
	/// </summary>
	List<GameObject> objects_spawned;

	void Start ()
	{
		objects_spawned = new List<GameObject>();
		pull = MonoPull.Instance;
	}

	private void OnTriggerEnter (Collider trigger)
	{
		if(trigger.GetComponent<PlayerController>() == null)
		{
			return;
		}
		for(var i = 0; i < max_objects; i++)
		{
			Spawn();
		}
	}

	private void OnTriggerExit (Collider trigger)
	{
		if(trigger.GetComponent<PlayerController>() == null)
		{
			return;
		}
		Clear();
	}

	private void Spawn ()
	{
		var pos = GetRndSpawnPosition();
		var obj = pull.Pop(GetRndObject());
		obj.transform.position = pos;
		objects_spawned.Add(obj);
	}

	private void Clear()
	{
		for(var i = 0; i < objects_spawned.Count; i++)
		{
			pull.Return(objects_spawned[i]);
		}
		objects_spawned.Clear();
	}
	
	private Vector3 GetRndSpawnPosition ()
	{
		// Picks a point within spawn_radius of the zone, 100 above it, and casts 500 down against
		// layer_mask. On a miss, the object goes to that point at the zone's own height.
		var v = Random.insideUnitCircle * spawn_radius;
		var p = new Vector3 (v.x, _aux_height, v.y) + transform.position;

		var hit = new RaycastHit();
		var ray = new Ray(p, -Vector3.up);
		if(!Physics.Raycast(ray, out hit, 500f, layer_mask))
		{
			return p - Vector3.up * _aux_height;
		}
		return hit.point;
	}

	private string GetRndObject ()
	{
		return allowed_objects_keys[Random.Range(0, allowed_objects_keys.Length)];
	}

	[ContextMenu("AttachToGround")]
	public void AttachToGround ()
	{
		var hit = new RaycastHit();
		var ray = new Ray(transform.position, -Vector3.up);
		var ray2 = new Ray(transform.position, Vector3.up);
		// Downward is tried first, both casts reaching up to 3000 units; with no hit either way,
		// the zone stays where it is.
		if(Physics.Raycast(ray, out hit, 3000f, layer_mask))
		{
			transform.position = hit.point;
		}
		else if(Physics.Raycast(ray2, out hit, 3000f, layer_mask))
		{
			transform.position = hit.point;
		}
	}
}
