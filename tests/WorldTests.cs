/*
 * Covers the smaller world behaviours, each driven through hand-built objects, Engine.RunFrames,
 * and trigger or collision messages sent by hand. They are burning walls, a wandering butterfly, a
 * spinning flower, headset detection and recentring, trigger sensors, hiding by elevation, a
 * fleeing fish, the escape and menu keys, a flickering light, pipe teleporting, and cloud removal.
 * Input, GUI, Application and headset state are static and set directly, so each test starts with
 * Scene.Begin and puts back the headset count it changed.
 */
using UnityEngine;
using Xunit;

public class WorldTests {
	[Fact]
	public void OnlyThePlayerBurnsTheWalls() {
		Scene.Begin();
		BurnWalls burn = new GameObject("Fire").AddComponent<BurnWalls>();
		burn.object1 = new GameObject("Wall1");
		burn.object2 = new GameObject("Wall2");
		burn.object3 = new GameObject("Wall3");
		// A Cube entering leaves all three walls in place; only a Player destroys them, and
		// destroyed objects test false.
		burn.gameObject.SendMessage("OnTriggerEnter", Scene.Body("Cube", Vector3.zero));
		Engine.RunFrames(1);
		Assert.True(burn.object1 && burn.object2 && burn.object3);
		burn.gameObject.SendMessage("OnTriggerEnter", Scene.Body("Player", Vector3.zero));
		Engine.RunFrames(1);
		Assert.False(burn.object1 || burn.object2 || burn.object3);
	}

	[Fact]
	public void ButterflyFliesToHeadingsAndTurnsOffWhatItHits() {
		Scene.Begin();
		Butterfly butterfly = Scene.Make("Butterfly", new Vector3(50, 10, 50)).AddComponent<Butterfly>();
		Engine.RunFrames(20);
		float flown = Vector3.Distance(new Vector3(50, 10, 50), butterfly.transform.position);
		// After 20 frames, a speed of 1 to 6 per second bounds the distance flown.
		Assert.InRange(flown, 20 * 1 * Time.deltaTime - 1e-3f, 20 * 6 * Time.deltaTime + 1e-3f);

		// A wall on its -x side: it turns off along the normal by the distance it has flown, not
		// toward the world's origin.
		Vector3 bumped = butterfly.transform.position;
		// The wall's normal is +x, so the butterfly moves toward +x while its y and z stay where
		// they were.
		Scene.Hit(butterfly.gameObject, Scene.Make("Wall", bumped - new Vector3(1, 0, 0)), Vector3.zero, new Vector3(1, 0, 0));
		Engine.RunFrames(1);
		Assert.True(butterfly.transform.position.x > bumped.x);
		Scene.Near(new Vector3(0, bumped.y, bumped.z), new Vector3(0, butterfly.transform.position.y, butterfly.transform.position.z));

		// For 1000 frames its height stays within minY and maxY. By the end it has moved more than
		// 1 unit from the bump.
		for(int frame = 0; frame < 1000; frame++) {
			Engine.RunFrames(1);
			Assert.InRange(butterfly.transform.position.y, butterfly.minY, butterfly.maxY);
		}
		Assert.True(Vector3.Distance(bumped, butterfly.transform.position) > 1f);
	}

	[Fact]
	public void FlowerGrowsPetalsAroundItAndSpins() {
		Scene.Begin();
		GameObject petal = new GameObject("Petal");
		petal.AddComponent<Renderer>();
		CubeFlower flower = new GameObject("Flower").AddComponent<CubeFlower>();
		flower.petal = petal;
		GameObject centre = new GameObject("RoundBit");
		centre.AddComponent<Renderer>();
		centre.transform.parent = flower.transform;
		Engine.RunFrames(1);
		// Petals are the flower's children other than the centre piece.
		System.Collections.Generic.List<GameObject> petals = Engine.Objects.FindAll(o => o.transform.parent == flower.transform && o != centre);
		// There are 3 to 14 petals, all the same size between 0.2 and 3, each placed at a distance
		// from the centre equal to that size.
		Assert.InRange(petals.Count, 3, 14);
		float size = petals[0].transform.localScale.x;
		Assert.InRange(size, 0.2f, 3f);
		foreach(GameObject grown in petals) {
			Assert.Equal(size, grown.transform.localScale.x);
			Assert.Equal(size, grown.transform.localPosition.magnitude, 4);
			Color color = grown.GetComponent<Renderer>().material.color;
			Assert.InRange(color.r, 0f, 1f);
		}
		// The centre piece, not the flower, is lowered by the tilt and sized like the petals.
		Assert.Equal(Vector3.one, flower.transform.localScale);
		Assert.Equal(Vector3.zero, flower.transform.position);
		Assert.Equal(size, centre.transform.localScale.x);
		// The centre is lowered by at most tiltCenterScale, never raised.
		Assert.InRange(centre.transform.localPosition.y, -flower.tiltCenterScale, 0f);
		Quaternion before = flower.transform.rotation;
		// The flower turns every frame.
		Engine.RunFrames(1);
		Assert.NotEqual(before, flower.transform.rotation);
	}

