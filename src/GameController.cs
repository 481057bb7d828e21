/*
 * Updates on-screen text with the player's height, speed and their recent peaks, plus a cube
 * count. Also provides static helpers for pitch, colors and collision sides.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	private GameObject player;
	public GUIText SpeedText;
	public GUIText ElevationText;
	public GUIText CubeCount;

	public static Color[] ColorList = { Color.black, Color.blue, Color.green, Color.red, Color.yellow, Color.cyan, Color.magenta, Color.grey, Color.white};

	private float MaxSpeed;
	private float MaxElev;
	private float ClearSpeed;
	private float ClearElev;
	
	private void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		if(player == null){
			Debug.Log("GameController could not find Player");
		}
	}
	
	// Update is called once per frame
	private void Update () {
		
		
		// A peak is held until 0.8 seconds pass without a new one. It then resets to 0 and is
		// refilled from the current value in the same frame.
		if(ClearSpeed > 0 && ClearSpeed < Time.time){
			ClearSpeed = 0;
			MaxSpeed = 0;
		}
		
		if(ClearElev > 0 && ClearElev < Time.time){
			ClearElev = 0;
			MaxElev = 0;
		}
		
		if(ElevationText){
			if(MaxElev < player.transform.position.y) {
				MaxElev = player.transform.position.y;
				ClearElev = Time.time + 0.8f;
			}

			ElevationText.text = "Elevation: " + player.transform.position.y.ToString("N") + " (" + MaxElev.ToString("N") + ")";
		}
		
		if(SpeedText){	
			if(MaxSpeed < player.gameObject.rigidbody.velocity.magnitude) {
				MaxSpeed = player.gameObject.rigidbody.velocity.magnitude;
				ClearSpeed = Time.time + 0.8f;
			}
			
			SpeedText.text = "Speed: " + player.gameObject.rigidbody.velocity.magnitude.ToString("N") + " (" + MaxSpeed.ToString("N") + ")";
		}
		
		if(CubeCount){			
			CubeCount.text = CubeController.CubeCount.ToString();
		}
	}
	
	public static float NoteToPitch( int Note = 44 ){
		// This is the ratio between adjacent semitones, so each note step scales pitch by it: note
		// 44 gives 1 and note 56 gives about 2.
		float pitchConst = 1.0594631f;
		
		float freq = Mathf.Pow(pitchConst, (Note - 44) );
		
		return freq;
	}
	
	public static Color RandomColor { 
		// Integer Random.Range excludes its maximum, so any of the nine colors can be chosen.
		get { return ColorList[Random.Range(0, ColorList.Length)]; } 
	}
	
	public enum Sides{Top, Bottom, Side};
	
    public static Sides SideofCollision(Collision collision) {
    	Sides result = Sides.Side;
    	foreach (ContactPoint contacts in collision.contacts){
    		// Only contacts whose normal is mostly vertical count, and a downward normal means
    		// Top. The last such contact wins, and with none the result is Side.
    		if(Mathf.Abs(contacts.normal.y) > Mathf.Abs(contacts.normal.x)){
    			if(Mathf.Abs(contacts.normal.y) > Mathf.Abs(contacts.normal.z)){
    				if(contacts.normal.y < 0){
    					result = Sides.Top;
    				} else {
    					result = Sides.Bottom;
    				}
    			    	
    			}
    		}       	
   		}
   		return result;
    }

    public static Vector3 DirectionOnSide(Collision collision) {
    	foreach (ContactPoint contacts in collision.contacts){
    		// Returns the first contact's normal, or zero when there are no contacts.
    		return contacts.normal;
		}
		return Vector3.zero;
    }    
}
