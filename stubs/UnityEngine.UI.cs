// Stand-in for Unity's uGUI (UnityEngine.UI: Graphic, MaskableGraphic, VertexHelper, Image, Text,
// Selectable, Button). Graphics keep their state only.
namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        Material mat;
        // A graphic without a material of its own uses a default one, as Unity's does.
        public virtual Material material { get { return mat ?? (mat = new Material("Default UI Material")); } set { mat = value; } }

        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite overrideSpriteValue;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return overrideSpriteValue != null ? overrideSpriteValue : sprite; } set { overrideSpriteValue = value; } }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : MaskableGraphic { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }
}