	[Fact]
	public void HeadsetSwitchesCamerasAndRecenters() {
		Scene.Begin();
		// One headset is plugged in and the warning is showing, so the first frame switches
		// cameras but does not recentre.
		Ovr.Hmd.connected = 1;
		OVRManager.isHSWDisplayed = true;
		DetectOculus detect = new GameObject("Detect").AddComponent<DetectOculus>();
		detect.oculusCamera = new GameObject("OculusCamera");
		detect.regularCamera = new GameObject("Camera");
		Engine.RunFrames(1);
		Assert.True(DetectOculus.OculusEnabled && detect.oculusCamera.activeSelf);
		Assert.False(detect.regularCamera.activeSelf);

		int recentred = OVRManager.display.recenterCount;
		// Once the warning is dismissed, the next frame recentres once.
		OVRManager.isHSWDisplayed = false;
		Engine.RunFrames(1);
		Assert.Equal(recentred + 1, OVRManager.display.recenterCount);
		// Holding RecenterOculus for one frame recentres once more.
		Input.HoldButton("RecenterOculus", true);
		Engine.RunFrames(1);
		Input.HoldButton("RecenterOculus", false);
		Assert.Equal(recentred + 2, OVRManager.display.recenterCount);

		// Unplugging the headset switches back to the regular camera within a frame, and plugging
		// it in again switches back.
		Ovr.Hmd.connected = 0;
		Engine.RunFrames(1);
		Assert.False(DetectOculus.OculusEnabled || detect.oculusCamera.activeSelf);
		Assert.True(detect.regularCamera.activeSelf);
		Ovr.Hmd.connected = 1;
		Engine.RunFrames(1);
		Assert.True(detect.oculusCamera.activeSelf);

		// After 30 frames, ToggleOculus turns the headset off for a frame; 30 frames later
		// OculusEnabled is on again while a headset is still plugged in.
		Engine.RunFrames(30);
		Input.HoldButton("ToggleOculus", true);
		Engine.RunFrames(1);
		Assert.False(DetectOculus.OculusEnabled || detect.oculusCamera.activeSelf);
		Engine.RunFrames(30);
		Assert.True(DetectOculus.OculusEnabled);
		// The headset count is static, so it is set back to 0 for later tests.
		Ovr.Hmd.connected = 0;
	}

	[Fact]
	public void SensorTracksItsTargetAndBouncesTheBounceTarget() {
		Scene.Begin();
		DetectPlayer sensor = new GameObject("Sensor").AddComponent<DetectPlayer>();
		sensor.SensorTarget = "Player";
		sensor.BounceTarget = "Cube";
		Collider player = Scene.Body("Player", Vector3.zero);
		Collider cube = Scene.Body("Cube", Vector3.zero);
		sensor.gameObject.SendMessage("OnTriggerEnter", cube);
		// Only an object tagged with SensorTarget sets the trigger state.
		Assert.False(sensor.GetTriggerState);
		sensor.gameObject.SendMessage("OnTriggerEnter", player);
		Assert.True(sensor.GetTriggerState);
		sensor.gameObject.SendMessage("OnTriggerStay", cube);
		// Staying with the bounce target adds 100 times deltaTime times fixedDeltaTime to its
		// velocity along z.
		Assert.Equal(100f * Time.deltaTime * Time.fixedDeltaTime, cube.rigidbody.velocity.z, 5);
		sensor.gameObject.SendMessage("OnTriggerExit", player);
		Assert.False(sensor.GetTriggerState);

		// With SensorTarget empty, the cube sets the state, and StayOn keeps it set through the
		// exit.
		sensor.SensorTarget = string.Empty;
		sensor.StayOn = true;
		sensor.gameObject.SendMessage("OnTriggerEnter", cube);
		sensor.gameObject.SendMessage("OnTriggerExit", cube);
		Assert.True(sensor.GetTriggerState);
	}

