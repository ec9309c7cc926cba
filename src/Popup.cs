/*
 * Modal popup. Its first child is the background panel; Show activates it and pauses time
 * (timeScale 0), and Close hides it and resumes time. Each change renames the GameObject to the
 * stored Name plus an open marker and an optional status, so the hierarchy shows the popup's
 * state.
 */
using UnityEngine;

public class Popup : MonoBehaviour 
{
	GameObject _Back;
	public GameObject Back
	{
		get
		{
			if(_Back == null)
			{
				// The first child is taken as the panel and cached.
				_Back = transform.GetChild(0).gameObject;
			}
			return _Back;
		}
	}

	public bool closeOnAwake = false;

	[SerializeField] string Name;
	[SerializeField] string Status = string.Empty;

	public void SetStatus(string status)
	{
		Status = status;
	}

	bool Open
	{
		get
		{
			// Reads activeInHierarchy, so a panel under an inactive parent counts as closed.
			return Back.activeInHierarchy;
		}
	}

	[ContextMenu("Get Name")]
	public void GetName()
	{
		// Copies the current object name into Name as the base for SetName.
		Name = name;
	}

	public void SetName()
	{
		// With Name "Menu", an open panel and status "busy", the object becomes: Menu [X]
		// Status:="busy"
		name = string.Format("{0} {1} {2}", 
							Name, 
							Open ? "[X]" : "[ ]", 
							string.IsNullOrEmpty(Status) ? string.Empty : string.Format("Status:=\"{0}\"", Status));
	}

	void Awake()
	{
		if(closeOnAwake)
		{
			Close();
		}
		else
		{
			Show();
		}
		SetName();
	}

	public virtual void Show()
	{
		
		Back.SetActive(true);
		Time.timeScale = 0;
		SetName();
	}

	public virtual void Close()
	{
		
		Back.SetActive(false);
		Time.timeScale = 1;
		
		SetName();
	}



	void OnValidate()
	{
		SetName();
	}
}
