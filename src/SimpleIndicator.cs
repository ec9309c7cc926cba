/*
 * Billboard sprite indicator that turns each frame to face MainCamera around the vertical axis
 * only, and fades sr_back in or out over anim_time.
 */
using UnityEngine;
using System.Collections;

public class SimpleIndicator : MonoBehaviour
{
	public SpriteRenderer sr_back;
	public float anim_time;

	public Transform MainCamera;

	protected bool inited;

	public virtual void Init()
	{
		if (inited)
			return;

		inited = true;
	}

	public void Update ()
	{
		transform.LookAt(MainCamera);
		transform.rotation = Quaternion.Euler(0,transform.eulerAngles.y,0);
	}

	public void Show ()
	{
		// Show and Hide start independent coroutines, so calling one while the other runs lets
		// both write the colour each frame.
		StartCoroutine("cr_Show");
	}

	public void Hide ()
	{
		StartCoroutine("cr_Hide");
	}

	protected virtual IEnumerator cr_Show ()
	{
		var col = Color.white;
		var time = 0f;
		
		while(time < anim_time)
		{
			yield return null;
			time += Time.deltaTime;
			col.a = time / anim_time;
			sr_back.color = col;
		}
	}

	protected virtual IEnumerator cr_Hide ()
	{
		var col = Color.white;
		var time = anim_time;

		while(time > 0)
		{
			yield return null;
			time -= Time.deltaTime;
			col.a = time / anim_time;
			sr_back.color = col;
		}
	}
}
