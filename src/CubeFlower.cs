/*
 * Builds a random flower from copies of the petal prefab at start, then spins it about its
 * vertical axis. Start draws count, size, color, tilt and spin from the inspector ranges, rings
 * the petals around local Y, and adjusts the first child as the center.
 */
using UnityEngine;

public class CubeFlower : MonoBehaviour {
    
    public GameObject petal;
    public float petalSizeMin = 0.2f;
	public float petalSizeMax = 3f;
	public int petalNumMin = 3;
	public int petalNumMax = 15;
	public float colorRMin;
	public float colorGMin;
	public float colorBMin;
	public float colorRMax = 1f;
	public float colorGMax = 1f;
	public float colorBMax = 1f;
	public float minRotate = -5f;
	public float maxRotate = 5f;
	public float minTilt;
	public float maxTilt = 5f;
	public float tiltCenterScale = 0.15f;
	public bool differentColorPetals;
	public bool differentSizePetals;
	public bool differentTiltPetals;
	
	private float RotateSpeed;
	private float floatPetalTilt;
	
	public bool rotate = true;
	
	private Color RandomColor(){
		Color color = new Color(
			Random.Range(colorRMin, colorRMax),
			Random.Range(colorGMin, colorGMax),
			Random.Range(colorBMin, colorBMax)
			);
		return color;
	}
	
	// Use this for initialization
	void Start () {
		// Integer Random.Range excludes its maximum, so the defaults give 3 to 14 petals.
		int numPetals = Random.Range(petalNumMin, petalNumMax);
		float angleDifference = 360f / numPetals;
		float size = Random.Range(petalSizeMin, petalSizeMax);
		Color petalColor = RandomColor();
		floatPetalTilt = Random.Range(minTilt, maxTilt);
		Quaternion petalTilt = Quaternion.AngleAxis(floatPetalTilt, Vector3.left);
		RotateSpeed = Random.Range(minRotate, maxRotate);
		
		for(int petalNumber = 1; petalNumber <= numPetals; petalNumber++){
			
			if(differentSizePetals){
				size = Random.Range(petalSizeMin, petalSizeMax);
			}
			if(differentColorPetals){
				petalColor = RandomColor();
			}
			if(differentTiltPetals){
				petalTilt = Quaternion.AngleAxis(Random.Range(minTilt, maxTilt), Vector3.left);
			}
			
			// Petal n sits at n times the spacing, so with 6 petals the angles are 60, 120, and so
			// on up to 360.
			Quaternion rotation = Quaternion.AngleAxis(angleDifference * petalNumber, Vector3.up);
			Vector3 position = rotation * Vector3.forward;
			position *= size;
			
			GameObject temp = Instantiate(petal) as GameObject;
			temp.transform.parent = transform;
			// Multiplying after the yaw tips the petal about its own rotated left axis.
			rotation *= petalTilt;
			temp.transform.localPosition = position;
			temp.transform.localRotation = rotation;
			
			temp.GetComponent<Renderer>().material.color = petalColor;
			temp.transform.localScale *= size;
			
		}
		transform.GetComponentInChildren<Renderer>().material.color = RandomColor();
		Transform RoundBit = transform.GetChild(0);
		Vector3 OldRoundBit = RoundBit.localPosition;
		// With tilt 2.5, maxTilt 5 and tiltCenterScale 0.15, the center drops by 0.075.
		OldRoundBit.y -= (tiltCenterScale * floatPetalTilt / maxTilt);
		RoundBit.localPosition = OldRoundBit;
		// With differentSizePetals set, this is the final petal's size.
		RoundBit.localScale *= size;
	}
	
	void Update () {
		if(rotate){
			// RotateSpeed is in degrees per frame.
			transform.Rotate(Vector3.up, RotateSpeed);
		}
	}
	
}
