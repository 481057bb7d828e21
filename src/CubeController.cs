/*
 * Spawns, animates and resolves collisions for cubes loaded from the "WigglyCube" resource. Every
 * AddCube overload ends in the three-argument one, which instantiates the cube, applies colour and
 * size, and raises a static count. Only DestroyCube lowers that count. Each frame a live cube
 * spins, flips direction, pauses and jumps on random timers. Collisions with the player shove
 * either side, or smash the cube into smaller ones. Collisions between cubes sometimes merge them
 * by volume. A static flag raised by DestroyAll makes every cube that updates within the next 0.1
 * seconds destroy itself.
 */
using UnityEngine;

public class CubeController : MonoBehaviour {
    /// <summary>
    /// 120 degrees per second around the diagonal axis, with the sign taken from direction.
    /// </summary>
    private float RotationSpeed = 2*60;
    public float size = 1f;
    public Color color = Color.gray;

    public Vector3 defaultSpawnPosition = new Vector3(0,-4,0);
	public float defaultSpawnRange = 0.5f;

    private float SafeTime;
	public float minSpawnSize = 0.5f;
	public float maxSpawnSize = 2.5f;
	private int direction = -1;
    private bool WillBeDestroyed;
    private bool CubeDead;
    private static int cubeCount;
    private float changeDirectionTime;
    private float pauseTime;
    private bool pause;
	public float JumpSpeed = 6f;
	private float jumpTime;
	public float SquishBonusPenalty =30f;
	public float CubeShoveBonus =60f;
	public float PlayerShoveBonus =60f;
	public float playerBounceBonus = 1f;




    // Use this for initialization
    void Start() {
        // Collision effects on players and cubes are ignored for half a second after spawning, but
        // the impact sound still plays.
        SafeTime = Time.time + 0.5f;
    }

    /// <summary>
    /// MoveToSpawn overwrites both the origin and the random jitter, and the random size replaces
    /// size 1.
    /// </summary>
    public static GameObject AddCube() {
        GameObject NewCube = AddCube(Vector3.zero,1,GameController.RandomColor);
        NewCube.gameObject.GetComponent<CubeController>().MoveToSpawn();
		            NewCube.gameObject.GetComponent<CubeController>().RandomSpawnSize();
		return NewCube;
    }

    /// <summary>
    /// Keeps the requested size, unlike the parameterless overload.
    /// </summary>
    public static GameObject AddCube(float size){
		GameObject NewCube = AddCube(Vector3.zero,size,GameController.RandomColor);
		NewCube.gameObject.GetComponent<CubeController>().MoveToSpawn();
		return NewCube;
	}

	public static GameObject AddCube(Color color) {
		GameObject NewCube = AddCube(Vector3.zero,1,color);
		NewCube.gameObject.GetComponent<CubeController>().MoveToSpawn();
		NewCube.gameObject.GetComponent<CubeController>().RandomSpawnSize();
		return NewCube;
		
	}

	
	/// <summary>
	/// Spawns at the given point plus jitter, without moving to the spawn area.
	/// </summary>
	public static GameObject AddCube(Vector3 position) {
		GameObject NewCube = AddCube(position,1,GameController.RandomColor);
		NewCube.gameObject.GetComponent<CubeController>().RandomSpawnSize();
		return NewCube;
	}

	public static GameObject AddCube(Vector3 position, float size){
		return AddCube(position,size,GameController.RandomColor);
	}

	/// <summary>
	/// Child scales are multiplied by this factor. Merges divide sizes by it before combining
	/// volumes.
	/// </summary>
	private static float SizeMultiplier = 1f;

	public static GameObject AddCube(Vector3 position, float size, Color color){
		// Offsets the cube by up to one unit in a random direction and gives it a random rotation.
		position += Random.insideUnitSphere;
		GameObject MyInstantiatedPrefab =Instantiate(Resources.Load("WigglyCube"), position, Random.rotation) as GameObject;
		cubeCount ++;
		MyInstantiatedPrefab.gameObject.GetComponent<CubeController>().SetColor(color);
		MyInstantiatedPrefab.gameObject.GetComponent<CubeController>().SetSize(size);
		return MyInstantiatedPrefab;
	}

	

	public void SetColor(Color _color){
		color = _color;
		renderer.material.color = color;
		renderer.material.SetColor("SpecularColor",Color.white);

	}

	/// <summary>
	/// The size field, not the transform scale, is what merges, splits and the note pitch read.
	/// </summary>
	public void SetSize(float _size){
		size = _size;
		transform.localScale = new Vector3(size, size, size);
	}

