/*
 * Builds a single coloured rectangle mesh sized by scale_ and placed by anchor, with an optional
 * second colour on two opposite corners. Build fetches the MeshFilter, replaces its mesh with a
 * new four-vertex, two-triangle one, then writes per-vertex colours. A gradient toggle always
 * rebuilds; a color2 change only recolours once firstBuild is set.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
public class FigSpriteQuad : FigSpriteBase {
    [SerializeField]
    protected bool useGradient_;
    [SerializeField]
    protected Color color2_ = Color.white;

    public bool showStyles = true;
    public bool showLabelProps = true;

    /// <summary>
    /// Toggling the gradient rebuilds the whole mesh, not just its colours.
    /// </summary>
    public bool useGradient {
        get { return useGradient_; }
        set { if (useGradient_ != value) {
            useGradient_ = value;

            Build();
            }
        }
    }
    
    public Color color2 {
        get { return color2_; }
        set {
            if (color2_ != value) {
                color2_ = value;
                ModifyColors();
            }
        }
    }

    /// <summary>
    /// Before the first Build there is no mesh to colour, so a full build runs instead.
    /// </summary>
    public void ModifyColors() {
        if (!firstBuild) {
            Build();
        }
        else {
            UpdateColors();
        }
    }


    /// <summary>
    /// Uses the same four-vertex cycle as the label: with a gradient, vertices 1 and 3 take color2.
    /// Here those are the top-right and bottom-left corners set in UpdateMesh.
    /// </summary>
    public void UpdateColors() {
        meshColors = new Color[mesh.vertexCount];

        //Get the colors
        bool usegradient = useGradient_;
        Color onecolor = color_;
        Color twocolor = color2_;
        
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
        
        mesh.colors = meshColors;
    }

    public void UpdateMesh() {

        // scale_ is the quad's width and height in local units.
        float spriteWidth = scale_.x;
        float spriteHeight = scale_.y;

        float basePosX = 0;
        float basePosY = 0;

        //Calculate the offset
        switch (anchor) {
            case FigSpriteAnchor.TOPLEFT:
                basePosX = 0;
                basePosY = 0;
                break;

            case FigSpriteAnchor.TOPCENTER:
                basePosX = -spriteWidth / 2;
                basePosY = 0;
                break;

            case FigSpriteAnchor.TOPRIGHT:
                basePosX = -spriteWidth;
                basePosY = 0;
                break;

            case FigSpriteAnchor.CENTERLEFT:
                basePosX = 0;
                basePosY = spriteHeight / 2;
                break;

            case FigSpriteAnchor.CENTERCENTER:
                basePosX = -spriteWidth / 2;
                basePosY = spriteHeight / 2;
                break;

            case FigSpriteAnchor.CENTERRIGHT:
                basePosX = -spriteWidth;
                basePosY = spriteHeight / 2;
                break;

            case FigSpriteAnchor.BOTTOMLEFT:
                basePosX = 0;
                basePosY = spriteHeight;
                break;

            case FigSpriteAnchor.BOTTOMCENTER:
                basePosX = -spriteWidth / 2;
                basePosY = spriteHeight;
                break;

            case FigSpriteAnchor.BOTTOMRIGHT:
                basePosX = -spriteWidth;
                basePosY = spriteHeight;
                break;
        }

        meshVertices = new Vector3[4];
        meshTriangleIndices = new int[6];

        // Corners run clockwise from the top-left: 0 top-left, 1 top-right, 2 bottom-right, 3
        // bottom-left. They are covered by triangles (0, 1, 2) and (0, 2, 3).
        meshVertices[0] = new Vector3(0 + basePosX, 0 + basePosY, 0);
        meshVertices[1] = new Vector3(basePosX + spriteWidth, basePosY, 0);
        meshVertices[2] = new Vector3(basePosX + spriteWidth, basePosY + -spriteHeight, 0);
        meshVertices[3] = new Vector3(basePosX, basePosY + -spriteHeight, 0);

        meshTriangleIndices[0] = 0;
        meshTriangleIndices[1] = 1;
        meshTriangleIndices[2] = 2;
        meshTriangleIndices[3] = 0;
        meshTriangleIndices[4] = 2;
        meshTriangleIndices[5] = 3;

        // A fresh mesh on every build, in place of the last one. meshUVs is assigned as it stands.
        DestroyImmediate(meshFilter.sharedMesh);
        Mesh m = new Mesh();
        meshFilter.mesh = m;

        mesh = meshFilter.sharedMesh;
        
        mesh.vertices = meshVertices;
        mesh.triangles = meshTriangleIndices;
        mesh.uv = meshUVs;
        mesh.RecalculateBounds();
    }

    /// <summary>
    /// The MeshFilter is fetched before UpdateMesh replaces its mesh, and UpdateColors must follow
    /// because it reads that new mesh's vertex count.
    /// </summary>
    public void Build() {

        meshFilter = GetComponent<MeshFilter>();
        UpdateMesh();
        UpdateColors();
        firstBuild = true;
    }
}
