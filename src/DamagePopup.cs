/*
 * Shows the popup by activating it and playing Flash; AE_Hide deactivates it.
 */
using UnityEngine;

public class DamagePopup : MonoBehaviour
{
    public Animator anim;

    public void Show()
    {
        gameObject.SetActive(true);
        anim.Play("Flash");
    }
    public void AE_Hide() { gameObject.SetActive(false); }
}
