/*
 * Draws an integer as a row of quads, one per digit, cut from a strip texture using the per-digit
 * pixel spans in numberPositionsStart/End. The mesh is rebuilt only when the value changes and is
 * reused otherwise. It is drawn at letterRect's x/y on the XZ plane at height zValue, and since
 * Graphics.DrawMesh lasts one frame, it must be called every frame the text should show.
 */
using UnityEngine;

public class CustomText {
	public Mesh multiplierMesh;
	/// <summary>
	/// Unlikely start value, so the first call builds a mesh.
	/// </summary>
	int oldValue = -1000000;
	public float bonusSizeZ;
	public void updateGraphic(float textureOriginalWidth, float [] numberPositionsStart, float [] numberPositionsEnd, float textureOriginalHeight,
	                          int newValue, Rect letterRect, Material multiplierMaterial, float zValue) {
		Vector3 position = new Vector3(letterRect.x, zValue, letterRect.y);
		float letterHeight = letterRect.height;
		if (oldValue != newValue) {
			oldValue = newValue;
			string number = oldValue.ToString();
			
			Vector3 offset;
			
			// Converts texture pixels to world units. For example, letterHeight 0.5 with a texture
			// height of 256 makes a 128-pixel digit 0.25 wide.
			float ratio = letterHeight / textureOriginalHeight;

			// Set up mesh points
			offset = new Vector3(0, bonusSizeZ, 0);


			
			int numberLength = number.Length;
			int vertexLength = numberLength * 4;
			int trianglePointLength = numberLength * 6;
			Vector3[] verts1 = new Vector3[vertexLength];
			Vector2[] UV = new Vector2[vertexLength];
			int[] tris = new int[trianglePointLength];
			int vertBase = 0;
			int triBase = 0;
			
			for (int i=0;i<numberLength;i++) {
				// The character code minus '0' indexes the span arrays.
				int digit = number[i] - '0';
				
				NumberPos thisNumberPos = new NumberPos(numberPositionsStart[digit], numberPositionsEnd[digit]);
				float letterWidth = thisNumberPos.xEnd - thisNumberPos.xStart;
				
				float scaleWidth = letterWidth * ratio;
				
				verts1[vertBase] = offset;
				verts1[vertBase+1] = offset + new Vector3(0, 0, letterHeight);
				verts1[vertBase+2] = offset + new Vector3(scaleWidth, 0, letterHeight);
				verts1[vertBase+3] = offset + new Vector3(scaleWidth, 0, 0);
				offset += new Vector3(scaleWidth, 0, 0);
				
				float texStartWidth = thisNumberPos.xStart / textureOriginalWidth;
				float texEndWidth = thisNumberPos.xEnd / textureOriginalWidth;
				UV[vertBase] = new Vector2(texStartWidth, 0);
				UV[vertBase+1] = new Vector2(texStartWidth, 1);
				UV[vertBase+2] = new Vector2(texEndWidth, 1);
				UV[vertBase+3] = new Vector2(texEndWidth, 0);
				
				tris[triBase] = vertBase;
				tris[triBase + 1] = vertBase + 1;
				tris[triBase + 2] = vertBase + 2;
				tris[triBase + 3] = vertBase;
				tris[triBase + 4] = vertBase + 2;
				tris[triBase + 5] = vertBase + 3;
				triBase += 6;
				vertBase += 4;
			}
			
			// Centres the row on the origin. A total width of 1.5 shifts every vertex by -0.75 in
			// x, and the height is centred in z.
			float offsetWidth = offset.x * 0.5f;
			for (int i=0;i<vertexLength;i++) {
				verts1[i].x -= offsetWidth;
				verts1[i].z -= letterHeight * 0.5f;
			}
			// Frees the old mesh before replacing it.
			Object.Destroy(multiplierMesh);
			multiplierMesh = new Mesh();
			multiplierMesh.vertices = verts1;
			multiplierMesh.triangles = tris;
			multiplierMesh.uv = UV;
			multiplierMesh.RecalculateBounds();
			multiplierMesh.RecalculateNormals();
		}	
		Graphics.DrawMesh(multiplierMesh, position, Quaternion.identity, multiplierMaterial, 0);
	} 
}
