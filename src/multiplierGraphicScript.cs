/*
 * Renders a multiplier number as a flat textured mesh that is rebuilt only when the value changes.
 * Update first checks the value and regenerates the mesh if needed, then draws it at this
 * transform each frame. Digit glyph positions and texture size come from the ScoreEffectScript on
 * scoreEffectObject, so that object must be assigned before the first Update. Other code sets the
 * value through setNewValue; the new mesh appears on the next frame.
 */
using UnityEngine;

public class multiplierGraphicScript : MonoBehaviour
{
    public GameObject scoreEffectObject;
    private ScoreEffectScript scoreEffectScript;
    public int multiplierValue;
    public Mesh multiplierMesh;
    public float letterHeight = 1f;
    public float bonusSizeZ;
    public Material multiplierMaterial;

    /// <summary>
    /// Starts at -1 so the first Update builds the mesh for any multiplier except -1.
    /// </summary>
    private int oldMultiplierValue = -1;
    
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // This must run before DrawMesh so the mesh drawn this frame matches the current value.
        setUpBonusGraphic();

        // The mesh is drawn on layer 0 with no GameObject of its own, so it has no renderer or
        // collider.
        Graphics.DrawMesh(multiplierMesh, transform.position, transform.rotation, multiplierMaterial, 0);
	}

    public void setNewValue(int multiplier)
    {
        multiplierValue = multiplier;
    }

    private void setUpBonusGraphic()
    {
        if (oldMultiplierValue != multiplierValue)
        {
            oldMultiplierValue = multiplierValue;
            scoreEffectScript = scoreEffectObject.GetComponent<ScoreEffectScript>();

            float letterHeight = 0.8f;
            // Each character is turned into a texture index by subtracting '0', so the value must
            // be non-negative; a minus sign would give a negative index.
            string renderString = ""+multiplierValue;
            // Converts texture pixels to mesh units; for example, with a 64 px tall texture, ratio
            // is 0.8 / 64 = 0.0125, so a 40 px wide glyph becomes 0.5 units wide.
            float ratio = letterHeight / scoreEffectScript.textureOriginalHeight;
            // Quads lie in the XZ plane, lifted on Y by bonusSizeZ, and advance along +X one glyph
            // at a time.
            Vector3 currentPos = new Vector3(0f, bonusSizeZ, 0f);
            int numberOfCharacters = renderString.Length + 1;

            int numberOfVerts = numberOfCharacters * 4;
            int numberOfTris = (numberOfCharacters) * 6;

            Vector3[] verts = new Vector3[numberOfVerts];
            Vector2[] uvCoords = new Vector2[numberOfVerts];
            int[] tris = new int[numberOfTris];
            int v = 0;
            int t = 0;
            for (int i = 0; i < numberOfCharacters - 1; i++)
            {
                int number = renderString[i] - '0';
                NumberPos numberPos = new NumberPos(scoreEffectScript.numberPositionsStart[number], scoreEffectScript.numberPositionsEnd[number]);
                float currentLetterWidth = (numberPos.xEnd - numberPos.xStart);
                float scaledLetterWidth = currentLetterWidth * ratio;

                // Corners run bottom-left, top-left, top-right, bottom-right, which gives the
                // winding used by the triangle indices below.
                verts[v] = currentPos + new Vector3(0f, 0f, 0f);
                verts[v + 1] = currentPos + new Vector3(0f, 0f, letterHeight);
                verts[v + 2] = verts[v + 1] + new Vector3(scaledLetterWidth, 0f, 0f);
                verts[v + 3] = verts[v] + new Vector3(scaledLetterWidth, 0f, 0f);

                currentPos += new Vector3(scaledLetterWidth, 0f, 0f);

                float startU = numberPos.xStart / scoreEffectScript.textureOriginalWidth;
                float endU = numberPos.xEnd / scoreEffectScript.textureOriginalWidth;
                // U spans the glyph's pixel columns across the full texture width, and V covers
                // the full height, so the glyph strip runs horizontally along the texture.
                uvCoords[v] = new Vector2(startU, 0f);
                uvCoords[v + 1] = new Vector2(startU, 1f);
                uvCoords[v + 2] = new Vector2(endU, 1f);
                uvCoords[v + 3] = new Vector2(endU, 0f);


                tris[t] = v;
                tris[t + 1] = v + 1;
                tris[t + 2] = v + 2;
                tris[t + 3] = v;
                tris[t + 4] = v + 2;
                tris[t + 5] = v + 3;
                t = t + 6;
                v = v + 4;
            }

            // currentPos.x now holds the total string width; for "12" with glyphs 0.5 and 0.4
            // wide, halfWidth is 0.45, so X runs from -0.45 to 0.45, and Z is shifted by -0.4 so
            // the text is centred on the transform.
            float halfWidth = currentPos.x * 0.5f;
            for (int i = 0; i < numberOfVerts; i++)
            {
                verts[i].x -= halfWidth;
                verts[i].z = verts[i].z - letterHeight * 0.5f;
            }

            // Releases the previously generated mesh before a new one replaces it, so rebuilt
            // meshes do not pile up.
            Destroy(multiplierMesh);
            multiplierMesh = new Mesh();
            multiplierMesh.vertices = verts;
            multiplierMesh.triangles = tris;        //NOTE - CLOCKWISE TRIS + cull back or anticlockwise + cull off
            multiplierMesh.uv = uvCoords;
            multiplierMesh.RecalculateBounds();
            multiplierMesh.RecalculateNormals();
        }
    }
}