    public static void AddCubes(CubeController parent, int howMany, float initialSpeed, Collision collision, float changeMutate=0f) {
       AddCubesBool(parent, howMany, initialSpeed, collision, changeMutate);
    }

	/// <summary>
	/// Splits the parent's volume equally among the children: scale = cube root of (size³ /
	/// howMany). For example, size 2 into 8 gives scale 1, and size 1 into 4 gives about 0.63. The
	/// method returns true only if at least one child was created. With howMany 0 the division is
	/// infinite, so no loop runs and the result is false.
	/// </summary>
	public static bool AddCubesBool(CubeController parent, int howMany, float initialSpeed, Collision collision, float changeMutate =0f){
		//Scale Shrink
            float scale = Mathf.Pow((Mathf.Pow(parent.size,3f)/howMany),1f/3f) ;

		scale *=SizeMultiplier;

		bool cubeAddOK = false;
		// Children at scale 0.2 or below are never made, and the caller then flattens the parent
		// instead.
		if(scale>0.2f){
            for (int i = 0; i < howMany; i++)
            {
			Color NewColor = parent.color;
			// Each child has a changeMutate chance of a random colour. Otherwise it keeps the
			// parent's colour.
			if(Random.Range(0f,1f)<changeMutate){

				NewColor = GameController.RandomColor; 

			}


                GameObject cube = AddCube(parent.gameObject.transform.position,scale,NewColor);
				cubeAddOK=true;
                // The parent-to-collider distance is used as the half-width of the box the child
                // must leave.
                float startDistance = (
                    parent.gameObject.transform.position - collision.gameObject.transform.position).magnitude;
                cube.GetComponent<CubeController>().MoveOffPlayer(collision.gameObject.transform, startDistance);

                Vector3 Direction = parent.gameObject.transform.position - collision.gameObject.transform.position;
                Direction = Vector3.Normalize(Direction);


                // Pushes the child away from the collider, with force growing with the impact
                // speed.
                cube.rigidbody.AddForce(Direction * 3 * initialSpeed);
            }	
		}
		return cubeAddOK;
       
    }

    

    public static void DestroyCube(GameObject cube) {
        // The flag makes any collision handled before the deferred Destroy takes effect ignore
        // this cube.
        cube.GetComponent<CubeController>().WillBeDestroyed = true;
        Object.Destroy(cube);
        cubeCount--;
    }
	
	public static void KillCube(GameObject cube) {
       cube.GetComponent<CubeController>().KillCube();
       
    }

    /// <summary>
    /// Random steps repeat until the cube leaves the box on at least one axis. Height never
    /// decreases, so the cube drifts up or sideways.
    /// </summary>
    public void MoveOffPlayer(Transform playerPosition, float RangeProtectPlayer= 0.6f){
        while (Mathf.Abs(this.gameObject.transform.position.x - playerPosition.position.x) < RangeProtectPlayer &&
               Mathf.Abs(this.gameObject.transform.position.y - playerPosition.position.y) < RangeProtectPlayer &&
               Mathf.Abs(this.gameObject.transform.position.z - playerPosition.position.z) < RangeProtectPlayer) {
            Vector3 newPosition = this.gameObject.transform.position + Random.insideUnitSphere;
            newPosition.y = Mathf.Max(this.gameObject.transform.position.y, newPosition.y);
            this.gameObject.transform.position = newPosition;
        }
    }
    public void MoveToSpawn()
    {
        // Places the cube within defaultSpawnRange of defaultSpawnPosition.
        this.gameObject.transform.position = (Random.insideUnitSphere * defaultSpawnRange) + defaultSpawnPosition;
    }
    public void RandomSpawnSize()
    {
        SetSize(Random.Range(minSpawnSize,maxSpawnSize));
    }

    /// <summary>
    /// Flattens the cube in place: twice as wide and deep, and 0.05 tall. CubeDead stops its motion
    /// and collision handling, but it stays in the scene and in the count.
    /// </summary>
    void KillCube() {
        Vector3 scale = this.gameObject.transform.localScale;
        scale.x *= 2;
        scale.y = 0.05f;
        scale.z *= 2;
        this.gameObject.transform.localScale = scale;
        CubeDead = true;
    }

    public static int CubeCount {
        get { return cubeCount; }
    }

    public static void DestroyAll() {
        // The timer is reset inside Update by whichever cube first sees it expire.
        euthinasia = true;
        euthinasiaTimer = Time.time + 0.1f;
    }

