/*
 * Builds a floating score label as a flat mesh of textured glyph quads, then drifts, sways and
 * fades it each frame until it destroys itself. setUp must run once right after spawning: it finds
 * the GameController-tagged object, adds the effect to its scoreEffects list, spawns the trailing
 * particle system, copies the material and builds the mesh. Update then accelerates the label
 * along world +z and lowers alphaStart to drive the alpha of the material and shadow material. It
 * also draws the mesh with Graphics.DrawMesh and moves the particles along with it. OnDestroy
 * frees the per-instance material and mesh.
 */
using UnityEngine;

public class ScoreEffectScript : MonoBehaviour {

	/// <summary>
	/// Pixel x-ranges of each glyph in the number texture, indexed 0 to 9 for digits and 10 for
	/// 'x'.
	/// </summary>
	public float[] numberPositionsStart;
	public float[] numberPositionsEnd;
	
	public float textureOriginalWidth = 2048;
	public float textureOriginalHeight = 256;
	public float letterHeight = 0.5f;

	public float alphaFadeDelta = 1f;
	public float scaleDelta = 1f;

	public string number;

	private Color letterColor;

	private float speed;
	/// <summary>
	/// The alpha shown is min(alphaStart, 1), so the default 2 with alphaFadeDelta 1 stays opaque
	/// for one second and then fades over the next; finesse effects start at 0.75.
	/// </summary>
	public float alphaStart = 2;
	private float acceleration = 2f;

	public Material numberMaterial;
	public Material numberShadowMaterial;

	private Mesh thisMesh;

	private Vector3[] verts;
	private Vector2[] UVs;
	private int[] triangles;

	public GameObject particleSystemPrefab;
	private GameObject particleSystem;
	public Vector3 particleSystemOffset;

	private float rotationDirection = 1f;

	private GameObject gameControl;
	private GameControllerScript gameControlScript;

	private float particleSpawnRate;

	public bool isFinesse = false;
	public bool isMultiplier = false;

	public Material finesseMaterial;    

	void Start () {
	
	}

	public void destroyNow() {
		Destroy(particleSystem);
		Destroy(gameObject);
	}

	/// <summary>
	/// Stops emission and gives existing particles one second before the particle object is
	/// removed.
	/// </summary>
	void OnDestroy() {
		if(particleSystem) {

			particleSystem.GetComponent<ParticleSystem>().Stop();
			Destroy(particleSystem,1f);
		}
		Destroy(numberMaterial);
		Destroy(thisMesh);

	}
	
