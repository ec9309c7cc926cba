/*
 * Turns one typed line at a time into game input or a screen dump. Run splits the line into a
 * command word and the rest. It then sets input on the runner's Input, clicks a UI control,
 * advances time or prints the screen. After click, down, up and axis, Run steps one frame so the
 * game sees the change. Wait steps frames for the given number of seconds instead, while screen,
 * unknown words and empty lines step nothing.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's input and screen: typed commands become clicks, keys, buttons and axes, and
/// "screen" prints what the screen shows. Each command but wait is followed by one frame.
/// </summary>
public class Host
{
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
    }

    public void Run(string line)
    {
        // The limit of 2 keeps everything after the first word as one argument. For example, "axis
        // Mouse X 0.5" gives "axis" and "Mouse X 0.5".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "click": Click(arg); break;
            case "down": Input.Set(arg, true); break;
            case "up": Input.Set(arg, false); break;
            case "axis":
                // The last space separates the axis name from its value, so "Mouse X 0.5" becomes
                // "Mouse X" and 0.5.
                int cut = arg.LastIndexOf(' ');
                // InvariantCulture makes "0.5" parse with a dot whatever the machine's locale is.
                Input.SetAxis(arg.Substring(0, cut), float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture));
                break;
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return;
            case "screen":
                output.Write(Screen());
                return;
            default:
                output.WriteLine("unknown command: " + words[0]);
                return;
        }
        Engine.Step();
    }

    void Click(string name)
    {
        // Only Buttons and Toggles count, and the first one whose name matches wins. The click
        // goes straight to the control's IPointerClickHandler, with no raycast, so a control
        // covered by another one still receives it.
        Component target = Active<Selectable>().FirstOrDefault(s => s.name == name && (s is Button || s is Toggle));
        if (target == null) output.WriteLine("no active button " + name);
        else ((IPointerClickHandler)target).OnPointerClick(new PointerEventData());
    }

    static T[] Active<T>() where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>();

    /// <summary>The active texts, buttons (* where not interactable), visible radar marks, and whether the game is paused.</summary>
    public string Screen()
    {
        // The header line shows the scene name, with " (paused)" added while timeScale is 0.
        StringWriter s = new StringWriter();
        s.WriteLine("== " + Engine.Scene + (Time.timeScale == 0 ? " (paused)" : string.Empty));
        // Disabled and empty texts are skipped. Newlines become " | " so each label prints on a
        // single line.
        foreach (Text t in Active<Text>().Where(t => t.enabled && t.text.Length > 0))
            s.WriteLine("{0}: {1}", t.name, t.text.Replace("\n", " | "));
        // A Toggle that is on gets "[on]" and a control that is not interactable gets "*". For
        // example, the selected "Gun" tab prints "Gun[on]", and a disabled "Buy" button prints
        // "Buy*".
        s.WriteLine("buttons: " + string.Join(" ", Active<Selectable>().Where(b => b is Button || b is Toggle)
            .Select(b => b.name + (b is Toggle tg && tg.isOn ? "[on]" : string.Empty) + (b.interactable ? string.Empty : "*"))));
        // Marks with zero alpha count as hidden. The position printed is local to the mark's
        // parent.
        var marks = Active<RadarMark>().Where(m => m.color.a > 0).Select(m => Colour(m.color) + m.transform.localPosition);
        if (marks.Any()) s.WriteLine("radar: " + string.Join(" ", marks));
        return s.ToString();
    }

    /// <summary>
    /// Only exact matches get a name; any other colour prints through Color.ToString.
    /// </summary>
    static string Colour(Color c) =>
        c == Color.blue ? "blue" : c == Color.green ? "green" : c == Color.red ? "red" : c == Color.yellow ? "yellow" : c.ToString();
}
