/*
 * Runs a cooldown on a UI button: StartCD disables the button and shows a fill that drains from 1
 * to 0 over time seconds, then re-enables it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CD_Button : MonoBehaviour
{
    public Button button;
    public Image fill;
    public float time = 1f;

    public void Init(float cd)
    {
        time = cd;
    }

    public void StartCD()
    {
        button.interactable = false;
        fill.enabled = true;
        fill.fillAmount = 1f;

        StartCoroutine("cr_Timer");
    }

    IEnumerator cr_Timer()
    {
        float ltime = time;

        while (ltime > 0)
        {
            yield return null;
            ltime -= Time.deltaTime;
            // With time 2, the fill is 0.75 after 0.5 seconds.
            fill.fillAmount = ltime / time;
        }
        button.interactable = true;
        fill.enabled = false;
    }

}
