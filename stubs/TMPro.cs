// Stand-in for TextMesh Pro (TMPro): TMP_Text and its UI/world variants, plus TMP_FontAsset. Text is kept as state only.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object
    {
        public TMP_FontAsset(string name) { this.name = name; }  // stand-in constructor
    }

    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public void SetText(string sourceText) { text = sourceText; }
        public TMP_FontAsset font { get; set; }
        public Material fontSharedMaterial { get; set; }
        public Color outlineColor { get; set; } = Color.black;
        public bool enableWordWrapping { get; set; } = true;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
