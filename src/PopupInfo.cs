/*
 * Shows text over an image, holds both opaque for show_time seconds, then fades them and hides the
 * image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PopupInfo : MonoBehaviour {

	public Text label;
	public Image img;
	public float show_time;
	public float flash_time;

	public void Show (string text, float time = 0.5f)
	{
		img.gameObject.SetActive(true);
		StopAllCoroutines();
		label.text = text;
		show_time = time;
		StartCoroutine("cr_Show");
	}

	private IEnumerator cr_Show ()
	{
		var imageColor = img.color;
		var textColor = label.color;
		imageColor.a = 1f;
		textColor.a = 1f;
		label.color = textColor;
		img.color = imageColor;
		var t = show_time;
		yield return new WaitForSeconds(show_time);
		// The fade runs for show_time again, with alpha t/flash_time: a show_time of 0.5 with a
		// flash_time of 0.25 stays at full alpha until t drops below 0.25.
		while(t > 0)
		{
			yield return null;
			t -= Time.deltaTime;
			imageColor.a = t / flash_time;
			textColor.a = t / flash_time;
			label.color = textColor;
			img.color = imageColor;
		}
		img.gameObject.SetActive(false);
	}
}
