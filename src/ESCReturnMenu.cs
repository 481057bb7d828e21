using UnityEngine;

public class ESCReturnMenu : MonoBehaviour {
	
	private bool GuiOn;
	private int GuiFrame;
	
	public int xPos = 575;
	public int yPos = 300;
	// Update is called once per frame
	void Update () {
		// With the headset on, the menu box can't be seen, so Escape goes straight to the menu
		// scene.
		if(Input.GetKeyUp(KeyCode.Escape)){ // ESC
			if(DetectOculus.OculusEnabled){
				Application.LoadLevel(0);
			} else if(!GuiOn){
				GuiOn = true;
				GuiFrame = Time.frameCount;
			}
		}
		
	}
	
	
	private void OnGUI() {
		if(GuiOn){
			// A second Escape, in a later frame than the one that opened the box, confirms the
			// return.
			if(Input.GetKeyUp(KeyCode.Escape) && Time.frameCount > GuiFrame){ // ESC
				Application.LoadLevel(0);
			}
			GUI.Box(new Rect(xPos,yPos + 10,120,90),"Return to Menu?");
			if(GUI.Button(new Rect(xPos + 20,yPos + 40,80,20),"Yes")){
				Application.LoadLevel(0);
			}
			if(GUI.Button(new Rect(xPos + 20,yPos + 70,80,20),"No")){
				GuiOn = false;
			}
		}
	}
	
}
