using System;
using UnityEngine;

public class InterractableSercher : MonoBehaviour
{
    public event Action<IInterractable> OnObjectEnter;
    public event Action<IInterractable> OnObjectExit;

    /// <summary>
    /// Adds handlers. Calling this again subscribes them a second time.
    /// </summary>
    public void Init(Action<IInterractable> OnEnter, Action<IInterractable> OnExit)
    {
        OnObjectEnter += OnEnter;
        OnObjectExit += OnExit;
    }
    void OnTriggerEnter(Collider trigger)
    {
        IInterractable gun = trigger.GetComponent<IInterractable>();
        if (OnObjectEnter != null && gun != null)
        {
            OnObjectEnter.Invoke(gun);
        }
    }
    void OnTriggerExit(Collider trigger)
    {
        IInterractable gun = trigger.GetComponent<IInterractable>();
        if (OnObjectExit != null && gun != null)
        {
            OnObjectExit.Invoke(gun);
        }
    }
}
