/*
 * Writes a screenshot from the component's context menu; the file name is Path +
 * NameScreenshotFile + "." + the Format name, e.g. "Assets/Screenshot.jpeg".
 */
using UnityEngine;
public class Screenshoter : MonoBehaviour
{
    [Header("Расширение файла")]
    public FormatImage Format = FormatImage.jpeg;

    [Header("Путь куда сохранить")]
    public string Path = "Assets/";

    [Header("Название файла")]
    public string NameScreenshotFile = "Screenshot";

    [Header("Качество (Чем больше качество тем больше ждать пока сделается скриншот)")]
    [Range(1, 10)]
    public int Quality = 5;

    [ContextMenu("Screenshot")]
    public void Screenshot()
    {
        // The second argument of Application.CaptureScreenshot is a supersize factor, so Quality 5
        // renders at five times the screen resolution.
        Application.CaptureScreenshot(Path + NameScreenshotFile + "." + Format.ToString(), Quality);
    }




    public enum FormatImage
    {
        jpeg,
        png,
        bmp
    };
}
