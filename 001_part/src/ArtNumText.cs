using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class ArtNumText : Text
{
    private readonly UIVertex[] m_TempVerts = new UIVertex[4];

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        if (font == null)
            return;

        // We don't care if we the font Texture changes while we are doing our Update.
        // The end result of cachedTextGenerator will be valid for this instance.
        // Otherwise we can get issues like Case 619238.
        m_DisableFontTextureRebuiltCallback = true;

        Vector2 extents = rectTransform.rect.size;

        var settings = GetGenerationSettings(extents);
        cachedTextGenerator.Populate(text, settings);

        Rect inputRect = rectTransform.rect;

        // get the text alignment anchor point for the text in local space
        Vector2 textAnchorPivot = GetTextAnchorPivot(alignment);
        Vector2 refPoint = Vector2.zero;
        refPoint.x = (textAnchorPivot.x == 1 ? inputRect.xMax : inputRect.xMin);
        refPoint.y = (textAnchorPivot.y == 0 ? inputRect.yMin : inputRect.yMax);

        // Determine fraction of pixel to offset text mesh.
        Vector2 roundingOffset = PixelAdjustPoint(refPoint) - refPoint;

        // Apply the offset to the vertices
        IList<UIVertex> verts = cachedTextGenerator.verts;
        float unitsPerPixel = 1 / pixelsPerUnit;
        // The generator's last four vertices, one quad, are never drawn.
        int vertCount = verts.Count - 4;

        toFill.Clear();
        // When a pixel-rounding offset exists, this branch applies the offset along with the letter spacing.
        if (roundingOffset != Vector2.zero)
        {
            int lineSpacingAdd = (int)lineSpacing;
            for (int i = 0; i < vertCount; ++i)
            {
                // i & 3 cycles through 0 to 3, filling one quad, which is emitted when its fourth
                // vertex is set.
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                m_TempVerts[tempVertsIndex].position.x += roundingOffset.x;
                m_TempVerts[tempVertsIndex].position.y += roundingOffset.y;
                m_TempVerts[tempVertsIndex].position += new Vector3(lineSpacingAdd, 0);
                if (tempVertsIndex == 3)
                {
                    toFill.AddUIVertexQuad(m_TempVerts);
                    lineSpacingAdd += (int)lineSpacing;
                }
            }
        }
        else
        {
            int lineSpacingAdd = (int)lineSpacing;
            for (int i = 0; i < vertCount; ++i)
            {
                int tempVertsIndex = i & 3;
                m_TempVerts[tempVertsIndex] = verts[i];
                m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                // Every glyph quad is pushed right by lineSpacing times its position plus one, so
                // lineSpacing acts as letter spacing. With lineSpacing 2, the glyphs shift by 2,
                // 4, 6 and so on. The value is truncated to int and added after pixel scaling.
                m_TempVerts[tempVertsIndex].position += new Vector3(lineSpacingAdd, 0);
                if (tempVertsIndex == 3)
                {
                    toFill.AddUIVertexQuad(m_TempVerts);
                    lineSpacingAdd += (int)lineSpacing;
                }
            }
        }
        // Reset here because the early return above exits before the flag is set.
        m_DisableFontTextureRebuiltCallback = false;
    }


}
