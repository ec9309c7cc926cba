/*
 * A fill bar whose Value sets the image's fill amount; Panic sets the animator's LOW flag only
 * when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicator : MonoBehaviour
{
    public Image fill;
    public Animator anim;

    private float value;
    public float Value
    {
        get
        {
            return value;
        }
        set
        {
            fill.fillAmount = value;
            this.value = value;
        }
    }

    private bool panic;
    public bool Panic
    {
        get { return panic; }
        set
        {
            if (panic == value) return;
            anim.SetBool("LOW", value);
            panic = value;
        }
    }
}
