// Stand-in for Unity's UnityEngine.UI and for TextMesh Pro (TMPro): components that keep their
// state (texture, material, colour, text, font) for a run or a test to read.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class VerticalLayoutGroup : Behaviour
    {
    }
}

namespace TMPro
{
    public class TMP_FontAsset : Object
    {
    }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
        public TMP_FontAsset font;

        // Grows with the text: 20 units a character.
        public float preferredWidth => (text?.Length ?? 0) * 20f;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