	[Fact]
	public void TargetIsShownWhileTheElevationConditionHolds() {
		// Run from both above and below zero, so the target's shown state must follow y > 0 each
		// frame in both directions.
		foreach(float startY in new[] { 5f, -5f }) {
			Scene.Begin();
			DisableTargetPerElevation hide = Scene.Make("Sensor", new Vector3(0, startY, 0)).AddComponent<DisableTargetPerElevation>();
			hide.compareType = DisableTargetPerElevation.CompareType.Greater;
			hide.target = new GameObject("Target");
			Engine.RunFrames(1);
			Assert.Equal(startY > 0, hide.target.activeSelf);
			hide.transform.position = new Vector3(0, -startY, 0);
			Engine.RunFrames(1);
			Assert.Equal(startY < 0, hide.target.activeSelf);
			hide.transform.position = new Vector3(0, startY, 0);
			Engine.RunFrames(1);
			Assert.Equal(startY > 0, hide.target.activeSelf);
		}
	}

	[Fact]
	public void FishSwimsAroundWallsAndFleesThePlayer() {
		Scene.Begin();
		GameObject player = Scene.Body("Player", new Vector3(0, 30, 1000)).gameObject;
		// A wall 100 wide centred at x 52 has its near face at x 2, so the fish must never reach x
		// 2.
		Scene.Make("Wall", new Vector3(52, 30, 0)).AddComponent<Collider>().transform.localScale = new Vector3(100, 100, 100);
		FishMovements fish = Scene.Make("Fish", new Vector3(0, 30, 0)).AddComponent<FishMovements>();
		Engine.RunFrames(1);
		Assert.InRange(fish.transform.localScale.x, 0.6f, 1.4f);
		for(int frame = 0; frame < 1000; frame++) {
			Vector3 before = fish.transform.position;
			Engine.RunFrames(1);
			// A calm fish moves at most 3 per second and stays at y 30.
			Assert.True(Vector3.Distance(before, fish.transform.position) <= 3 * Time.deltaTime + 1e-4f);
			Assert.Equal(30f, fish.transform.position.y);
			Assert.True(fish.transform.position.x < 2);
		}

		// Scared: it heads away from the player at 2.5 to 15.
		player.transform.position = fish.transform.position + new Vector3(0, 0, 1);
		// The player is 1 unit along +z, so the fish is expected to flee toward -z.
		Engine.RunFrames(1);
		Vector3 fled = fish.transform.position;
		Engine.RunFrames(10);
		Vector3 away = fish.transform.position - fled;
		// Over 10 frames the fish moves at 2.5 to 15 per second, mostly along -z.
		Assert.InRange(away.magnitude, 10 * 2.5f * Time.deltaTime - 1e-4f, 10 * 15 * Time.deltaTime + 1e-4f);
		Assert.True(Vector3.Normalize(away).z < -0.9f);

		// Calm again 3 to 6 s after the player leaves.
		player.transform.position = new Vector3(0, 30, 1000);
		// 350 frames must pass the 3 to 6 s calm-down, after which the fish is back to at most 3
		// per second.
		Engine.RunFrames(350);
		Vector3 calm = fish.transform.position;
		Engine.RunFrames(1);
		Assert.True(Vector3.Distance(calm, fish.transform.position) <= 3 * Time.deltaTime + 1e-4f);
	}

