/*
 * Scales the object linearly with squared distance to target, from min_scale at zero to max_scale
 * at max_range_sqr and beyond.
 */
using UnityEngine;

public class PopupScaler : MonoBehaviour {

	public Transform target;
	public float max_scale = 5;
	public float min_scale = 1;
	public float max_range_sqr = 10000;
	Vector3 one = Vector3.one;

	void Update ()
	{
		var d = Vector3.SqrMagnitude(target.position - transform.position);
		d = Mathf.Clamp(d, 0, max_range_sqr);
		var p = d / max_range_sqr;
		transform.localScale = one * (min_scale + (max_scale - min_scale) * p);
	}
}
