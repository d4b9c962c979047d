// Stand-in for TextMeshPro (namespace TMPro): a text component that keeps its text, colour, size
// and gradient preset. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        public float fontSize = 36f;
        public bool enableVertexGradient;
        public TMP_ColorGradient colorGradientPreset;
        public Vector4 margin;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_ColorGradient : ScriptableObject
    {
    }
}