    // Update is called once per frame
    void Update() {
        // The reset runs before the destroy check, so a cube updating after the 0.1-second window
        // survives.
        if (euthinasiaTimer > 0 && euthinasiaTimer < Time.time)
        {
            euthinasiaTimer = 0;
            euthinasia = false;
        }
        if (euthinasia)
        {
            DestroyCube(this.gameObject);

        }
        if (CubeDead == false) {
            if (pause==false) {
                this.gameObject.transform.Rotate(Vector3.one, RotationSpeed*Time.deltaTime*direction);
				// jumpTime starts at 0, so the first unpaused frame jumps. The jump replaces
				// velocity with an upward speed of JumpSpeed × 0.7 to 1.3, which is 4.2 to 7.8
				// with the default 6.
				if(jumpTime < Time.time){
					jumpTime = Time.time + Random.Range(8f,18f);

					this.rigidbody.velocity = (Vector3.up * JumpSpeed * Random.Range(0.7f,1.3f));


				}
            }
            // The direction flips on its own timer even while the cube is paused.
            if (changeDirectionTime < Time.time) {
                changeDirectionTime = Time.time + Random.Range(0.8f, 2.3f);
                direction *= -1;

            }
            // pauseTime starts at 0, so the first Update toggles pause on. A new cube rotates and
            // jumps for one frame, then rests for 4 to 12 seconds.
            if (pauseTime < Time.time) {
                pauseTime = Time.time + Random.Range(4f, 12f);
                pause = !pause;

            }
            
        }
    }

    /// <summary>
    /// These are static, so one DestroyAll call affects every cube.
    /// </summary>
    static bool euthinasia;
    static float euthinasiaTimer;

