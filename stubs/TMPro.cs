// Stand-in for TextMesh Pro (TMPro): texts are plain holders of what is set, with a rough size estimate.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_SpriteCharacter
    {
        public string name;
        public uint unicode;
    }

    public class TMP_SpriteAsset : ScriptableObject
    {
        public List<TMP_SpriteCharacter> spriteCharacterTable = new List<TMP_SpriteCharacter>();
    }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
        public float fontSize = 36f;
        public float fontSizeMin = 18f;
        public float fontSizeMax = 72f;
        public bool enableAutoSizing;

        public void SetText(string sourceText) { text = sourceText; }

        // Rough estimate: each visible char is half the font size wide, each line 1.2 font sizes
        // high; lines wrap at the RectTransform's width when it has one.
        string[] Lines() => Regex.Replace(text ?? "", "<[^>]*>", "").Split('\n');
        public float preferredWidth
        {
            get { int n = 0; foreach (var l in Lines()) n = Mathf.Max(n, l.Length); return n * fontSize * 0.5f; }
        }
        public float preferredHeight
        {
            get
            {
                var rt = GetComponent<RectTransform>();
                float w = rt != null ? rt.rect.width : 0f;
                int lines = 0;
                foreach (var l in Lines()) lines += w > 0f ? Mathf.Max(1, Mathf.CeilToInt(l.Length * fontSize * 0.5f / w)) : 1;
                return lines * fontSize * 1.2f;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
        public float flexibleWidth = -1f;
    }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder;
    }
}
