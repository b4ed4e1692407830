// Stand-in for TextMesh Pro (TMPro): TMP_Text and its UI/world variants, plus TMP_FontAsset. Text is kept as state only.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object
    {
        public TMP_FontAsset(string name) { this.name = name; }  // stand-in constructor
        public Material material { get; set; }
    }

    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, float arg0) { text = string.Format(CultureInfo.InvariantCulture, sourceText, arg0); }
        public TMP_FontAsset font { get; set; }
        public Material fontSharedMaterial { get; set; }
        public Material fontMaterial { get { return fontSharedMaterial; } set { fontSharedMaterial = value; } }
        public Color outlineColor { get; set; } = Color.black;
        public bool enableWordWrapping { get; set; } = true;
        public float fontSize { get; set; } = 36f;
        public float alpha
        {
            get { return color.a; }
            set { Color c = color; c.a = value; color = c; }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