	[Fact]
	public void EscapeAsksBeforeReturningToTheMenu() {
		Scene.Begin();
		// With the headset on, Escape loads level 0 straight away and shows no box.
		DetectOculus.OculusEnabled = true;
		new GameObject("Menu").AddComponent<ESCReturnMenu>();
		Application.loadedLevel = 3;
		Input.ReleaseKey(KeyCode.Escape);
		Engine.RunFrames(2);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Empty(GUI.Labels);

		DetectOculus.OculusEnabled = false;
		ESCReturnMenu menu = new GameObject("Menu").AddComponent<ESCReturnMenu>();
		Application.loadedLevel = 3;
		Engine.RunFrames(1);
		Assert.Empty(GUI.Labels);
		Input.ReleaseKey(KeyCode.Escape);
		Engine.RunFrames(1);
		// With the headset off, Escape opens a box with three labels and loads nothing.
		Assert.Equal(new[] { "Return to Menu?", "Yes", "No" }, GUI.Labels);
		Assert.Equal(3, Application.loadedLevel);

		// No closes the box; Yes loads the menu, and so does a second Escape.
		GUI.Click(menu.xPos + 30, menu.yPos + 75);
		Engine.RunFrames(2);
		Assert.Empty(GUI.Labels);
		Assert.Equal(3, Application.loadedLevel);
		Input.ReleaseKey(KeyCode.Escape);
		Engine.RunFrames(1);
		GUI.Click(menu.xPos + 30, menu.yPos + 45);
		Engine.RunFrames(1);
		Assert.Equal(0, Application.loadedLevel);
		// A fresh menu: two Escapes with no click load level 0.
		new GameObject("Menu").AddComponent<ESCReturnMenu>();
		Application.loadedLevel = 3;
		Input.ReleaseKey(KeyCode.Escape);
		Engine.RunFrames(1);
		Input.ReleaseKey(KeyCode.Escape);
		Engine.RunFrames(1);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void MenuKeysLoadTheirLevels() {
		foreach(KeyCode key in new[] { KeyCode.Return, KeyCode.Alpha1, KeyCode.Alpha2 }) {
			Scene.Begin();
			new GameObject("Menu").AddComponent<EnterLoadLevel>();
			Application.loadedLevel = 0;
			Input.ReleaseKey(key);
			Engine.RunFrames(1);
			// Return and Alpha1 load level 1, Alpha2 loads level 2, and loading clears every
			// object.
			Assert.Equal(key == KeyCode.Alpha2 ? 2 : 1, Application.loadedLevel);
			Assert.Empty(Engine.Objects);
		}
	}

	[Fact]
	public void EscapeQuits() {
		Scene.Begin();
		new GameObject("Quit").AddComponent<EscQuitGame>();
		Application.quitCalled = false;
		// Without a key press, nothing quits.
		Engine.RunFrames(1);
		Assert.False(Application.quitCalled);
		Input.ReleaseKey(KeyCode.Escape);
		Engine.RunFrames(1);
		Assert.True(Application.quitCalled);
	}

	[Fact]
	public void LightFlickersAboutOneFrameInTen() {
		Scene.Begin();
		Light light = new GameObject("Lamp").AddComponent<Light>();
		light.gameObject.AddComponent<Flicker>();
		int toggles = 0;
		for(int frame = 0; frame < 1000; frame++) {
			bool was = light.enabled;
			Engine.RunFrames(1);
			toggles += was != light.enabled ? 1 : 0;
		}
		// Over 1000 frames, about one toggle in ten; the range of 60 to 140 allows for randomness.
		Assert.InRange(toggles, 60, 140);
	}

	[Fact]
	public void PipeMovesThePlayerAndTheCameraFollows() {
		Scene.Begin();
		GameObject player = Scene.Body("Player", new Vector3(1, 0, 0)).gameObject;
		MouseOrbit orbit = Scene.Make("MainCamera", Vector3.zero).AddComponent<MouseOrbit>();
		HandlePipeTeleport pipe = new GameObject("Pipe").AddComponent<HandlePipeTeleport>();
		pipe.fromObject = Scene.Make("From", Vector3.zero).transform;
		pipe.toObject = Scene.Make("To", new Vector3(10, -2, 5)).transform;
		// One frame places the camera before its offset from the player is measured.
		Engine.RunFrames(1);
		Vector3 offset = orbit.transform.position - player.transform.position;
		pipe.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		// The player moves by the difference between the two ends, (10, -2, 5), taking it from (1,
		// 0, 0) to (11, -2, 5).
		Scene.Near(new Vector3(11, -2, 5), player.transform.position);
		// The camera keeps the same offset from the player.
		Scene.Near(player.transform.position + offset, orbit.transform.position);
		// A Cube entering the pipe moves nothing.
		pipe.gameObject.SendMessage("OnTriggerEnter", Scene.Body("Cube", Vector3.zero));
		Scene.Near(new Vector3(11, -2, 5), player.transform.position);
	}

	[Fact]
	public void CloudsBelowTheirElevationGoOnlyWhileKillingIsOn() {
		Scene.Begin();
		WoodenClouds.killCloudsByElev = false;
		WoodenClouds cloud = Scene.Make("Cloud", new Vector3(0, -30, 0)).AddComponent<WoodenClouds>();
		WoodenClouds high = Scene.Make("Cloud", new Vector3(0, 5, 0)).AddComponent<WoodenClouds>();
		// With killing off, the cloud at -30 survives. Once killing is on it goes within a frame,
		// while the cloud at 5 stays.
		Engine.RunFrames(1);
		Assert.True(cloud);
		WoodenClouds.killCloudsByElev = true;
		Engine.RunFrames(1);
		Assert.False(cloud);
		Assert.True(high);
	}
}
