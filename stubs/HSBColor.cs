// Stand-in for the common HSBColor helper script (hue/saturation/brightness colour with a conversion to UnityEngine.Color).
using System;
using UnityEngine;

[Serializable]
public struct HSBColor
{
    public float h, s, b, a;

    public HSBColor(float h, float s, float b, float a = 1f) { this.h = h; this.s = s; this.b = b; this.a = a; }

    // HSV to RGB; h, s and b are 0..1 (h wraps around).
    public static Color ToColor(HSBColor hsb)
    {
        float v = Mathf.Clamp01(hsb.b), sat = Mathf.Clamp01(hsb.s);
        if (sat <= 0f) return new Color(v, v, v, hsb.a);
        float hue = (hsb.h - (float)Math.Floor(hsb.h)) * 6f;
        int sector = (int)Math.Floor(hue) % 6;
        float f = hue - (float)Math.Floor(hue);
        float p = v * (1f - sat), q = v * (1f - sat * f), t = v * (1f - sat * (1f - f));
        switch (sector)
        {
            case 0: return new Color(v, t, p, hsb.a);
            case 1: return new Color(q, v, p, hsb.a);
            case 2: return new Color(p, v, t, hsb.a);
            case 3: return new Color(p, q, v, hsb.a);
            case 4: return new Color(t, p, v, hsb.a);
            default: return new Color(v, p, q, hsb.a);
        }
    }
}
