/*
 * Shows the win screen after a delay. It calls MIBEVO_Show.Instance.ShowNow, plays the event sound
 * and the WinScreen animation, and hides Next once MissionLevel equals MaxLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour 
{
	public Text money;
	public Animator anim;
	public GameObject Next;
	private float money_anim_time = 1f;

    [ContextMenu("Show")]
    void ShowDelay()
    {
        Show(0);
    }

	public void Show(float delay)
	{
        // Invoke finds invoke_Show by its name string, so renaming that method breaks the call.
        Invoke("invoke_Show", delay);
	}

    void invoke_Show()
    {
        MIBEVO_Show.Instance.ShowNow();
        gameObject.SetActive(true);
        Sounder.Instance.Play("event");
        anim.Play("WinScreen");
        if (StaticData.MissionLevel == StaticData.MaxLevel)
            Next.SetActive(false);
    }

	public void HideStick()
	{

	}

    public void Pause()
    {
        MainConroller.Instance.Pause();
    }
	       	
}
