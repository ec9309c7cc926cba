/*
 * Moves and turns the object each physics step from virtual-stick input, or from mouse axes in the
 * editor. It uses the cached transform and position helpers of its base class. Yaw and pitch build
 * up across steps, modifier keys choose a speed factor, and the height is held at or below the
 * player's water level. Tab toggles the cursor lock, and input counts only while the cursor is
 * locked or on mobile.
 */
using UnityEngine;
using CnControls;

public class ExtendedFlycam : Mono3DBehaviour 
{
	float rotationX = 0.0f;
	float rotationY = 0.0f;
	float Vertical, Horizontal, ViewX, ViewY;
	Vector3 pos;
	PlayerController player;
	public float cameraSensitivity = 90;
	public float climbSpeed = 4;
	public float normalMoveSpeed = 10;
	public float slowMoveFactor = 0.25f;
	public float fastMoveFactor = 3;
	float MoveFactor = 1;
	void Start ()
	{
		Cursor.lockState = CursorLockMode.Locked;
		pos = rigid.position;
		player = GetComponent<PlayerController>();
	}

	void FixedUpdate ()
	{
		// On desktop with the cursor unlocked, all axes are zeroed, so the view stops instead of
		// keeping the last input.
		if (Cursor.lockState == CursorLockMode.Locked || Application.isMobilePlatform)
		{
			Vertical = CnInputManager.GetAxis("Vertical");
			Horizontal = CnInputManager.GetAxis("Horizontal");
			ViewX = Application.isEditor ? (CnControls.CnInputManager.GetAxis("Mouse X") * 20f) : CnControls.CnInputManager.GetAxis("View X");
			ViewY = Application.isEditor ? (CnControls.CnInputManager.GetAxis("Mouse Y") * 20f) :  CnControls.CnInputManager.GetAxis("View Y");
		} else
		{
			Vertical = Horizontal = ViewX = ViewY = 0;
		}
		rotationX += ViewX * cameraSensitivity * Time.deltaTime;
		rotationY += ViewY * cameraSensitivity * Time.deltaTime;
		// Clamping pitch keeps the view from flipping past straight up or straight down.
		rotationY = Mathf.Clamp (rotationY, -90, 90);

		transform.localRotation = Quaternion.AngleAxis (rotationX, Vector3.up);
		transform.localRotation *= Quaternion.AngleAxis (rotationY, Vector3.left);

		// Press shift to go faster, control to go slower
		if ((Input.GetKey (KeyCode.LeftShift)) || (Input.GetKey (KeyCode.RightShift)))
		{
			MoveFactor = fastMoveFactor;
		} else if((Input.GetKey (KeyCode.LeftControl)) || (Input.GetKey (KeyCode.RightControl)))
		{
			MoveFactor = slowMoveFactor;
		}else {
			MoveFactor = 1;
		}
		// Example: Vertical 1, speed 10, a 0.02 s step and Shift held (factor 3) give 0.6 units
		// forward this step.
		pos = (transform.forward * Vertical + transform.right * Horizontal)
			* (normalMoveSpeed * Time.deltaTime) * MoveFactor;
		position += pos;

		
		// The player's water level is read every step, so Start must have found a PlayerController
		// on this object.
		if (position.y >= player.water_level)
		{
			y = player.water_level;
		}

		if (Input.GetKey(KeyCode.E))
			transform.position += transform.up * climbSpeed * Time.deltaTime;
		if(Input.GetKey(KeyCode.Q))
			transform.position -= transform.up * climbSpeed * Time.deltaTime;
		if(Input.GetKeyDown(KeyCode.Tab))
		{
			Cursor.lockState = Cursor.lockState == CursorLockMode.None ? 
				CursorLockMode.Locked : CursorLockMode.None;
		}
	}
}
