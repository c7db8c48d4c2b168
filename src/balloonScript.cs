/*
 * Drives one ball in play from its BalloonType: it picks textures and points, draws a bonus
 * multiplier above the ball, plays hit sounds and shrinks the ball away once destroyed. setType is
 * the main entry point. It reduces cube and triangle types to a colour index, sets pointsValue
 * from the score table and turns jokers into bonus balls through changeToBonus. Each frame, Update
 * draws the number, its shadow and a spinning backing quad while multiplierValue is positive, and
 * runs the shrink after destroyBalloon. On a ball-to-ball hit, both balls get the sound cooldown,
 * so one contact plays one sound.
 */
using UnityEngine;



public class balloonScript : MonoBehaviour {
	
	
	/// <summary>
	/// Holds nine entries to match numberColors. destroyBalloon and doLastBallEffect index it with
	/// the reduced type.
	/// </summary>
	Color[] colors = {Color.red, Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta, Color.black, Color.white,Color.white};
	/// <summary>
	/// getBalloonColor uses this as its modulus, so type 12 gives colour 3.
	/// </summary>
	int numberColors = 9;
	
	public bool isDead = false;
	public AudioClip[] ballHits;
	
	public AudioClip[] sideHits;
	
	
	public float shadowOffset = 0.5f;
	public float shadowYOffset = -0.5f;

	
	
	
	public BalloonType balloonType = BalloonType.RED;
	public BalloonType jokerType;
	
	public GameObject shadow;
	
	public int pointsValue = 0;
	
	public Material jokerMaterial;
	
	/// <summary>
	/// This is a cooldown in seconds. Hit sounds play only once it reaches zero, and Update counts
	/// it down and clamps it at 0.
	/// </summary>
	float soundTimer = 0;
	
	GameObject gameController;
	GameControllerScript gameControllerScript;
	
	/// <summary>
	/// setType indexes this with the unreduced type: three rows of nine values, where each row
	/// doubles the one before it. For example, index 14 gives 20.
	/// </summary>
	int[] balloonScore = {5,5,5,5,5,10,15,0,0,
						 10,10,10,10,10,20,30,0,0,
						 20,20,20,20,20,40,60,0,0 }; 
						 
	
	public GameObject balloonProximityTest;
	public balloonProximityScript proximityScript;
	
	public int multiplierValue;
	public Material multiplierMaterial;
	public Material multiplierShadowMaterial;
	
	
	public GameObject scoreEffectObject;
	ScoreEffectScript scoreEffectScript;
	
	public char typeChar = ' ';
	
	public Texture2D[] ballTexture;
		public Texture2D[] ballNormalMap;
	public Texture2D[] cubeTexture;
		public Texture2D[] cubeNormalMap;
	public Texture2D[] triangleTexture;
		public Texture2D[] triangleNormalMap;
		
		public Mesh jokerMesh;
	
	Mesh multiplierMesh;
	Mesh multiplierBackMesh;
	public Material multiplierBackMaterial;
	
	Vector3 multiplierShadowOffset = new Vector3(0.05f,-0.1f,-0.05f);
	
	float bonusSizeZ = 2.0f;
	float bonusBackRotation;
	Vector3[] backMeshVerts;
	/// <summary>
	/// Each time setType or changeToBonus runs, backMeshScale restarts from this value, and
	/// scaleBackMesh then shrinks it to 1.
	/// </summary>
	public float backMeshScaleStart = 9.0f;
	float backMeshScale;
	Color bonusNumberColour = Color.white;
	
	
	public bool destroyed = false;
	public float destroyScale = 1.0f;
	float destroySpeed = 1.5f;
	Vector3 originalScale;
	
	
	public Material bonusParticleMaterial;
	public Material normalParticleMaterial;
	
	
	/// <summary>
	/// The spin rate is in degrees per second and decays by 100 each second, so from 400 the
	/// backing quad stops after about 4 seconds.
	/// </summary>
	float bonusSpinSpeed = 400;
	
	
	public GameObject penaltyEffect;
	
	bool effectPlayed = false;
	