	public void setUp(Color startColor, string stringValue, float speed, float particleSpawnRate, bool isFinesse){
		this.isFinesse = isFinesse;
		this.particleSpawnRate = particleSpawnRate;
		gameControl = GameObject.FindWithTag("GameController");
		gameControlScript = gameControl.GetComponent<GameControllerScript>();
		particleSystem = Instantiate(particleSystemPrefab, transform.position + particleSystemOffset, Quaternion.identity)as GameObject;
		gameControlScript.scoreEffects.Add(this);
		this.speed = speed;
		
		letterColor = startColor;

		// Converts texture pixels to world units: a glyph 100 px wide becomes 100*0.5/256 ≈ 0.195
		// wide.
		float percent = letterHeight/textureOriginalHeight;

		number = stringValue;

		Vector3 currentPosition = new Vector3();

		int lengthOfNumber;
		if(isFinesse) {
			lengthOfNumber = 1;
			alphaStart = 0.75f;
		}
		else {
			lengthOfNumber = number.Length;
		}
		int vertsLength = lengthOfNumber*4;
		int trianglesLength = lengthOfNumber*6;
		
		verts = new Vector3[vertsLength];
		UVs = new Vector2[vertsLength];
		triangles = new int[trianglesLength];
		
		int nextVert = 0;
		int nextTriangle = 0;
		
		// The copy lets this label change its alpha without touching other instances; OnDestroy
		// frees it.
		numberMaterial = new Material(numberMaterial);

		if(isFinesse) {

			Destroy(numberMaterial);
			numberMaterial = new Material(finesseMaterial);
			float length = 2f;
			float height = 1f;

			// Finesse is one fixed 4 by 2 quad centred on the origin, so currentPosition stays
			// zero and the later x shift is zero.
			verts[nextVert] = currentPosition + new Vector3(-length, 0, height);
			verts[nextVert+1] = currentPosition + new Vector3(length,0,height);
			verts[nextVert+2] = currentPosition + new Vector3(length,0,-height);
			verts[nextVert+3] = currentPosition + new Vector3(-length,0,-height);

			UVs[nextVert] = new Vector2(0,1);
			UVs[nextVert+1] = new Vector2(1,1);
			UVs[nextVert+2] = new Vector2(1,0);
			UVs[nextVert+3] = new Vector2(0,0);
			
			triangles[nextTriangle] = nextVert;
			triangles[nextTriangle+1] = nextVert+1;
			triangles[nextTriangle+2] = nextVert+2;
			triangles[nextTriangle+3] = nextVert;
			triangles[nextTriangle+4] = nextVert+2;
			triangles[nextTriangle+5] = nextVert+3;
		}
		else {
			
			for(int i = 0; i < lengthOfNumber; i++){
				int asciiValue = number[i];

				// if it's the x character
				if(asciiValue == 'x') {
					isMultiplier = true;
					// 'x' maps to slot 10, after the ten digits; any other character is treated as
					// a digit, e.g. '7' maps to 7.
					asciiValue = (asciiValue - 'x') + 10;
				}
				else {
					asciiValue = asciiValue - '0';
				}
				
				NumberPos currentNumber = new NumberPos(numberPositionsStart[asciiValue], numberPositionsEnd[asciiValue]);
				
				float length = currentNumber.xEnd-currentNumber.xStart;
				float xLength = length*percent;
				
				// Each quad lies in the XZ plane with z as height, vertices bottom-left, top-left,
				// top-right, bottom-right; the pen then advances by the glyph width.
				verts[nextVert] = currentPosition;
				verts[nextVert+1] = currentPosition + new Vector3(0,0,letterHeight);
				verts[nextVert+2] = currentPosition + new Vector3(xLength,0,letterHeight);
				verts[nextVert+3] = currentPosition + new Vector3(xLength,0, 0);
				currentPosition += new Vector3(xLength,0,0);
				
				float xStart = currentNumber.xStart/textureOriginalWidth;
				float xEnd = currentNumber.xEnd/textureOriginalWidth;
				
				UVs[nextVert] = new Vector2(xStart,0);
				UVs[nextVert+1] = new Vector2(xStart,1);
				UVs[nextVert+2] = new Vector2(xEnd,1);
				UVs[nextVert+3] = new Vector2(xEnd,0);
				
				triangles[nextTriangle] = nextVert;
				triangles[nextTriangle+1] = nextVert+1;
				triangles[nextTriangle+2] = nextVert+2;
				triangles[nextTriangle+3] = nextVert;
				triangles[nextTriangle+4] = nextVert+2;
				triangles[nextTriangle+5] = nextVert+3;
				
				nextTriangle+=6;
				nextVert+=4;
			}  
		}

		// Centres the text on the object's origin: with a total width of 1.2 every x shifts by
		// 0.6, and every z shifts by half the letter height.
		float halfTotalWidth = currentPosition.x*0.5f;

		for(int i = 0; i <vertsLength;i++){
			verts[i].x -= halfTotalWidth;
			verts[i].z -= letterHeight*0.5f;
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

		// Speed grows by acceleration*deltaTime here and again in the branch below (1.2 times that
		// for finesse), then is capped at 6 for finesse or 4 otherwise.
		speed += acceleration * Time.deltaTime;
		if(isFinesse){
			speed += acceleration*Time.deltaTime*1.2f;
		}
		else {
			speed += acceleration*Time.deltaTime;
		}
		float maxSpeed;
		if(isFinesse){
			maxSpeed = 6;
		}
		else {
			maxSpeed = 4f;
		}

		if(speed >= maxSpeed) {
			speed = maxSpeed;
		}

		Vector3 direction = new Vector3(0,0,1);
		
		transform.position += direction*speed*Time.deltaTime;
		
		alphaStart -= alphaFadeDelta*Time.deltaTime;
		if(alphaStart < 0) {
			Destroy(gameObject);
		}
		
		Color c = letterColor;
		c.a = alphaStart > 1? 1 : alphaStart;
		numberMaterial.color = c;
		c = numberShadowMaterial.color;
		c.a = alphaStart > 1? 1 : alphaStart;
		numberShadowMaterial.color = c;
		
		// No MeshRenderer is used; the mesh is drawn every frame on layer 11 with the object's
		// transform.
		Graphics.DrawMesh(thisMesh,transform.localToWorldMatrix,numberMaterial ,11);
		transform.RotateAround(new Vector3(0,0,1),Time.deltaTime * 4f*rotationDirection);
	
		// Once the z angle passes 90 while turning forward, the direction flips back; once it
		// falls between 180 and 270 while turning back, it flips forward, so the label sways.
		if(transform.eulerAngles.z > 90) {
				if(transform.eulerAngles.z < 180) {
					if(rotationDirection > 0){
						rotationDirection = -1f;
					}
				}
		}

		if(transform.eulerAngles.z < 270) {
			if(transform.eulerAngles.z > 180) {
				if(rotationDirection < 0){
					rotationDirection = 1f;
				}
			}
		}

		particleSystem.transform.position = transform.position + particleSystemOffset;
		
		// Particles take the label colour, so they fade with the text.
		particleSystem.GetComponent<ParticleSystem>().renderer.material.color = numberMaterial.color;
	}
}
