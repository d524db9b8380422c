// Engine stand-in for TextMesh Pro's layout info (TMPro.TMP_TextInfo): the characters and words of a text's
// current string. Characters sit on a fixed grid in the text's local space, each half the font size wide, lines
// 1.2 font sizes high from the rect's top left, a new line at '\n'; rich-text tags take no place. A word is a
// run of letters and digits (an apostrophe or hyphen between two of them belongs to it).
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public char character;
        public float ascender, descender;
        public Vector3 bottomLeft, topRight;
    }

    public struct TMP_WordInfo
    {
        public int firstCharacterIndex, lastCharacterIndex, characterCount;
        internal string word;
        public string GetWord() => word;
    }

    public class TMP_TextInfo
    {
        public readonly TMP_Text textComponent;
        string laidOut;
        TMP_CharacterInfo[] chars = new TMP_CharacterInfo[0];
        TMP_WordInfo[] words = new TMP_WordInfo[0];

        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }

        public int characterCount { get { Layout(); return chars.Length; } }
        public TMP_CharacterInfo[] characterInfo { get { Layout(); return chars; } }
        public int wordCount { get { Layout(); return words.Length; } }
        public TMP_WordInfo[] wordInfo { get { Layout(); return words; } }

        // Laid out again whenever the text, its size or its rect has changed.
        void Layout()
        {
            string text = textComponent.text;
            Rect r = textComponent.rectTransform != null ? textComponent.rectTransform.rect : default;
            float size = textComponent.fontSize, advance = size * 0.5f, lineHeight = size * 1.2f;
            string key = text + "\u0000" + size + "\u0000" + r.x + "," + r.y + "," + r.width + "," + r.height + textComponent.richText;
            if (key == laidOut) return;
            laidOut = key;

            var cs = new List<TMP_CharacterInfo>();
            float x = r.xMin;
            int line = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                int close = c == '<' && textComponent.richText ? text.IndexOf('>', i) : -1;
                if (close > i) { i = close; continue; }
                float top = r.yMax - line * lineHeight;
                cs.Add(new TMP_CharacterInfo
                {
                    character = c, ascender = top, descender = top - lineHeight,
                    bottomLeft = new Vector3(x, top - lineHeight, 0f), topRight = new Vector3(x + advance, top, 0f)
                });
                if (c == '\n') { line++; x = r.xMin; }
                else x += advance;
            }
            chars = cs.ToArray();

            var ws = new List<TMP_WordInfo>();
            int start = -1;
            for (int k = 0; k <= chars.Length; k++)
            {
                bool inWord = k < chars.Length && (char.IsLetterOrDigit(chars[k].character)
                    || ("'’-".IndexOf(chars[k].character) >= 0 && start >= 0 && k + 1 < chars.Length && char.IsLetterOrDigit(chars[k + 1].character)));
                if (inWord && start < 0) start = k;
                else if (!inWord && start >= 0)
                {
                    var w = new char[k - start];
                    for (int j = start; j < k; j++) w[j - start] = chars[j].character;
                    ws.Add(new TMP_WordInfo { firstCharacterIndex = start, lastCharacterIndex = k - 1, characterCount = k - start, word = new string(w) });
                    start = -1;
                }
            }
            words = ws.ToArray();
        }
    }
}
