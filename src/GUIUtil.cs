/*
 * Immediate-mode GUI drawing helpers. They size rectangles from a 1024x768 reference layout
 * through ScreenController, centre full-screen backgrounds, and turn sprite pixel rects into UV
 * rects. convertRectWithAnchor uses anchor bits to pin a converted rect to screen edges.
 */
using UnityEngine;

[System.Serializable]
public class GUIUtil
{
    public GUIUtil()
    {
    }


    public static void drawTexture(Texture2D texture)
    {
        Rect r = ScreenController.convertRectToMax(new Rect(0, 0, 1024, 768));
        // Centres the converted rect on screen whatever size it ends up; only the size from
        // convertRectToMax is kept.
        r.x = Screen.width * 0.5f - r.width * 0.5f;
        r.y = Screen.height * 0.5f - r.height * 0.5f;
        GUI.DrawTexture(r, texture);
    }

    public static void drawBgSprite(Sprite sprite)
    {
        Rect r = ScreenController.convertRectToMax(new Rect(0, 0, 1024, 768));
        r.x = Screen.width * 0.5f - r.width * 0.5f;
        r.y = Screen.height * 0.5f - r.height * 0.5f;
        GUI.DrawTextureWithTexCoords(r, sprite.texture, calculateUVRect(sprite));
    }

    public static void drawSprite(Rect textureRect, Sprite sprite)
    {
        GUI.DrawTextureWithTexCoords(textureRect, sprite.texture, calculateUVRect(sprite));
    }

    /// <summary>
    /// Anchor bits: 1 alone keeps the reference x, 4 alone keeps the same distance from the right
    /// edge, and 1 and 4 together stretch the width between both margins. Bits 2 and 8 do the same
    /// vertically. Example with anchor 4 and rect.x 924: 100 reference units are converted, then
    /// r.x is Screen.width minus that converted width.
    /// </summary>
    public static Rect convertRectWithAnchor(Rect rect, int anchor)
    {
        Rect r = ScreenController.convertRect(rect);
        bool sided = false;

        if (validateMask(anchor, 1) && !validateMask(anchor, 4))
        {
            sided = true;
            r.x = rect.x;
        }
        if (validateMask(anchor, 2) && !validateMask(anchor, 8))
        {
            r.y = rect.y;
            sided = true;
        }
        if (validateMask(anchor, 4) && !validateMask(anchor, 1))
        {
            sided = true;
            float width = (1024 - rect.x);
            width = ScreenController.convertWidth(width);
            r.x  = Screen.width - Mathf.Abs(width);
        }
        if (validateMask(anchor, 8) && !validateMask(anchor, 2))
        {
            sided = true;
            float height = (768 - rect.y);
            height = ScreenController.convertHeight(height);
            r.y = Screen.height - Mathf.Abs(height);
        }
        // Only runs when no single-sided anchor fired, so opposite-bit pairs stretch and a lone
        // bit positions.
        if (!sided)
        {
            if (validateMask(anchor, 1) && validateMask(anchor, 4))
            {
                r.x = rect.x;
                float width = (1024 - (rect.x + rect.width));
                width = ScreenController.convertWidth(width);
                // Right margin is measured in reference units from 1024, converted, then
                // subtracted together with the left offset to get the width.
                r.width = Screen.width - width - r.x;
            }
            if (validateMask(anchor, 2) && validateMask(anchor, 8))
            {
                r.y = rect.y;
                float height = (768 - (rect.y + rect.height));
                height = ScreenController.convertHeight(height);
                r.height = Screen.height - height - r.y;
            }
        }
        return r;
    }

    /// <summary>
    /// True when any bit of mask is set in numberToValidate.
    /// </summary>
    private static bool validateMask(int numberToValidate, int mask)
    {
        return (numberToValidate & mask) != 0;
    }

    /// <summary>
    /// Normalises the sprite's pixel rect by texture size. A 512x512 region at (256,0) in a
    /// 1024x1024 texture gives (0.25, 0, 0.5, 0.5).
    /// </summary>
    private static Rect calculateUVRect(Sprite sprite)
    {
        var rect = sprite.textureRect;
        return new Rect(rect.x / sprite.texture.width, rect.y / sprite.texture.height, rect.width / sprite.texture.width, rect.height / sprite.texture.height);
    }
}
