/*
 * Builds a text mesh from a bitmap font, one quad per character. A shadowed character gets a
 * second quad ahead of it in the arrays. Property setters store a changed value, mark the vertex
 * and/or colour pass dirty, and call Refresh. UpdateVertices formats the text against maxChars_,
 * measures every line from glyph metrics, and offsets the block by anchor and each line by
 * justification. It then writes vertices, UVs and triangles into the MeshFilter's shared mesh and
 * ends by calling UpdateColors, which colours vertices in the same 4- or 8-vertex groups. An
 * assigned style asset supplies the font, spacing, shadow and colour settings in place of the
 * label's own.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// How UpdateVertices fits text to maxChars_. None leaves it whole, Wrap breaks it into lines at
/// whitespace, Truncate cuts it and ends with "...", and Cutoff cuts it with no marker.
/// </summary>
public enum FigSpriteLabelWrapMode {
    None,
    Truncate,
    Wrap,
    Cutoff
}

/// <summary>
/// Horizontal placement of each line within totalWidth, the width of the widest line.
/// </summary>
public enum FigSpriteLabelJustification {
    Left,
    Center,
    Right
}

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
public class FigSpriteLabel : FigSpriteBase {
    /// <summary>
    /// Used by WordWrap both to find line ends and to emit breaks; UpdateVertices later splits on
    /// the same character.
    /// </summary>
    protected const string _newline = "\n";
    
    /// <summary>
    /// When set, cStyle supplies tracking, kerning, shadow, gradient and colours in place of the
    /// label's fields. Its scale is multiplied into scale_, and its font, if any, takes precedence
    /// over cFont.
    /// </summary>
    public FigSpriteLabelStyleAsset cStyle;
    public FigSpriteFontAsset cFont;

    [SerializeField]
    protected float tracking_;
    [SerializeField]
    protected bool useKerning_;
    [SerializeField]
    protected bool useShadow_;
    [SerializeField]
    protected bool useGradient_;
    [SerializeField]
    protected float shadowSkew_;
    [SerializeField]
    protected FigSpriteLabelWrapMode wrapMode_;
    [SerializeField]
    protected FigSpriteLabelJustification justification_;

    public bool showStyles = true;
    public bool showLabelProps = true;
    
    /// <summary>
    /// Scaled width of the widest line in local units, reset to 0 at the start of each
    /// UpdateVertices.
    /// </summary>
    public float totalWidth;
    
    
    [SerializeField]
    protected string text_ = "New Label";
    [SerializeField]
    protected Vector2 shadowOffset_ = Vector2.one;
    /// <summary>
    /// Zero or less turns off wrapping, truncation and cutoff alike, so the default -1 leaves the
    /// text whole.
    /// </summary>
    [SerializeField]
    protected int maxChars_ = -1;
    [SerializeField]
    protected Color color2_ = Color.white;
    [SerializeField]
    protected Color shadowColor_ = Color.black;

    /// <summary>
    /// Each setter below ignores an equal value, otherwise stores it, flags the passes it affects
    /// and calls Refresh. Text flags both passes because the colour array is sized from the vertex
    /// count.
    /// </summary>
    public string text {
        get { return text_; }
        set {
            if (text_ != value) {
                text_ = value;
                dirtyVertices = true;
                dirtyColors = true;
                Refresh();
            }
        }
    }

    public float tracking {
        get { return tracking_; }
        set {
            if (tracking_ != value) {
                tracking_ = value;
                dirtyVertices = true;
                Refresh();
            }
        }
    }

    public bool useKerning {
        get { return useKerning_; }
        set {
            if (useKerning_ != value) {
                useKerning_ = value;
                dirtyVertices = true;
                Refresh();
            }
        }
    }


    /// <summary>
    /// Only vertices are flagged; UpdateVertices always ends by calling UpdateColors, so the
    /// colours follow the new 8-vertex layout.
    /// </summary>
    public bool useShadow {
        get { return useShadow_; }
        set {
            if (useShadow_ != value) {
                useShadow_ = value;
                dirtyVertices = true;
                Refresh();
            }
        }
    }

    /// <summary>
    /// Only the colour pass is flagged, since a gradient changes no geometry.
    /// </summary>
    public bool useGradient {
        get { return useGradient_; }
        set {
            if (useGradient_ != value) {
                useGradient_ = value;
                dirtyColors = true;
                Refresh();
            }
        }
    }

    public Vector2 shadowOffset {
        get { return shadowOffset_; }
        set {
            if (shadowOffset_ != value) {
                shadowOffset_ = value;
                dirtyVertices = true;
                Refresh();
            }
        }
    }

    public float shadowSkew {
        get { return shadowSkew_; }
        set {
            if (shadowSkew_ != value) {
                shadowSkew_ = value;
                dirtyVertices = true;
                Refresh();
            }
        }
    }

    public int maxChars {
        get { return maxChars_; }
        set {
            if (maxChars_ != value) {
                maxChars_ = value;
                dirtyVertices = true;
                Refresh();
            }
        }
    }


    public FigSpriteLabelWrapMode wrapMode {
        get { return wrapMode_; }
        set {
            if (wrapMode_ != value) {
                wrapMode_ = value;
                dirtyVertices = true;
                Refresh();
            }
        }
    }

    public FigSpriteLabelJustification justification {
        get { return justification_; }
        set { if (justification_ != value) {
                    justification_ = value;
                    dirtyVertices = true;
                    Refresh();
             } 
        }
    }

    public Color color2 {
        get { return color2_; }
        set {
            if (color2_ != value) {
                color2_ = value;
                dirtyColors = true;
                Refresh();
            }
        }
    }
    
    public Color shadowColor {
        get { return shadowColor_; }
        set {
            if (shadowColor_ != value) {
                shadowColor_ = value;
                dirtyColors = true;
                Refresh();
            }
        }
    }

    /// <summary>
    /// Fills one colour per mesh vertex in groups that match UpdateVertices' layout: 4 per glyph,
    /// or 8 when a shadow quad comes first. With a gradient, glyph vertices 1 and 3 (the bottom
    /// corners) take color2 and vertices 0 and 2 (the top) take the main colour.
    /// </summary>
    public override void UpdateColors() {
        // With no mesh assigned there is nothing to colour, as UpdateVertices uploads nothing.
        if (mesh == null) {
            return;
        }
        // A fresh array on each call, sized from the mesh just uploaded, so its length always
        // equals the vertex count that mesh.colors requires.
        meshColors = new Color[mesh.vertexCount];
        
        //Get the colors
        bool usegradient = (cStyle == null) ? useGradient_ : cStyle.useGradient;
        Color onecolor = (cStyle == null) ? color_ : cStyle.color;
        Color twocolor = (cStyle == null) ? color2_ : cStyle.color2;
        bool useshadow = (cStyle == null) ? useShadow_ : cStyle.useShadow;
        Color shadowcolor = (cStyle == null) ? shadowColor_ : cStyle.shadowColor;

        if (!useshadow) {
            int colorOffset = 0;
            for (int i = 0; i < mesh.vertexCount; i++) {
                if (!usegradient) {
                    meshColors[i] = onecolor;
                }
                else {
                    if (colorOffset == 1 || colorOffset == 3) {
                        meshColors[i] = twocolor;
                    }
                    else {
                        meshColors[i] = onecolor;
                    }
                }

                colorOffset++;
                if (colorOffset >= 4) {
                    colorOffset = 0;
                }
            }
        }
        else {
            int colorOffset = 0;
            for (int i = 0; i < mesh.vertexCount; i++) {
                // Offsets 0–3 are the shadow quad and 4–7 the glyph, so gradient corners land on 5
                // and 7, which are the glyph's own 1 and 3.
                if (colorOffset > 3) {
                    if (!usegradient) {
                        meshColors[i] = onecolor;
                    }
                    else {
                        if (colorOffset == 5 || colorOffset == 7) {
                            meshColors[i] = twocolor;
                        }
                        else {
                            meshColors[i] = onecolor;
                        }
                    }
                }
                else {
                    meshColors[i] = shadowcolor;
                }

                colorOffset++;
                if (colorOffset >= 8) {
                    colorOffset = 0;
                }
            }
        }

        mesh.colors = meshColors;
    }

    /** Wraps the text in the StringBuilder so that no line is longer than width. If width is less than 1, 
     * no wrapping will occur. */
    public static string WordWrap(string text, int width)
    {
        // Works one newline-delimited line at a time, ending every output line with _newline, so
        // any non-empty result ends with a newline. Example with width 8: "hello world foo"
        // becomes "hello\nworld\nfoo\n".
        int pos, next;
        StringBuilder sb = new StringBuilder();

        // Lucidity check
        if (width < 1)
	        return text;
        
        // Parse each line of text
        for (pos = 0; pos < text.Length; pos = next)
        {
            // Find end of line
            int eol = text.IndexOf(_newline, pos);

            // With no newline left, the last line runs to the end of the text, and next equals the
            // length, which ends the outer loop.
            if (eol == -1)
		        next = eol = text.Length;
	        else
		        next = eol + _newline.Length;
            
            // Copy this line of text, breaking into smaller lines as needed
            if (eol > pos)
            {
                do
                {
                    int len = eol - pos;

                    // Only lines longer than width are split. BreakLine returns a length ending
                    // before the last whitespace run that fits, or width itself if no whitespace
                    // fits.
                    if (len > width)
                        len = BreakLine(text, pos, width);
                    
                    sb.Append(text, pos, len);
                    sb.Append(_newline);
                    
                    // Trim whitespace following break
                    pos += len;

                    // Whitespace after a break is dropped so the next line starts on a word;
                    // reaching eol here ends the do-while.
                    while (pos < eol && char.IsWhiteSpace(text[pos]))
                        pos++;
                } while (eol > pos);
            }
            else sb.Append(_newline); // Empty line
        }

        return sb.ToString();
    }



    /** Locates position to break the given line so as to avoid
     * breaking words.
     * 
     * @param text String that contains line of text.
     * @param pos Index where line of text starts.
     * @param max Maximum line length.
     * @return The index to next break the line at.*/
    public static int BreakLine(string text, int pos, int max)
    {
        // Find last whitespace in line
        int i = max - 1;
        // Scans back from the last character that fits. pos + max - 1 stays in range because
        // WordWrap calls this only when the line holds more than max characters.
        while (i >= 0 && !char.IsWhiteSpace(text[pos + i]))
            i--;
        if (i < 0)
            return max; // No whitespace found; break at maximum length

        // Find start of whitespace
        while (i >= 0 && char.IsWhiteSpace(text[pos + i]))
            i--;

        // Return length of text before whitespace
        return i + 1;
    }

    /// <summary>
    /// Rebuilds the whole glyph mesh from scratch on each call. The arrays it builds are sized from
    /// the formatted text, so a change to the text, wrap mode or shadow changes the vertex count.
    /// </summary>
    public override void UpdateVertices(bool inResizeCollider = false) {
        totalWidth = 0;

        FigSpriteFontAsset font = activeFont;
        float tracking = (cStyle == null) ? tracking_ : cStyle.tracking;
        bool usekerning = (cStyle == null) ? useKerning_ : cStyle.useKerning;
        bool useshadow = (cStyle == null) ? useShadow_ : cStyle.useShadow;
        Vector2 shadowoffset = (cStyle == null) ? shadowOffset_ : cStyle.shadowOffset;
        // Style scale multiplies the label's per axis: a label scale of (2, 2) with a style scale
        // of (0.5, 1) gives (1, 2).
        Vector2 scale = (cStyle == null) ? scale_ : new Vector2(scale_.x * cStyle.scale.x, scale_.y * cStyle.scale.y);


        if (text_ == null) {
            return;
        }

        // Leading and trailing whitespace, newlines included, is removed before any wrap or cut,
        // so maxChars_ counts trimmed characters.
        string formattedText = text_.Trim();

        if (maxChars_ > 0) {
            // FigSpriteLabelWrapMode.None has no case here, so its text passes through unchanged.
            switch (wrapMode_) {
                case FigSpriteLabelWrapMode.Wrap:
                    formattedText = WordWrap(formattedText, maxChars_);
                    //Trim that weird \n that gets added on the end by the Word Wrap method
                    if (formattedText.Length > 0 && formattedText[formattedText.Length-1] == '\n') {
                        formattedText = formattedText.Substring(0, formattedText.Length - 1);
                    }
                    break;
                case FigSpriteLabelWrapMode.Truncate:
                    if (formattedText.Length > maxChars_) {
                        if (maxChars_ > 3) {
                            // Room is kept for the ellipsis so the result is exactly maxChars_
                            // long. With 10 characters and maxChars_ 6, this gives the first 3
                            // characters plus "...".
                            formattedText = formattedText.Substring(0, maxChars_ - 3);
                            formattedText += "...";
                        }
                        else {
                            // With maxChars_ of 3 or fewer no ellipsis fits, so the text is cut
                            // without one.
                            formattedText = formattedText.Substring(0, maxChars_);
                        }
                    }
                    break;
                case FigSpriteLabelWrapMode.Cutoff:
                    if (formattedText.Length > maxChars_) {
                        formattedText = formattedText.Substring(0, maxChars_);
                    }
                    break;
            }
        }

        // Newlines typed into the text and those inserted by WordWrap both become separate lines
        // here.
        string[] lines = formattedText.Split(new char[] { '\n' });

        //Find the total number of characters
        int numChars = 0;
        // numChars counts every character, spaces and glyphs missing from the font included, and
        // sizes the vertex, UV and index arrays below.
        for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++) {
            numChars += lines[lineIndex].Length;
        }

        //Find the total width
        foreach (string line in lines) {
            float lineWidth = 0;
            for (int i = 0; i < line.Length; i++) {
                FigSpriteFontAssetChar curChar = font.GetChar(line[i]);

                if (curChar == null) {
                    Debug.LogError("Trying to set label with missing character: " + line[i] + ", using line: " + line, gameObject);
                    continue;
                }

                // The last character adds its drawn extent (width plus xOffset) instead of its
                // advance, so trailing advance and tracking don't widen the line. Example: A
                // (xAdvance 10) then B (width 8, xOffset 1) with tracking 2 gives 10 + 2 + 9 = 21
                // before scale.
                if (i == line.Length - 1) {
                    lineWidth += curChar.width + curChar.xOffset;
                }
                else {
                    lineWidth += tracking;
                    lineWidth += curChar.xAdvance;

                    if (usekerning) {
                        FigSpriteFontAssetKerning kerning = null;
                        if (i < line.Length - 1) {
                            kerning = font.GetKerning(line[i], line[i + 1]);
                        }
                        if (kerning != null) {
                            lineWidth += kerning.amount;
                        }
                    }
                }
            }
            if (lineWidth > totalWidth) {
                totalWidth = lineWidth;
            }
        }

        // Height is line count times fontLineHeight, whatever the individual glyph heights.
        float totalHeight = font.fontLineHeight * lines.Length;

        //account for the scale
        totalWidth *= scale.x;
        totalHeight *= scale.y;

        //Calculate the anchor offset
        float basePosX = 0;
        float basePosY = 0;

        // The offset moves the chosen anchor point to the local origin. Lines grow downward from y
        // 0, so bottom anchors lift the block by its full height. Example: CENTERCENTER on a 40 ×
        // 20 block gives (-20, 10).
        switch (anchor) {
            case FigSpriteAnchor.TOPLEFT:
                basePosX = 0;
                basePosY = 0;
                break;

            case FigSpriteAnchor.TOPCENTER:
                basePosX = -totalWidth / 2;
                basePosY = 0;
                break;

            case FigSpriteAnchor.TOPRIGHT:
                basePosX = -totalWidth;
                basePosY = 0;
                break;

            case FigSpriteAnchor.CENTERLEFT:
                basePosX = 0;
                basePosY = totalHeight / 2;
                break;

            case FigSpriteAnchor.CENTERCENTER:
                basePosX = -totalWidth / 2;
                basePosY = totalHeight / 2;
                break;

            case FigSpriteAnchor.CENTERRIGHT:
                basePosX = -totalWidth;
                basePosY = totalHeight / 2;
                break;

            case FigSpriteAnchor.BOTTOMLEFT:
                basePosX = 0;
                basePosY = totalHeight;
                break;

            case FigSpriteAnchor.BOTTOMCENTER:
                basePosX = -totalWidth / 2;
                basePosY = totalHeight;
                break;

            case FigSpriteAnchor.BOTTOMRIGHT:
                basePosX = -totalWidth;
                basePosY = totalHeight;
                break;
        }

        // The collider is cast to BoxCollider and sized to the text block. Its centre works out to
        // (basePosX + totalWidth / 2, basePosY - totalHeight / 2), the middle of the block, with z
        // kept.
        if (useDynamicCollider && collider != null) {
		    BoxCollider bc = (BoxCollider)collider;
		    bc.size = new Vector3(totalWidth, totalHeight, bc.size.z);
		    bc.center = new Vector3(basePosX + totalWidth - bc.size.x/2, basePosY - bc.size.y/2, bc.center.z);
        }

        // Each character gets 4 vertices and 6 indices (two triangles), doubled when a shadow quad
        // precedes the glyph quad.
        meshVertices = new Vector3[((useshadow) ? 8 : 4) * numChars];
        meshUVs = new Vector2[((useshadow) ? 8 : 4) * numChars];
        meshTriangleIndices = new int[((useshadow) ? 12 : 6) * numChars];
        int lineOffset = 0;
        int vertexOffset = 0;
        int triangleOffset = 0;
        foreach (string line in lines) {

            float curPosX = 0;
            // Each line sits one scaled line height below the one before it; the first sits at y
            // 0.
            float curPosY = -lineOffset * font.fontLineHeight * scale.y;

            //alignment

            if (justification_ != FigSpriteLabelJustification.Left) {
                // Remeasures this line by the same rules as the width pass, with scale applied at
                // the end. Example with totalWidth 40 and a line of 30: Center starts it at 5,
                // Right at 10.
                float lineTotalWidth = 0;
                for (int i = 0; i < line.Length; i++) {
                    FigSpriteFontAssetChar curChar = font.GetChar(line[i]);

                    // A missing glyph is left out here too, as in the measurement.
                    if (curChar == null) {
                        continue;
                    }

                    if (i == line.Length - 1) {
                        lineTotalWidth += curChar.width + curChar.xOffset;
                    }
                    else {
                        if (usekerning) {
                            FigSpriteFontAssetKerning kerning = null;
                            if (i < line.Length - 1) {
                                kerning = font.GetKerning(line[i], line[i + 1]);
                            }
                            if (kerning != null) {
                                lineTotalWidth += kerning.amount;
                            }
                        }
                        lineTotalWidth += tracking;
                        lineTotalWidth += curChar.xAdvance;
                    }
                }
                lineTotalWidth *= scale.x;

                if (justification_ == FigSpriteLabelJustification.Center) {
                    curPosX = totalWidth / 2 - lineTotalWidth / 2;
                }
                else if (justification_ == FigSpriteLabelJustification.Right) {
                    curPosX = totalWidth - lineTotalWidth;
                }
            }

            for (int i = 0; i < line.Length; i++) {
                FigSpriteFontAssetChar curChar = font.GetChar(line[i]);

                // A missing glyph is not drawn; its slots stay empty.
                if (curChar == null) {
                    continue;
                }

                float curCharOffsetX = curChar.xOffset * scale.x;
                // With this offset the glyph's top edge sits at -yOffset and its bottom edge at
                // -(yOffset + height), both scaled, below the line's y. Vertices 1 and 3 use it
                // directly; 0 and 2 add the height back.
                float curCharOffsetY = -curChar.height * scale.y - curChar.yOffset * scale.y;

                // With a shadow, the glyph quad goes in the upper half of its 8-vertex block (+4
                // vertices, +6 indices). The offsets are restored right after so the shadow can
                // fill the lower half.
                if (useshadow) {
                    vertexOffset += 4;
                    triangleOffset += 6;
                }
                meshVertices[vertexOffset] = new Vector3(basePosX + curPosX + curCharOffsetX, basePosY + curPosY + curChar.height*scale.y + curCharOffsetY, 0);
                meshVertices[vertexOffset + 1] = new Vector3(basePosX + curPosX + curCharOffsetX, basePosY + curPosY + curCharOffsetY, 0);
                meshVertices[vertexOffset + 2] = new Vector3(basePosX + curChar.width * scale.x + curPosX + curCharOffsetX, basePosY + curPosY + curChar.height * scale.y + curCharOffsetY, 0);
                meshVertices[vertexOffset + 3] = new Vector3(basePosX + curChar.width * scale.x + curPosX + curCharOffsetX, basePosY + curPosY + curCharOffsetY, 0);

                // Top vertices (0, 2) take uvBottomRight.y and bottom vertices (1, 3) take
                // uvTopLeft.y; the x values follow the left and right edges.
                meshUVs[vertexOffset] = new Vector2(curChar.uvTopLeft.x, curChar.uvBottomRight.y);
                meshUVs[vertexOffset + 1] = new Vector2(curChar.uvTopLeft.x, curChar.uvTopLeft.y);
                meshUVs[vertexOffset + 2] = new Vector2(curChar.uvBottomRight.x, curChar.uvBottomRight.y);
                meshUVs[vertexOffset + 3] = new Vector2(curChar.uvBottomRight.x, curChar.uvTopLeft.y);

                // Triangles (0, 2, 3) and (0, 3, 1) together cover the quad.
                meshTriangleIndices[triangleOffset] = vertexOffset;
                meshTriangleIndices[triangleOffset + 1] = vertexOffset + 2;
                meshTriangleIndices[triangleOffset + 2] = vertexOffset + 3;
                meshTriangleIndices[triangleOffset + 3] = vertexOffset;
                meshTriangleIndices[triangleOffset + 4] = vertexOffset + 3;
                meshTriangleIndices[triangleOffset + 5] = vertexOffset + 1;

                if (useshadow) {
                    vertexOffset -= 4;
                    triangleOffset -= 6;
                }
                if (useshadow) {
               

                    // The shadow copies the glyph quad moved by shadowOffset, scaled as the glyphs
                    // are. The skew is added only to the top vertices (0 and 2), which slants it.
                    // z 0.3 places it behind the glyph.
                    meshVertices[vertexOffset] = meshVertices[vertexOffset + 4] + new Vector3(shadowoffset.x*scale.x + shadowSkew_ * scale.x, shadowoffset.y*scale.y, 0.3f);
                    meshVertices[vertexOffset + 1] = meshVertices[vertexOffset + 5] + new Vector3(shadowoffset.x * scale.x, shadowoffset.y * scale.y, 0.3f);
                    meshVertices[vertexOffset + 2] = meshVertices[vertexOffset + 6] + new Vector3(shadowoffset.x * scale.x + shadowSkew_ * scale.x, shadowoffset.y * scale.y, 0.3f);
                    meshVertices[vertexOffset + 3] = meshVertices[vertexOffset + 7] + new Vector3(shadowoffset.x * scale.x, shadowoffset.y * scale.y, 0.3f);

                    meshUVs[vertexOffset] = meshUVs[vertexOffset + 4];
                    meshUVs[vertexOffset + 1] = meshUVs[vertexOffset + 5];
                    meshUVs[vertexOffset + 2] = meshUVs[vertexOffset + 6];
                    meshUVs[vertexOffset + 3] = meshUVs[vertexOffset + 7];

                    meshTriangleIndices[triangleOffset] = vertexOffset;
                    meshTriangleIndices[triangleOffset + 1] = vertexOffset + 2;
                    meshTriangleIndices[triangleOffset + 2] = vertexOffset + 3;
                    meshTriangleIndices[triangleOffset + 3] = vertexOffset;
                    meshTriangleIndices[triangleOffset + 4] = vertexOffset + 3;
                    meshTriangleIndices[triangleOffset + 5] = vertexOffset + 1;
                }


                if (usekerning) {
                    FigSpriteFontAssetKerning kerning = null;
                    if (i < line.Length - 1) {
                        kerning = font.GetKerning(line[i], line[i + 1]);
                    }
                    if (kerning != null) {
                        curPosX += kerning.amount * scale.x;
                    }
                }

                // The pen moves in scaled units here, while the measuring passes scale once at the
                // end; both give the same line width.
                curPosX += tracking * scale.x;
                curPosX += curChar.xAdvance * scale.x;

                // Steps past the whole block, so with a shadow each character spans 8 vertices and
                // 12 indices.
                vertexOffset += (useshadow) ? 8 : 4;
                triangleOffset += (useshadow) ? 12 : 6;
            }
            lineOffset++;
        }

        mesh = meshFilter.sharedMesh;

        if (mesh != null) {
            // Clearing first keeps the old triangle indices from pointing past a shorter vertex
            // array when the new data is assigned.
            mesh.Clear();

            mesh.vertices = meshVertices;
            mesh.triangles = meshTriangleIndices;
            mesh.uv = meshUVs;
            mesh.RecalculateBounds();
        }

        // Colours are rebuilt after every vertex pass, because the colour array must match the
        // vertex count just uploaded.
        UpdateColors();
    }

    /// <summary>
    /// The style's font, or the label's own when there is no style or the style has no font.
    /// </summary>
    FigSpriteFontAsset activeFont {
        // A style without a font falls back to cFont, so only a style that has a font overrides
        // it.
        get { return (cStyle == null || cStyle.cFont == null) ? cFont : cStyle.cFont; }
    }

    /// <summary>
    /// Calls Awake, then stops if no font resolves. Otherwise it rebuilds vertices (which already
    /// recolours), recolours again, sets the renderer's shared material to the font's material, and
    /// records in firstBuild that a build has completed.
    /// </summary>
    public void Build() {
        Awake();
        if (activeFont == null) {
            return;
        }

		meshFilter = GetComponent<MeshFilter>();
        UpdateVertices();
        UpdateColors();

        MeshRenderer mr = GetComponent<MeshRenderer>();
        mr.sharedMaterial = activeFont.material;
        firstBuild = true;
    }
}
