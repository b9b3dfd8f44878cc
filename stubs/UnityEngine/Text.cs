// Stand-in for UnityEngine's text generation: a plain font model (CJK characters a font size wide, others half) lays the text out in the given extents.
using System.Collections.Generic;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public partial struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public partial struct UICharInfo
    {
        public float charWidth;
    }

    public sealed partial class TextGenerator
    {
        readonly List<UICharInfo> m_Characters = new List<UICharInfo>();
        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }

        public IList<UICharInfo> characters => m_Characters;
        public int characterCount => m_Characters.Count;
        public int lineCount { get; private set; }
        public Rect rectExtents { get; private set; }

        static float Scale(TextGenerationSettings s) => s.scaleFactor > 0f ? s.scaleFactor : 1f;
        /// <summary>
        /// Widths come only from the character code and font size, ignoring font and fontStyle,
        /// which shape glyph widths in Unity.
        /// </summary>
        static float Width(char c, TextGenerationSettings s) => (c >= 0x2E80 ? 1f : 0.5f) * s.fontSize * Scale(s);
        static float LineHeight(TextGenerationSettings s) => s.fontSize * (s.lineSpacing > 0f ? s.lineSpacing : 1f) * 1.15f * Scale(s);

        // Lays the characters out line by line; those that would fall below the extents are left out when truncating.
        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Characters.Clear();
            str = str ?? "";
            Vector2 ext = settings.generationExtents * Scale(settings);
            bool wrap = ext.x > 0f;
            float lineHeight = LineHeight(settings), x = 0f;
            int line = 0;
            // Rich text tags are laid out as plain characters even when richText is set, while
            // Unity parses them and does not draw them.
            foreach (char c in str)
            {
                float w = c == '\n' ? 0f : Width(c, settings);
                if (c == '\n' || (wrap && x + w > ext.x && x > 0f)) { line++; x = 0f; }
                if (ext.y > 0f && (line + 1) * lineHeight > ext.y) break;
                m_Characters.Add(new UICharInfo { charWidth = w });
                x += w;
            }
            lineCount = str.Length == 0 ? 0 : line + 1;
            rectExtents = new Rect(-settings.pivot.x * ext.x, -settings.pivot.y * ext.y, ext.x, ext.y);
            return true;
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            float best = 0f, x = 0f;
            foreach (char c in str ?? "")
            {
                if (c == '\n') { x = 0f; continue; }
                x += Width(c, settings);
                if (x > best) best = x;
            }
            return best / Scale(settings);
        }

    }
}
