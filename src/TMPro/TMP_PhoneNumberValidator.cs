/*
 * Formats digits typed into a TextMesh Pro input field as a phone number of the shape (ddd)
 * ddd-dddd. Each accepted digit goes at the end of the text, and the caret position comes from the
 * text's length, not from where the caret was. Non-digits return '\0' and leave text and pos
 * unchanged. Every call writes a debug log line.
 */
using UnityEngine;
using TMPro;

namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        /// <summary>
        /// Only the loop pass where x equals the old length changes the text. Every pass assigns
        /// pos, though, so the caller gets the value from the last case reached.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            if (ch >= '0' && ch <= '9')
            {
                // val is the length before the digit is added, and it alone picks the formatting
                // case.
                int val = text.Length;
                
                for (int x = 0; x < val + 1; ++x)
                {
                    switch (x)
                    {
                        case 0:
                            if (x == val)
                            {
                                // From empty text, the digit opens the number as "(5" and the
                                // caret goes to 2, just after the digit.
                                text = "(" + ch;
                            }
                            pos = 2;
                            break;
                        case 1: 
                            if (x == val)
                            {
                                text += ch;
                            }
                            pos = 2;
                            break;
                        case 2: 
                            if (x == val)
                            {
                                text += ch;
                            }
                            pos = 3;
                            break;
                        case 3:
                            if (x == val)
                            {
                                // The third area-code digit closes the bracket, for example "(55"
                                // becomes "(555) ", six characters, and the caret moves to 6 past
                                // the space.
                                text += ch + ") ";
                            }
                            pos = 6;
                            break;
                        case 4:
                            if (x == val)
                            {
                                // Lengths 1, 4, 5 and 9 occur only when the text ends without its
                                // expected separator, for example "(555" after ") " was removed.
                                // This case puts the missing separator back before the digit.
                                text += ") " + ch;
                            }
                            pos = 7;
                            break;
                        case 5:
                            if (x == val)
                            {
                                text += " " + ch;
                            }
                            pos = 7;
                            break;
                        case 6:
                            if (x == val)
                            {
                                text += ch;
                            }
                            pos = 7;
                            break;
                        case 7: 
                            if (x == val)
                            {
                                text += ch;
                            }
                            pos = 8;
                            break;
                        case 8:
                            if (x == val)
                            {
                                // The sixth digit adds the dash, so "(555) 12" becomes "(555)
                                // 123-" with caret 10. Four more digits fill it to the 14
                                // characters of "(555) 123-4567", with caret 14.
                                text += ch + "-";
                            }
                            pos = 10;
                            break;
                        case 9:
                            if (x == val)
                            {
                                text += "-" + ch;
                            }
                            pos = 11;
                            break;
                        case 10:
                            if (x == val)
                            {
                                text += ch;
                            }
                            pos = 11;
                            break;
                        case 11:
                            if (x == val)
                            {
                                text += ch;
                            }
                            pos = 12;
                            break;
                        case 12:
                            if (x == val)
                            {
                                text += ch;
                            }
                            pos = 13;
                            break;
                        case 13: 
                            if (x == val)
                            {
                                text += ch;
                            }
                            pos = 14;
                            break; 
                    }
                }
                // At 14 characters or more, no case matches. The text stays as it is, ch is still
                // returned, and pos keeps the 14 set in the case-13 pass.
                return ch;
            }

            return '\0';
        }
    }
}
