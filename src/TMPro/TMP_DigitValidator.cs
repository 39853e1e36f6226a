using UnityEngine;
using TMPro;

namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        /// <summary>
        /// Only ASCII digits pass, and returning '\0' rejects the character. An accepted digit is
        /// put in the text at the caret, which moves one place.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text = text.Insert(pos, ch.ToString());
                pos += 1;
                return ch;
            }
            return '\0';
        }
    }
}
