/*
 * Wraps a 0..1 slider as a spring-back control in -1..1; releasing the pointer recenters it to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeigthSlider : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Slider slider;
    private bool interracting;

    public float value
    {
        // A slider at 0.75 reads as 0.5, and setting 2 clamps the slider to 1.
        get { return (slider.value - 0.5f) * 2f; }
        set { slider.value = Mathf.Clamp((value / 2f) + 0.5f, 0f, 1f); }
    }
    public bool Interracting { get { return interracting; } }
    public void OnPointerDown(PointerEventData eventData)
    {
        interracting = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        interracting = false;
        value = 0f;
    }
}
