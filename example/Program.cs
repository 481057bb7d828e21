// The engine's part, played by hand: builds a small level, runs frames, sends the messages that
// physics would send, and prints the HUD before and after the player lands on a cube.
using UnityEngine;

static class Program {
	static void Main() {
		GameObject player = new GameObject("Player");
		// MouseOrbit's Start, run on the first frame, finds its target by this tag.
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		player.transform.position = new Vector3(0, 3, 0);

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<MouseOrbit>();

		GameController game = new GameObject("GameController").AddComponent<GameController>();
		game.ElevationText = new GameObject("ElevationText").AddComponent<GUIText>();
		game.SpeedText = new GameObject("SpeedText").AddComponent<GUIText>();
		game.CubeCount = new GameObject("CubeCountText").AddComponent<GUIText>();

		GameObject cube = CubeController.AddCube();
		CubeController.AddCube();
		CubeController.AddCube();

		GameObject water = new GameObject("Water");
		water.transform.position = new Vector3(10, 0, 0);
		GameObject waterVolume = new GameObject("WaterVolume");
		waterVolume.AddComponent<Bouyancy>();
		waterVolume.transform.parent = water.transform;
		GameObject crate = new GameObject("Crate");
		crate.AddComponent<Rigidbody>().velocity = new Vector3(0, -3, 0);
		crate.AddComponent<Floats>();
		crate.transform.position = new Vector3(10, -0.2f, 0);

		// Fifty frames of 0.02 s make one second of game time, with every script's Start called in
		// the first of them.
		Engine.RunFrames(50);
		// Plays the physics trigger messages by hand; the crate's Collider is created only here,
		// after those frames.
		waterVolume.SendMessage("OnTriggerEnter", crate.AddComponent<Collider>());
		waterVolume.SendMessage("OnTriggerStay", crate.GetComponent<Collider>());
		// Set before a frame so that the frame's scripts see the fall before the HUD is read.
		player.rigidbody.velocity = new Vector3(0, -9, 0);
		Engine.RunFrames(1);
		PrintHud(game, "Before the landing");

		// A contact normal points toward the object that gets the message, so down means the
		// player hit the cube's top; relativeVelocity matches the fall speed.
		ContactPoint top = new ContactPoint { normal = Vector3.down };
		cube.SendMessage("OnCollisionEnter", new Collision { gameObject = player, relativeVelocity = new Vector3(0, -9, 0), contacts = new[] { top } });
		// One frame for the scripts to act on the landing.
		Engine.RunFrames(1);
		PrintHud(game, "After the landing");
	}

	static void PrintHud(GameController game, string heading) {
		Debug.Log(heading + ": " + game.ElevationText.text + " | " + game.SpeedText.text + " | cubes: " + game.CubeCount.text);
	}
}
