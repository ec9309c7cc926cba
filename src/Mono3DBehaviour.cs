/*
 * Base class that gives subclasses their Rigidbody and Transform, looked up on first use and
 * cached, plus per-axis position and Euler-rotation properties.
 */
using UnityEngine;

public class Mono3DBehaviour : MonoBehaviour
{
	Rigidbody ch_rigid;
	Transform ch_trans;
	public Rigidbody rigid {
		get
		{
			if (ch_rigid == null)
			{
				ch_rigid = GetComponent<Rigidbody>();
			}
			return ch_rigid;
		}
	}
	public Transform trans {
		get {
			if (ch_trans == null)
			{
				ch_trans = GetComponent<Transform>();
			}
			return ch_trans;
		}
	}

	public Vector3 position {
		get {
			return trans.position;
		}
		set {
			trans.position = value;
		}
	}
	public float x {
		get
		{
			return position.x;
		}
		set
		{
			// Each axis setter rebuilds the whole vector from the current other axes, so only that
			// axis changes.
			position = new Vector3(value, y, z);
		}
	}
	public float y {
		get
		{
			return position.y;
		}
		set
		{
			position = new Vector3(x, value, z);
		}
	}
	public float z {
		get
		{
			return position.z;
		}
		set
		{
			position = new Vector3(x, y, value);
		}
	}
	public float RotX
	{
		set
		{
			// Rotation setters go through eulerAngles, so read-back values are Unity's normalized
			// angles, not necessarily the ones set.
			trans.eulerAngles = new Vector3(value, RotY, RotZ);
		}
		get { return trans.eulerAngles.x; }
	}
	public float RotY
	{
		set
		{
			trans.eulerAngles = new Vector3(RotX, value, RotZ);
		}
		get { return trans.eulerAngles.y; }
	}
	public float RotZ
	{
		set
		{
			trans.eulerAngles = new Vector3(RotX, RotY, value);
		}
		get { return trans.eulerAngles.z; }
	}
}
