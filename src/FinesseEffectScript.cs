/*
 * setUp builds a centred mesh for a string of digits and 'x', spawns a particle system and
 * registers itself with GameControllerScript.finesseEffects. Each Update then accelerates the
 * object along +Z up to speed 4, fades its alpha, rocks it about Z, draws the mesh on layer 11 and
 * keeps the particles following in the number's colour. Once alpha drops below zero it destroys
 * itself, and OnDestroy stops the particles, destroys them after one second and frees the material
 * copy and mesh. setUp must run before the first Update, which relies on what it creates.
 */
using UnityEngine;

public class FinesseEffectScript : MonoBehaviour {
	
	public float[] numberPositionsStart;
	public float[] numberPositionsEnd;
	public string number;
	Color letterColor;
	float speed;
	public float textureOriginalWidth = 2048;
	public float textureOriginalHeight = 256;
	public Material numberMaterial;
	public Material numberShadowMaterial;
	public float letterHeight = 0.5f;
	Mesh thisMesh;
	Vector3[] verts;
	Vector2[] UVs;
	int[] triangles;

	public float alphaFadeDelta = 1;
	public float scaleDelta = 1;
	public float alphaStart = 2;

	public GameObject particleSystemPrefab;
	GameObject particleSystem;
	public Vector3 particleSystemOffset;

	GameObject gameControl;
	GameControllerScript gameControlScript;
	float acceleration = 2;
	float rotationDirection = 1f;

	float particleSpawnRate;

	void Start () {
	}
	
	/// <summary>
	/// Removes the particles together with the object immediately, rather than through OnDestroy's
	/// one-second delayed destroy.
	/// </summary>
	public void destroyNow () {
		Destroy (particleSystem);
		Destroy (gameObject);
	}

	void OnDestroy() {
		if (particleSystem) {
			particleSystem.GetComponent<ParticleSystem>().Stop();
			Destroy (particleSystem, 1.0f);
		}
		// After setUp, this is the per-instance copy, not the assigned material.
		Destroy (numberMaterial);
		Destroy (thisMesh);
	}

	public void setUp (Color startColor, string stringValue, float speed, float particleSpawnRate) {
		this.particleSpawnRate = particleSpawnRate;
		gameControl = GameObject.FindWithTag("GameController");
		gameControlScript = gameControl.GetComponent<GameControllerScript>();

		particleSystem = Instantiate(particleSystemPrefab, transform.position + particleSystemOffset,
		                             Quaternion.identity) as GameObject;
		
		gameControlScript.finesseEffects.Add (this);
		this.speed = speed;
		letterColor = startColor;
		float ratio = letterHeight / textureOriginalHeight;
		number = stringValue;
		Vector3 offset = new Vector3();
		
		int numberLength = number.Length;
		int vertexLength = numberLength * 4;
		int trianglePointLength = numberLength * 6;
		verts = new Vector3[vertexLength];
		UVs = new Vector2[vertexLength];
		triangles = new int[trianglePointLength];
		int vertBase = 0;
		int triBase = 0;
		// Per-instance copy, so the colour changes made in Update do not affect other users of the
		// material.
		numberMaterial = new Material (numberMaterial);
		for (int i=0;i<numberLength;i++) {
			// 'x' maps to index 10 and digits map to 0–9, so the span arrays need at least 11
			// entries.
			int digit = number[i];
			if (digit == 'x') {
				digit = digit - 'x' + 10;
			} else {
				digit -= '0';
			}
			
			NumberPos thisNumberPos = new NumberPos(numberPositionsStart[digit], numberPositionsEnd[digit]);
			float letterWidth = thisNumberPos.xEnd - thisNumberPos.xStart;
			
			float scaleWidth = letterWidth * ratio;
			
			verts[vertBase] = offset;
			verts[vertBase+1] = offset + new Vector3(0, 0, letterHeight);
			verts[vertBase+2] = offset + new Vector3(scaleWidth, 0, letterHeight);
			verts[vertBase+3] = offset + new Vector3(scaleWidth, 0, 0);
			offset += new Vector3(scaleWidth, 0, 0);
			
			float texStartWidth = thisNumberPos.xStart / textureOriginalWidth;
			float texEndWidth = thisNumberPos.xEnd / textureOriginalWidth;
			UVs[vertBase] = new Vector2(texStartWidth, 0);
			UVs[vertBase+1] = new Vector2(texStartWidth, 1);
			UVs[vertBase+2] = new Vector2(texEndWidth, 1);
			UVs[vertBase+3] = new Vector2(texEndWidth, 0);
			
			triangles[triBase] = vertBase;
			triangles[triBase + 1] = vertBase + 1;
			triangles[triBase + 2] = vertBase + 2;
			triangles[triBase + 3] = vertBase;
			triangles[triBase + 4] = vertBase + 2;
			triangles[triBase + 5] = vertBase + 3;
			triBase += 6;
			vertBase += 4;
		}
		
		// Centres the text horizontally and vertically on the object's origin.
		float offsetWidth = offset.x * 0.5f;
		
		for (int i=0;i<vertexLength;i++) {
			verts[i].x -= offsetWidth;
			verts[i].z -= letterHeight * 0.5f;
		}
		thisMesh = new Mesh();
		thisMesh.vertices = verts;
		thisMesh.triangles = triangles;
		thisMesh.uv = UVs;
		thisMesh.RecalculateBounds();
		thisMesh.RecalculateNormals();

		particleSystem.GetComponent<ParticleSystem>().emissionRate = particleSpawnRate;
		particleSystem.GetComponent<ParticleSystem>().startColor = startColor;
	}
	