    void OnCollisionEnter(Collision collision) {
			if (WillBeDestroyed == false && CubeDead == false) {
				
			// Every collision response, not just the sound, requires a relative speed above 2.
			if(collision.relativeVelocity.magnitude>2){
			//Calculate and Play sound
			 audio.volume = Mathf.Clamp(collision.relativeVelocity.magnitude/10f,0f,2f);
			
			
			 // The pitch comes from the note number for the current size. SizeToNote gives larger
			 // cubes a lower note number.
			 audio.pitch = GameController.NoteToPitch( SizeToNote(size));
			audio.Play();
				

			
			
            if (SafeTime < Time.time) {
                if (collision.gameObject.tag == "Player") {
					GameController.Sides CollisionSide = GameController.SideofCollision(collision);
					//HIT The TOP
					if(CollisionSide == GameController.Sides.Bottom){
						// For size 1 at speed 10: 1 × 10 × 0.5 + 1 = 6. Times the default bonus of
						// 60 this is 360, which the clamp below caps at magnitude 350 when the
						// direction has unit length.
						float collisionForce = Mathf.Clamp(size,0f,2f)*Mathf.Clamp(collision.relativeVelocity.magnitude,0f,15f);
						collisionForce *=0.5f;
						collisionForce +=1;
						Vector3 direction = GameController.DirectionOnSide(collision);
						direction.y=0;
						Vector3 playerAccelerationByCube = (direction * collisionForce * PlayerShoveBonus);
						playerAccelerationByCube = Vector3.ClampMagnitude(playerAccelerationByCube, 350);
						collision.gameObject.rigidbody.AddForce(playerAccelerationByCube);
					}
					//HIT THE BOTTOM
					if(CollisionSide==GameController.Sides.Top){
						// Random.Range with integer bounds excludes the top, so 0 or 1 extra cube
						// is added. For example, speed 10 yields 4 or 5 children.
						int HowManyBonusCubes = NumberOfCubes(collision.relativeVelocity.magnitude);
						float CollisionSpeed = collision.relativeVelocity.magnitude;
						//randomise output
						HowManyBonusCubes = HowManyBonusCubes + Random.Range(0,2);
						 // A failed split, where children would be too small, flattens the cube
						 // instead of removing it.
						 if(AddCubesBool(this, HowManyBonusCubes, CollisionSpeed,collision,0.2f)){
							//Check there were no output errors from AddCubesBool (like scale too small)
						DestroyCube(this.gameObject);
						}
						 else{
							this.KillCube();
						 }

						//Add some extra bounce to the player for the smash
						collision.gameObject.rigidbody.AddForce(Vector3.up*Mathf.Clamp(this.gameObject.transform.localScale.y,0f,5f)*playerBounceBonus);
					}
					//SMASH IN THE SIDE
					if(CollisionSide == GameController.Sides.Side){

						//IF PLAYER IS TALLER
						if(this.gameObject.transform.localScale.y < collision.gameObject.transform.localScale.y){

						//handle cube shove force with player size
						Vector3 cubeDirection = this.gameObject.transform.position - collision.gameObject.transform.position;
						cubeDirection = Vector3.Normalize(cubeDirection);
						// Normalising before removing y means a large height offset leaves a
						// horizontal push shorter than one.
						cubeDirection.y=0;
						float collisionForce = collision.gameObject.transform.localScale.y - this.gameObject.transform.localScale.y;
						// The clamp guarantees some shove even for nearly equal heights. A height
						// difference of 0.3 at speed 8 gives 0.5 × 8 × 0.5 + 1 = 3, which times 60
						// is 180.
						collisionForce = Mathf.Clamp(collisionForce,0.5f,1.5f);
						collisionForce *= Mathf.Clamp(collision.relativeVelocity.magnitude ,0f,15f);
						collisionForce *=0.5f;
						collisionForce +=1;
						Vector3 cubeAccelerationByPlayer = (cubeDirection*collisionForce*PlayerShoveBonus);
						cubeAccelerationByPlayer = Vector3.ClampMagnitude(cubeAccelerationByPlayer, 350);
						this.rigidbody.AddForce(cubeAccelerationByPlayer);
						Debug.Log("Player Shove Cube: "+(cubeDirection*collisionForce*PlayerShoveBonus).ToString());
						}
						//IF CUBE IS TALLER
						else{

						//handle cube shove force with player size
						Vector3 playerDirection= collision.gameObject.transform.position - this.gameObject.transform.position;
						playerDirection = Vector3.Normalize(playerDirection);
						playerDirection.y=0;
						float collisionForce = this.gameObject.transform.localScale.y - collision.gameObject.transform.localScale.y;
						collisionForce = Mathf.Clamp(collisionForce,0.5f,1.5f);
						collisionForce *= Mathf.Clamp(collision.relativeVelocity.magnitude ,0f,15f);
						collisionForce *=0.5f;
						// The base term here is 2 rather than 1, so a taller cube pushes the
						// player harder than the player pushes a smaller cube.
						collisionForce +=2;
						Vector3 playerAccelerationByCube = (playerDirection*collisionForce*CubeShoveBonus);
						playerAccelerationByCube = Vector3.ClampMagnitude(playerAccelerationByCube, 350);
						//Cap the player' so that cube does not hit them like UFO

						collision.gameObject.rigidbody.AddForce(playerAccelerationByCube);
						Debug.Log("Cube Shove Player: "+(playerDirection*collisionForce*CubeShoveBonus).ToString());

						
						}
					
				}
                }
                    else if (collision.gameObject.tag == "Cube") {
                    // The integer range 0 to 14 gives a merge chance of 2 in 15 for each
                    // qualifying impact.
                    if (collision.relativeVelocity.magnitude > 1f  && Random.Range(0,15)<2)
                    {
                        float otherSize = collision.gameObject.GetComponent<CubeController>().size;

						otherSize /=SizeMultiplier;
                        
                        // Volumes add. Two cubes of size 1 give a total volume of 2 and a new size
                        // of about 1.26.
                        float otherV = Mathf.Pow(otherSize,3 );

						//Normal Volume is unclamped.
						float myV = Mathf.Pow((size/SizeMultiplier),3);

						myV = myV + otherV;

                        
                        //CalculateScale
                        float AddNewSize = Mathf.Pow(myV, 1f/3f);
						SetSize(AddNewSize);
						//Change the COLOUR AND PITCH according to size.
						
						audio.pitch = GameController.NoteToPitch( SizeToNote(size));
						Color otherColor = collision.gameObject.GetComponent<CubeController>().color;
						// myV is the summed volume here, so the other colour weighs by its share:
						// half for equal cubes.
						SetColor(Color.Lerp(color,otherColor,otherV/myV));
						DestroyCube(collision.gameObject);

                    }


                }
            }
			}

		}
	}

	/// <summary>
	/// Speeds in (1, 8) give 2, speeds in [8, 16) give 4, and anything else gives 8, including
	/// speeds of 1 or less.
	/// </summary>
	public static int NumberOfCubes(float speed){
		if(speed >1f && speed <8f){
			return 2;
		}

		if(speed >=8f && speed < 16f){
			return 4;
		}
		else
		return 8;

	}


	//Each size generates a different note
	public static int SizeToNote(float size){
		// Size is mapped onto 0 to 3, and then 8.7 × (3 − s)² + 10 is truncated. Size 0 gives 88,
		// size 1 gives 54 and size 4 or more gives 10.
		size = Mathf.Clamp(size,0,4);
		size *=0.75f;
		float number = (8.7f*Mathf.Pow(3-size,2))+10;
		return (int)number;

	}

}
