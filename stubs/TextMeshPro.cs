// Stands in for TextMeshPro (TMPro): a text and its colour.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
