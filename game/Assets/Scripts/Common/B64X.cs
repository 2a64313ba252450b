using System;
using System.Text;

namespace Assets.Scripts.Common
{
    // Base64 of the UTF-8 text.
    public static class B64X
    {
        public static string Encode(string text)
        {
            // Encode and then Decode give back the original text, including non-ASCII characters.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string Decode(string text)
        {
            // Convert.FromBase64String throws a FormatException on text that isn't valid Base64.
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
    }
}