	void Update () {
		// Speed grows by 2 per second and is capped at 4. For example, starting at 1, it reaches
		// the cap after 1.5 seconds.
		speed += acceleration * Time.deltaTime;
		if (speed >= 4f) {
			speed = 4f;
		}
		Vector3 direction = new Vector3(0, 0, 1);
		transform.position += (direction) * speed * Time.deltaTime;
		// With alphaStart 2 and a fade of 1 per second, the text stays opaque for the first second
		// because alpha is clamped to 1. It then fades over the next second and is destroyed after
		// about two seconds.
		alphaStart -= alphaFadeDelta * Time.deltaTime;
		if (alphaStart < 0) {
			Destroy (gameObject);
		}
		Color thisColor = letterColor;
		thisColor.a = (alphaStart > 1) ? 1 : alphaStart;
		numberMaterial.color = thisColor;
		// numberShadowMaterial is not copied, so this alpha is written to the assigned material
		// itself.
		thisColor = numberShadowMaterial.color;
		thisColor.a = (alphaStart > 1) ? 1 : alphaStart;
		numberShadowMaterial.color = thisColor;
		// Must run every frame, since DrawMesh draws for only one frame.
		Graphics.DrawMesh(thisMesh, transform.localToWorldMatrix, numberMaterial, 11);

		transform.RotateAround (new Vector3(0, 0, 1), Time.deltaTime * 4 * rotationDirection);
		
		Vector3 eulerAngles = transform.eulerAngles;
		// Euler z is reported in the range 0–360. The spin reverses between 90 and 180 degrees and
		// turns forward again between 180 and 270, which makes the text rock.
		if (eulerAngles.z > 90) {
			if (transform.eulerAngles.z < 180) {
				if (rotationDirection > 0) {
					rotationDirection = -1;
				}
			}
		}
		
		if (transform.eulerAngles.z < 270) {
			if (transform.eulerAngles.z > 180) {
				if (rotationDirection < 0) {
					rotationDirection = 1;
				}
			}
		}

		// Keeps the particles at the fixed offset and matches their colour to the fading text.
		particleSystem.transform.position = transform.position + particleSystemOffset;

		particleSystem.GetComponent<ParticleSystem>().renderer.material.color = numberMaterial.color;
	}
}