	public GameObject lastBallEffect;
	
	GameObject particleSpawner;
	/// <summary>
	/// Starting at -1 means the first call with any real quality level rebuilds the material.
	/// </summary>
	int oldQualityLevel = -1;
	public Material ballooonComplexMaterial;
	public Material ballooonSimpleMaterial;
	
	/// Use this for initialization
	void Start () {
		
		gameController = GameObject.FindWithTag("GameController");
		gameControllerScript = gameController.GetComponent<GameControllerScript>();
		proximityScript = balloonProximityTest.GetComponent<balloonProximityScript>();
			
		
		
		
		
		
		backMeshScale = backMeshScaleStart;
		
		
		destroyed = false;
		destroyScale = 1.0f;
		originalScale = transform.localScale;
		
		
	}
	
	
	
	
	/// <summary>
	/// Creates a fresh material from the simple template (quality below 2) or the complex one. It
	/// copies over the current main texture and bump map so the ball keeps its look, and it skips
	/// repeated calls with the same level.
	/// </summary>
	public void setQuality(int quality){
		if(quality == oldQualityLevel)
			return;
		oldQualityLevel = quality;
		Texture mainTexture = renderer.material.mainTexture;
		Texture bumpMap = renderer.material.GetTexture("_BumpMap");
		renderer.material = new Material(quality < 2 ? ballooonSimpleMaterial : ballooonComplexMaterial);
		renderer.material.mainTexture = mainTexture;
		renderer.material.SetTexture("_BumpMap", bumpMap);
	}
	
	
	
