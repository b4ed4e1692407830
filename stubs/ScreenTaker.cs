// Stand-in for the ScreenTaker screenshot plugin: nothing is rendered here, so a capture hands back a blank
// Texture2D of the current screen size.
using System;
using UnityEngine;

public class ScreenTaker
{
    static ScreenTaker instanceValue;
    public static ScreenTaker instance { get { return instanceValue ?? (instanceValue = new ScreenTaker()); } }

    public void CaptureScreen(Action<Texture2D> onCaptured, TextureFormat format)
    {
        Console.Out.WriteLine("[ScreenTaker] no renderer in the stand-in: handing back a blank " + Screen.width + "x" + Screen.height + " " + format + " texture");
        var texture = new Texture2D(Screen.width, Screen.height, format, false) { name = "Screenshot" };
        if (onCaptured != null) onCaptured(texture);
    }
}
