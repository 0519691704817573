// Stand-in for TextMeshPro (TMPro): the state of text components; no layout or rendering.
namespace TMPro
{
    /// <summary>
    /// Text shown by TextMeshPro: the string, its colour and how many of its characters are visible.
    /// </summary>
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
        public int maxVisibleCharacters = 99999;

        /// <remarks>Rich text tags such as &lt;sprite=0&gt; or &lt;color=red&gt; are not characters.</remarks>
        public TMP_TextInfo textInfo
        {
            get { return new TMP_TextInfo { characterCount = CountCharacters(text) }; }
        }

        private static int CountCharacters(string s)
        {
            if (s == null)
            {
                return 0;
            }
            int count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '<' && i + 1 < s.Length && !char.IsWhiteSpace(s[i + 1]))
                {
                    int close = s.IndexOf('>', i + 1);
                    int reopen = s.IndexOf('<', i + 1);
                    if (close > i + 1 && (reopen < 0 || reopen > close))
                    {
                        i = close;
                        continue;
                    }
                }
                count++;
            }
            return count;
        }
    }

    /// <summary>
    /// What the text's layout holds; here only the number of characters.
    /// </summary>
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    /// <summary>
    /// TextMeshPro text on a UI canvas.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>
    /// TextMeshPro text placed in the world.
    /// </summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
