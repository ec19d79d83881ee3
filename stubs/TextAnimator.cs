// Stands in for Text Animator for Unity: the animator hands its text to the TMP_Text beside it.
using TMPro;
using UnityEngine;

namespace Febucci.TextAnimatorForUnity.TextMeshPro
{
    public class TextAnimator_TMP : Component
    {
        public void SetText(string text) => GetComponent<TMP_Text>().text = text;
    }
}
