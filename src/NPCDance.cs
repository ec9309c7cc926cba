/*
 * Moves the object toward target at a steady speed each physics step while easing its yaw toward
 * it; pitch and roll are forced to zero after each slerp, so it turns only around the vertical
 * axis.
 */
using UnityEngine;

public class NPCDance : MonoBehaviour {

	public float speed;
	public float rotation_speed;

	private Quaternion target_rotation;

	public string Key;

	public Transform target;

	private Transform myTransform;
	/// <summary>
	/// Caches the Transform on first read.
	/// </summary>
	public Transform MyTransform
	{
		get
		{
			if (myTransform == null)
			{
				myTransform = GetComponent<Transform>();
			}
			return myTransform;
		}
	}

	void Start ()
	{
		
	}

	void FixedUpdate ()
	{
		target_rotation = Quaternion.LookRotation (target.position - MyTransform.position);
		target_rotation = Quaternion.Euler(0,target_rotation.eulerAngles.y,0);
		MyTransform.rotation = Quaternion.Slerp(MyTransform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed);
		MyTransform.rotation = Quaternion.Euler (0, MyTransform.eulerAngles.y, 0);
		var s = speed * Time.fixedDeltaTime;
		var d = (target.position - MyTransform.position).normalized;
		MyTransform.position += d * s;
	}
}
