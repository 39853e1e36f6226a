// Stand-in for TextMeshPro, part of the Unity engine stand-in: text, dropdown and input validator.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }

    /// <summary>A text field with a custom validator leaves the text and the caret to it.</summary>
    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
