/*
 * Shows a mission's text and a "Completed: now/req" counter, which HideProgress blanks.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBox : MonoBehaviour
{
    public Text task;
    public Text progress;

    public void SetText(string text)
    {
        task.text = text;
    }

	public void SetProgress (int now, int req)
	{
        progress.text = string.Format("Completed: {0}/{1}", now , req) ; 
	}

    public void HideProgress()
    {
        progress.text = string.Empty;
    }
}
