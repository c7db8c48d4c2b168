/*
 * Each frame this rebuilds one mesh that draws a chain through the balloons in the
 * attemptBalloonBurst component's selectedBalloons, ending at the pointer. Each selected balloon
 * gets a filled circle and a quad joining it to the next balloon. The last quad runs to the
 * pointer, clamped to maximumLength, and ends in a smaller circle. The line colour is the average
 * of lineColors over the non-black balloons, and a lightened copy goes to the particle animator on
 * meshEmitterObject, which is also given the same mesh. With nothing selected, the renderer and
 * emitter are switched off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConnectingLineScript : MonoBehaviour {
	
	public float lineWidth = 1f;
	public float circleDiameter = 1f;
	public int circleSegments = 20;
	public Color[] lineColors;
	public GameObject gameControl;
	attemptBalloonBurst balloonBurstScript;
	List<GameObject> selectedBalloons;
	public float maximumLength = 3f;

	Vector3[] verts1;
	int[] tris;
	Vector2[] UV;
	Mesh thisMesh;
	public Color lineColor;
	public GameObject meshEmitterObject;
	// Use this for initialization
	void Start () {
		transform.position = new Vector3(0, 1.5f, 0);
		balloonBurstScript = gameControl.GetComponent<attemptBalloonBurst>();
	}
	
	void Update () {
		drawConnectingLine();
	}
	
	/// <summary>
	/// Appends a triangle fan in the XZ plane, made of one centre vertex and circleSegments rim
	/// vertices, starting at vertBase/triBase. Both counters are advanced through ref so the
	/// caller's next writes follow on. With 20 segments it uses 21 vertices and 60 indices.
	/// </summary>
	void addCircle (Vector3 start, ref Vector3[] verts1, ref Vector2[] UV, ref int[] tris, ref int triBase, ref int vertBase,
	                int circleSegments, float radius) {
		Vector3 addOn = new Vector3();
		int vCount = vertBase;
		int tCount = triBase;
		
		// Make circle centre
		verts1[vCount] = start;
		UV[vCount++] = new Vector2(0.5f , 0f);
		
		// Make circle verts
		for (int i=0;i<circleSegments;i++) {
			// For example, i = 5 of 20 gives step = 0.5π, so addOn = (-radius, 0, 0).
			float step = (float)i/circleSegments * Mathf.PI * 2;
			addOn.x = -Mathf.Sin (step) * radius;
			addOn.z = Mathf.Cos (step) * radius;
			verts1[vCount] = start + addOn;
			UV[vCount] = new Vector2(1f , 1f);
			vCount ++;
		}
		
		// Make circle triangles
		for (int i=0;i<circleSegments - 1;i++) {
			tris[tCount++] = vertBase;
			tris[tCount++] = vertBase + i + 2;
			tris[tCount++] = vertBase + i + 1;
		}
		// Closing triangle joins the last rim vertex back to the first.
		tris[tCount++] = vertBase;
		tris[tCount++] = vertBase + 1;
		tris[tCount++] = vCount - 1;
		triBase = tCount;
		vertBase = vCount;
	}
	
	void drawConnectingLine () {
		// Set up mesh count
		int vertCount = 0;
		int triCount = 0;
		
		
		selectedBalloons = balloonBurstScript.selectedBalloons;
		int selectedCount = selectedBalloons.Count;
		if (selectedCount == 0) {
			renderer.enabled = false;
			meshEmitterObject.particleEmitter.emit = false;
			return;
		} else {
			meshEmitterObject.particleEmitter.emit = true;
		}
		// Black balloons are skipped. For example, red (1,0,0,1) plus blue (0,0,1,1) sums to
		// (1,0,1,2), which divided by 2 gives (0.5,0,0.5,1). If every balloon is black, the colour
		// stays Color.black.
		lineColor = Color.black;
		int realBalloonCount = 0;
		for (int i=0;i<selectedCount;i++) {
			int thisColor = selectedBalloons[i].GetComponent<balloonScript>().getBalloonColor();
			if (thisColor != (int) BalloonType.BLACK) {
				lineColor += lineColors[thisColor];
				realBalloonCount++;
			}
		}
		if (realBalloonCount > 0) {
			lineColor.r = lineColor.r/realBalloonCount;
			lineColor.g = lineColor.g/realBalloonCount;
			lineColor.b = lineColor.b/realBalloonCount;
			lineColor.a = lineColor.a/realBalloonCount;
		}
		renderer.material.color = lineColor;
		// Every animator colour entry gets the line colour made fully opaque with 0.2 added to
		// each of r, g and b. The array is assigned back afterwards.
		Color[] ca = meshEmitterObject.GetComponent<ParticleAnimator>().colorAnimation;
		for (int i=0;i<ca.Length;i++) {
			Color thisColor = lineColor;
			thisColor.a = 1;
			thisColor.r += 0.2f;
			thisColor.g += 0.2f;
			thisColor.b += 0.2f;
			ca[i] = thisColor;
		}
		meshEmitterObject.GetComponent<ParticleAnimator>().colorAnimation = ca;
		
		// Calculate mesh count
		int metaBalloonCount = selectedCount;
		int circleCount = metaBalloonCount + 1;
		renderer.enabled = true;
		// Sizes assume each circle has circleSegments segments. The smaller end circle fills
		// fewer, so the trailing entries stay zero.
		verts1 = new Vector3[metaBalloonCount * 4 + circleCount * (circleSegments + 1)];
		UV = new Vector2[metaBalloonCount * 4 + circleCount * (circleSegments + 1)];
		tris = new int[metaBalloonCount * 6 + circleCount * circleSegments * 3];
		// A random 0–1 factor scales the quad half-widths each frame. The segment to the pointer
		// uses endSquish 0, so it narrows to a point there.
		float startSquish = Random.value;
		float endSquish = startSquish;
		
		for (int i=0;i < metaBalloonCount; i++) {
			Vector3 startVertex = selectedBalloons[i].transform.position;
			addCircle(startVertex + new Vector3(0, 0.1f, 0), 	ref verts1, ref UV, ref tris, ref triCount, ref vertCount, circleSegments, circleDiameter);
			Vector3 endVertex;
			if (i == metaBalloonCount - 1) {
				// The pointer ray origin is moved to the last balloon's height, which keeps the
				// line flat.
				endVertex = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
				endVertex.y = selectedBalloons[i].transform.position.y;

				// Limit the line length

				float thisLength = Vector3.Distance (endVertex, startVertex);
				if (thisLength > maximumLength) {
					// For example, a start of (0,0,0), a pointer at (6,0,8) (distance 10) and a
					// maximum of 3 give (1.8,0,2.4).
					endVertex = startVertex + (endVertex - startVertex).normalized * maximumLength;
				}
				addCircle(endVertex, ref verts1, ref UV, ref tris, ref triCount, ref vertCount, (int)(circleSegments * 0.1f), lineWidth);
				endSquish = 0;
			} else {
				endVertex = selectedBalloons[i+1].transform.position;
			}
			// Rotates the scaled direction 90° in XZ, so (x,z) becomes (-z,x). For example,
			// (w,0,0) becomes (0,0,w).
			Vector3 perp = (startVertex - endVertex).normalized * lineWidth;
			float switchPerp = perp.z;
			perp.z = perp.x;
			perp.x = -switchPerp;
			verts1[vertCount] = startVertex - perp * startSquish;
			verts1[vertCount+1] = startVertex + perp * startSquish;
			verts1[vertCount+2] = endVertex + perp * endSquish;
			verts1[vertCount+3] = endVertex - perp * endSquish;
			tris[triCount] = vertCount;
			tris[triCount + 1] = vertCount + 2;
			tris[triCount + 2] = vertCount + 1;
			tris[triCount + 3] = vertCount;
			tris[triCount + 4] = vertCount + 3;
			tris[triCount + 5] = vertCount + 2;
			UV[vertCount] = new Vector2(0f, 0f);
			UV[vertCount+1] = new Vector2(1f, 0f);
			UV[vertCount+2] = new Vector2(1f, 1f);
			UV[vertCount+3] = new Vector2(0f, 1f);
			
			vertCount += 4;
			triCount += 6;
		}
		// The previous frame's mesh is destroyed before it is replaced, so one mesh is not left
		// behind each frame.
		Destroy(thisMesh);
		thisMesh = new Mesh();
		thisMesh.vertices = verts1;
		thisMesh.triangles = tris;
		thisMesh.uv = UV;
		thisMesh.RecalculateBounds();
		thisMesh.RecalculateNormals();
		GetComponent<MeshFilter>().mesh = thisMesh;
		
		meshEmitterObject.GetComponent<MeshFilter>().mesh = thisMesh;
	}
}
