/*
 * Two extension methods for UnityEngine.UI.Text fit a string into the text's rect by cutting it
 * and adding "...". SetTextWithEllipsis relies on TextGenerator's count of the characters that
 * were laid out. SetTextWithEllipsisNew sums scaled glyph widths instead. It shortens the length
 * one character at a time until the kept characters plus the last three generated glyphs fit the
 * rect width.
 */
using UnityEngine;
using UnityEngine.UI;



public static class UIExtension
{
    /// <summary>
    /// The generator uses the component's own settings and rect size, so characterCount is how many
    /// characters it laid out. Example: value has 20 characters and 12 fit; the widths sum to 180,
    /// fontSize is 14 and extents width is 200; 194 &lt; 200 keeps 12 characters plus "...",
    /// otherwise 11 are kept. When everything fits, or characterCount is 0, value is set unchanged.
    /// </summary>
    public static void SetTextWithEllipsis(this Text textComponent, string value)
    {
        var testGenerator = new TextGenerator();
        var textRectTransform = textComponent.GetComponent<RectTransform>();
        var generationSettings = textComponent.GetGenerationSettings(textRectTransform.rect.size);
        testGenerator.Populate(value, generationSettings);

        var textLength = testGenerator.characterCount;

        var shortenedValue = value;
        if (textLength < value.Length && textLength > 0)
        {
            var characters = testGenerator.characters;
            var size = 0f;
            for (int i = 0; i < characters.Count; i++)
            {
                size += characters[i].charWidth;
            }
            // One font size of width is used as the room the appended "..." needs.
            if (size + textComponent.font.fontSize < testGenerator.rectExtents.width)
            {
                shortenedValue = value.Substring(0, textLength);
                shortenedValue += "...";
            }
            else
            {
                shortenedValue = value.Substring(0, textLength - 1);
                shortenedValue += "...";
            }
        }

        textComponent.text = shortenedValue;
    }


    public static void SetTextWithEllipsisNew(this Text textComponent, string value)
    {
        // This is done before the null check, so the canvas update runs even when textComponent is
        // null.
        Canvas.ForceUpdateCanvases();

        if(textComponent == null)
        {
            return;
        }

        var testGenerator = new TextGenerator();
        var textRectTransform = textComponent.GetComponent<RectTransform>();
        var generationSettings = textComponent.GetGenerationSettings(textRectTransform.rect.size);
        // The dots are measured together with the text, so the last three generated characters can
        // stand in for them inside the loop.
        testGenerator.Populate(value + "...", generationSettings);

        var textLength = value.Length;
        var f_screen_width = Screen.width;
        var f_pos_stander_width = 1920f;
        // Widths are divided by this factor to put them on a 1920-wide scale; at a screen width of
        // 960 the factor is 0.5, which doubles each width.
        var f_s_width = f_screen_width / f_pos_stander_width;

   

        // The same generated characters are reused on each pass; only textLength shrinks. Indices
        // past the generated count add nothing.
        while (textLength > 0)
        {
            float size = 0;
            var characters = testGenerator.characters;
            if (characters.Count >= 3)
            {
                size += characters[characters.Count - 1].charWidth / f_s_width;
                size += characters[characters.Count - 2].charWidth / f_s_width;
                size += characters[characters.Count - 3].charWidth / f_s_width;
            }

            for (int i = 0; i < textLength; i++)
            {
                if (characters.Count > i)
                {
                    size += characters[i].charWidth / f_s_width;
                }
            }
            if(size <= textRectTransform.rect.width)
            {
                break;
            }

            textLength--;
        }
        // If even one character plus the trailing glyphs does not fit, the text is cleared.
        if(textLength <= 0)
        {
            textComponent.text = "";
            return;
        }
        if (value.Length > textLength)
        {
            var shortenedValue = value.Substring(0, textLength);
            shortenedValue += "...";
            textComponent.text = shortenedValue;
        }
        else
        {
            textComponent.text = value;
        }

    }
}