	public bool isWhiteBall(){
		if(balloonType == BalloonType.PENALTY || balloonType == BalloonType.CUBE_PENALTY || balloonType == BalloonType.TRIANGLE_PENALTY)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Builds one flat quad, 1.6 units square, at height bonusSizeZ - 0.2 (1.8). backMeshVerts
	/// keeps the unscaled corners that scaleBackMesh multiplies from.
	/// </summary>
	void setUpBonusBackGraphic(){
		float z = bonusSizeZ-0.2f;
		float x1 = 0.8f;
		Vector3[] vertices = new Vector3[] {
			new Vector3(-x1,z,-x1),
			new Vector3(x1,z,-x1),
			new Vector3(x1,z,x1),
			new Vector3(-x1,z,x1)
		};
		
		Vector2[] uv = new Vector2[] {
			new Vector2 (0, 0),
		    new Vector2 (1, 0),
		    new Vector2 (1, 1),
		    new Vector2 (0, 1)
		};
		
		int[] triangles = new int[] {
	        0, 2, 1,
	        0, 3, 2,
		};
		
		
		backMeshVerts = vertices;
		// Frees the previous mesh so repeated bonus changes don't pile up meshes.
		Destroy(multiplierBackMesh);
		multiplierBackMesh = new Mesh();
		multiplierBackMesh.vertices = vertices;
		multiplierBackMesh.triangles = triangles;
		multiplierBackMesh.uv = uv;
		multiplierBackMesh.RecalculateBounds();
		multiplierBackMesh.RecalculateNormals();
	}
	
	/// <summary>
	/// Does nothing while the multiplier is zero or below. Otherwise it lays out the number with
	/// CustomText, using ScoreEffectScript's glyph positions, swaps it in for the old mesh and
	/// rebuilds the backing quad.
	/// </summary>
	void setUpBonusGraphic(){
		if(multiplierValue <= 0)
			return;
		scoreEffectScript = scoreEffectObject.GetComponent<ScoreEffectScript>();
		CustomText bonusText = new CustomText();
		bonusText.bonusSizeZ = bonusSizeZ;
		bonusText.updateGraphic(scoreEffectScript.textureOriginalWidth, scoreEffectScript.numberPositionsStart, scoreEffectScript.numberPositionsEnd,
		                        scoreEffectScript.textureOriginalHeight, multiplierValue, new Rect(transform.position.x, transform.position.z, 0, 0.8f),
		                        multiplierMaterial, transform.position.y);
		Destroy(multiplierMesh);
		multiplierMesh = bonusText.multiplierMesh;
		setUpBonusBackGraphic();
	}
	
	public bool isJoker(){
		if(balloonType == BalloonType.JOKER || balloonType == BalloonType.CUBE_JOKER || balloonType == BalloonType.TRIANGLE_JOKER)
			return true;
		else
			return false;
	}
	
	public int getBalloonColor(){
		int c = (int) balloonType;
		return c%numberColors;
		
	}
	
	/// <summary>
	/// If the sum stays at zero or below, setUpBonusGraphic returns early and the old graphic is
	/// kept.
	/// </summary>
	public void incrementMultiplerValue(int increment){
		multiplierValue += increment;
		setUpBonusGraphic();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(particleSpawner)
			particleSpawner.transform.position = transform.position;
		
		if(isWhiteBall())
			gameObject.layer = 12;
		
		// destroyScale drops by 1.5 per second, so the shrink from 1 takes about 0.67 seconds.
		// Destroy takes effect at the end of the frame, so the emission line after it still runs.
		if(destroyed){
			destroyScale -= Time.deltaTime * destroySpeed;
			
			if(destroyScale < 0){
				
				Destroy(gameObject);
				particleSystem.enableEmission = false;
				
				
			}else{
				transform.localScale = originalScale*destroyScale;
			}
			
		}
		
		
		
		bonusBackRotation -= Time.deltaTime*bonusSpinSpeed;
		
		
		
		///draw bonus balloons
			Quaternion rotationQuaternion;
			// Turning the number about y by the camera's yaw keeps it facing the viewer
			// horizontally.
			Vector3 cameraRotation =  Camera.mainCamera.transform.eulerAngles;
			rotationQuaternion = Quaternion.AngleAxis(cameraRotation.y,Vector3.up);
		
		soundTimer -= Time.deltaTime;
		if(soundTimer < 0){
			soundTimer = 0;
			
		}
		
		// The spin decay and quad shrink happen only while the bonus shows, so they pause once the
		// ball is destroyed.
		if(multiplierValue > 0 && !destroyed){
			
			bonusSpinSpeed -= Time.deltaTime*100;
			if(bonusSpinSpeed <= 0)
				bonusSpinSpeed = 0;
			scaleBackMesh();
			
			//draw shadow mesh
			Graphics.DrawMesh(multiplierMesh,transform.position + multiplierShadowOffset,rotationQuaternion,multiplierShadowMaterial,0);
			//draw number mesh
			Graphics.DrawMesh(multiplierMesh,transform.position,rotationQuaternion,multiplierMaterial,0);
			//draw white paper
			
			rotationQuaternion = Quaternion.AngleAxis(Camera.mainCamera.transform.eulerAngles.y+bonusBackRotation,Vector3.up);
			Graphics.DrawMesh(multiplierBackMesh,transform.position,rotationQuaternion,multiplierBackMaterial,0);
		}
		
		
	}
	
	
	
	/// <summary>
	/// Only sets the flags that Update's shrink reads. The particle colour is applied only when the
	/// type index fits inside colors.
	/// </summary>
	public void destroyBalloon(){
		isDead = true;
		
		
		destroyed = true;
		gameObject.transform.parent = null;
		
		particleSystem.Play();
		if((int)balloonType < colors.Length)
		  particleSystem.startColor = colors[(int)balloonType];
		
	}
	
	/// <summary>
	/// Scales by 0.95 each frame: from 9, it reaches the floor of 1 after about 43 frames. The y
	/// value is put back after scaling, so the quad widens only in x and z. This needs
	/// backMeshVerts from setUpBonusBackGraphic.
	/// </summary>
	void scaleBackMesh(){
		
		backMeshScale *= 0.95f;
		if(backMeshScale < 1){
			backMeshScale = 1.0f;
			
			
			
			
			
			
		}
		float y = backMeshVerts[0].y;
		Vector3[] vertices = new Vector3[backMeshVerts.Length];
		for(int i=0;i<backMeshVerts.Length;i++){
			vertices[i] = backMeshVerts[i]*backMeshScale;
			vertices[i].y = y;
		}
		multiplierBackMesh.vertices = vertices;
		
			
			
		
	}
	
	/// <summary>
	/// typeChar picks the joker of the ball's current shape. Any value other than 'B' or 'C' gives
	/// a triangle joker.
	/// </summary>
	public void changeToBonus(int initialMultiplierValue){
		backMeshScale = backMeshScaleStart;
		
		if(typeChar == 'B')
			balloonType = BalloonType.JOKER;
		else if(typeChar == 'C')
			balloonType = BalloonType.CUBE_JOKER;
		else
			balloonType = BalloonType.TRIANGLE_JOKER;
		
		// The multiplier is set before setType, so setType's joker check sees a non-zero value and
		// does not call back here, unless 0 was passed.
		multiplierValue = initialMultiplierValue;
		
		setType(balloonType);
		setUpBonusGraphic();
		particleSystem.Play();
		particleSystem.GetComponent<ParticleSystemRenderer>().material = bonusParticleMaterial;
	}
	
	/// <summary>
	/// Moves the shadow along the light's horizontal direction. For example, lightDir.x of 1 gives
	/// an x offset of 0.5 and a fixed y offset of -0.5, and only the ball's y rotation is copied.
	/// </summary>
	public void setShadow(Vector3 lightDir){
		shadow.active = true;
		Vector3 shadowOffsetLength = new Vector3();
		shadowOffsetLength.x = lightDir.x*shadowOffset;
		shadowOffsetLength.y = shadowYOffset;
		shadowOffsetLength.z = lightDir.z*shadowOffset;
		shadow.transform.position = transform.position + shadowOffsetLength;
		Vector3 rotation = new Vector3(0,transform.eulerAngles.y,0);
		shadow.transform.eulerAngles = rotation;
	}
	
	public void hideShadow(){
		shadow.active = false;
	}
	
	public void setType(BalloonType newBalloonType){
		
		
		balloonType = newBalloonType;
		
		
		
		// The triangle check must come first, since both comparisons use >= and the cube test
		// would also catch triangle values. Afterwards, balloonType holds the reduced colour
		// index.
		if(balloonType >= BalloonType.TRIANGLE_RED){
			balloonType = (BalloonType)(balloonType-BalloonType.TRIANGLE_RED);
			
			if(renderer.material.HasProperty("_BumpMap")){
				Debug.Log("found bump map in material");
				renderer.material.SetTexture("_BumpMap",triangleNormalMap[(int)balloonType]);
			}
			
			renderer.material.SetTexture("_MainTex",triangleTexture[(int)balloonType]);
			
			typeChar = 'T';
			
		}
		else if(balloonType >= BalloonType.CUBE_RED){
			//determines color
			balloonType = (BalloonType)(balloonType-BalloonType.CUBE_RED);
			
			renderer.material.mainTexture = cubeTexture[(int)balloonType];
			renderer.material.SetTexture("_BumpMap",cubeNormalMap[(int)balloonType]);
			typeChar = 'C';
			if(newBalloonType == BalloonType.CUBE_JOKER){
				GetComponent<MeshFilter>().mesh = jokerMesh;
				
			}
			
			
		}
		else{
			//determines color
			
			
			
			if((int)balloonType >= ballTexture.Length || (int)balloonType <0)
				Debug.Log("error "+ (int)balloonType);
			else{
				renderer.material.mainTexture = ballTexture[(int)balloonType];
				renderer.material.SetTexture("_BumpMap",ballNormalMap[(int)balloonType]);
			}	
			
			typeChar = 'B';
			
		}
		
		
		// The score uses the unreduced type, so a cube or triangle scores from its own row.
		pointsValue = balloonScore[(int)newBalloonType];
		
		//if the ball type is joker, then it cannot start as a joker so 
		//change to original type with a bonus number meshes above its head
		if(balloonType == BalloonType.JOKER){
			pointsValue = 0;
			if(multiplierValue == 0)
				changeToBonus(1);
			
		}
		
		setUpBonusGraphic();
		// Bonus balls emit bonus particles, and all others use the normal material.
		particleSystem.GetComponent<ParticleSystemRenderer>().material = multiplierValue > 0 ? bonusParticleMaterial : normalParticleMaterial;
		
	}
	
	void OnCollisionEnter(Collision collision){
	    // Contacts are ignored once the shrink has started.
	    if(!destroyed){
			
			
	        balloonScript sc = collision.gameObject.GetComponent<balloonScript>();
			
			if(sc){
				
				if(balloonType == BalloonType.PENALTY)
					if(sc){
					if(sc.balloonType == BalloonType.PENALTY){
						
						// The penalty effect spawns at most once per ball, but every
						// penalty-to-penalty contact still sends penaltyBallHit.
						if(!effectPlayed){
							particleSpawner = Instantiate(penaltyEffect, transform.position,Quaternion.identity) as GameObject;
							// The effect is removed after 3 seconds. Until then, Update keeps
							// moving it onto the ball.
							Destroy(particleSpawner,3.0f);
						}
						effectPlayed = true;
						SendMessageUpwards("penaltyBallHit");
					}
					
				}
				
				doBallHitSound(collision.relativeVelocity.magnitude,sc);
			}
			// This runs on every contact. After a ball hit has passed its checks, soundTimer is
			// non-zero, so the side sound is skipped.
			doSideHitSound(collision.relativeVelocity.magnitude);
			
	    }
	}
	
	public void doLastBallEffect(){
		Debug.Log ("dolastballeffect");
		// The effect is parented to the ball so it follows it, and it is removed after 8 seconds.
		particleSpawner = Instantiate(lastBallEffect, transform.position,Quaternion.identity) as GameObject;
		particleSpawner.transform.parent = transform;
		particleSpawner.GetComponent<ParticleSystem>().startColor = colors[(int)balloonType];
		Destroy(particleSpawner,8.0f);
	}
	
	
	
	
	
	/// <summary>
	/// The 0.2 s cooldown goes on both balls, so the partner's own collision callback stays silent.
	/// Volume is speed/10: at speed 5, it vibrates with 5 and plays at Clamp01(0.5 × soundLevel ×
	/// 0.5). At speed 2 or below, nothing plays but the cooldown is still set.
	/// </summary>
	void doBallHitSound(float hitStrength, balloonScript script){
		if(!audio.isPlaying && soundTimer <= 0 && !destroyed){
			soundTimer = 0.2f;
			script.soundTimer = 0.2f;
			
			
			float relativeVolume = hitStrength/(10.0f);
			if(relativeVolume > 0.2f){
				gameControllerScript.ballVibrate((long)(relativeVolume*10));
				relativeVolume = Mathf.Clamp01(relativeVolume*gameControllerScript.persistentData.soundLevel*0.5f);
				
				if(relativeVolume < 0)
					return;
				int r = Random.Range(0, ballHits.Length);
				
				
				
				
				AudioClip hitClip = ballHits[r];
				audio.clip = hitClip;
				audio.volume = relativeVolume;
			    audio.Play();
			}
		}
	}
	
	/// <summary>
	/// Volume is speed/50. Vibration starts above 0.1 (speed over 5) and sound above 0.2 (speed
	/// over 10). For example, speed 20 gives 0.4 and a vibration value of 4.
	/// </summary>
	void doSideHitSound(float hitStrength){
		if(!audio.isPlaying && soundTimer <= 0 && !destroyed){
			soundTimer = 0.3f;
			
			float relativeVolume = hitStrength/(50.0f);
			if(relativeVolume > 0.1f){
				gameControllerScript.ballVibrate((long)(relativeVolume*10));
			}
			if(relativeVolume > 0.2f){
				relativeVolume = Mathf.Clamp01(relativeVolume*gameControllerScript.persistentData.soundLevel*0.5f);
				
				if(relativeVolume < 0)
					return;
				
				
				int r = Random.Range(0, sideHits.Length);
				
				
				
				
				AudioClip hitClip = sideHits[r];
				audio.clip = hitClip;
				audio.volume = relativeVolume;
			    audio.Play();
			}
		
			
			
		}
		
	}
	
	
	
}
