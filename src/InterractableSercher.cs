/*
 * Reports objects with an IInterractable component that enter or leave this object's trigger to
 * the handlers given to Init.
 */
using System;
using UnityEngine;

public class InterractableSercher : MonoBehaviour
{
    public event Action<IInterractable> OnObjectEnter;
    public event Action<IInterractable> OnObjectExit;

    /// <summary>
    /// Handlers are added rather than replaced, so each call to Init adds another subscriber.
    /// </summary>
    public void Init(Action<IInterractable> OnEnter, Action<IInterractable> OnExit)
    {
        OnObjectEnter += OnEnter;
        OnObjectExit += OnExit;
    }
    void OnTriggerEnter(Collider trigger)
    {
        // Colliders without the component are ignored.
        IInterractable interractable = trigger.GetComponent<IInterractable>();
        if (OnObjectEnter != null && interractable != null)
        {
            OnObjectEnter.Invoke(interractable);
        }
    }
    void OnTriggerExit(Collider trigger)
    {
        IInterractable interractable = trigger.GetComponent<IInterractable>();
        if (OnObjectExit != null && interractable != null)
        {
            OnObjectExit.Invoke(interractable);
        }
    }
}
