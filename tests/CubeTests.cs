/*
 * Covers the cube toy. Cubes are spawned through AddCube and counted in the static CubeCount. The
 * tests check the spin, pause and hop cycle, splitting when the player lands on a cube, flattening
 * cubes too small to split, shoves between player and cube, merging cubes that bump, and the HUD
 * text. They also check the pure helpers in GameController and CubeController. Collisions are sent
 * by hand through Scene.Hit, which packs a relative velocity and contact normals into an
 * OnCollisionEnter message. CubeCount is always compared against a value read at the start of the
 * test, never against a fixed number.
 */
using UnityEngine;
using Xunit;

public class CubeTests {
	[Fact]
	public void AddCubeSpawnsSizedColouredCubesAndCountsThem() {
		Scene.Begin();
		int before = CubeController.CubeCount;
		// AddCube with no arguments picks its own place, size and colour from the rules checked
		// below.
		GameObject spawned = CubeController.AddCube();
		CubeController cube = spawned.GetComponent<CubeController>();
		Assert.Equal("Cube", spawned.tag);
		// The default spawn lands within 0.5 of (0, -4, 0).
		Assert.True(Vector3.Distance(new Vector3(0, -4, 0), spawned.transform.position) <= 0.5f);
		// Size lies between 0.5 and 2.5, and the y scale equals it exactly.
		Assert.InRange(cube.size, 0.5f, 2.5f);
		Assert.Equal(cube.size, spawned.transform.localScale.y);
		Assert.Contains(spawned.GetComponent<Renderer>().material.color, GameController.ColorList);

		// A placed spawn may land up to 1 unit from the given point, but it keeps the given size
		// and colour.
		GameObject placed = CubeController.AddCube(new Vector3(10, 5, 0), 1.5f, Color.red);
		Assert.True(Vector3.Distance(new Vector3(10, 5, 0), placed.transform.position) <= 1f);
		Assert.Equal(1.5f, placed.GetComponent<CubeController>().size);
		Assert.Equal(Color.red, placed.GetComponent<Renderer>().material.color);
		// Both spawns raise the count, one each.
		Assert.Equal(before + 2, CubeController.CubeCount);
	}

	[Fact]
	public void CubeSpinsAboutItsDiagonalPausesAndHopsStraightUp() {
		Scene.Begin();
		GameObject cube = CubeController.AddCube(Vector3.zero, 1f);
		Quaternion start = cube.transform.rotation;
		// The first frame both spins the cube and starts a hop.
		Engine.RunFrames(1);
		Vector3 hop = cube.rigidbody.velocity;
		// The hop is straight up: x and z are exactly zero, and y is between 4.2 and 7.8.
		Assert.Equal(0f, hop.x);
		Assert.Equal(0f, hop.z);
		Assert.InRange(hop.y, 4.2f, 7.8f);
		Quaternion spun = cube.transform.rotation;
		Assert.NotEqual(start, spun);
		// A turn about the diagonal leaves the (1, 1, 1) axis where it was, which is how the spin
		// axis is checked.
		Scene.Near(start * Vector3.one, spun * Vector3.one);

		// Paused from the first frame for 4 to 12 s: no spin and no hop until it resumes.
		cube.rigidbody.velocity = Vector3.zero;
		// Velocity was zeroed just before, so the next hop shows up as a nonzero y.
		float pausedAt = Time.time;
		// Waits for the rotation to change. The 13 s cap makes a cube that never resumes fail the
		// range check instead of looping forever.
		while(cube.transform.rotation.Equals(spun) && Time.time - pausedAt < 13f) {
			Engine.RunFrames(1);
		}
		Assert.InRange(Time.time - pausedAt, 4f, 12.1f);
		Scene.Near(start * Vector3.one, cube.transform.rotation * Vector3.one);
		// The next hop must come at least 8 s after the pause began. The 40 s cap bounds the loop.
		while(cube.rigidbody.velocity.y == 0 && Time.time - pausedAt < 40f) {
			Engine.RunFrames(1);
		}
		Assert.True(Time.time - pausedAt >= 8f);
		Assert.InRange(cube.rigidbody.velocity.y, 4.2f, 7.8f);
	}

	[Fact]
	public void LandingOnACubeSplitsItIntoPiecesOfTheSameVolume() {
		Scene.Begin();
		GameObject player = Scene.Body("Player", new Vector3(0, 3, 0)).gameObject;
		// Size 2 gives a volume of 2 cubed, which is 8, and the pieces together must keep that
		// volume.
		GameObject cube = CubeController.AddCube(Vector3.zero, 2f);
		Engine.RunFrames(30);
		int before = CubeController.CubeCount;

		// A landing: the relative velocity is 5 downward, and the contact normal points down.
		Scene.Hit(cube, player, new Vector3(0, -5, 0), Vector3.down);
		AudioSource sound = cube.GetComponent<AudioSource>();
		Assert.True(sound.isPlaying);
		// The sound's pitch is the note for size 2 passed through NoteToPitch.
		Assert.Equal(GameController.NoteToPitch(CubeController.SizeToNote(2f)), sound.pitch);
		Assert.True(player.rigidbody.velocity.y > 0);
		// Pieces are gathered before the frame that removes the hit cube, so they can be compared
		// with what is left afterwards.
		System.Collections.Generic.List<CubeController> pieces = Scene.All<CubeController>().FindAll(c => c.gameObject != cube);
		// Pushed away from the player, who is above, before their first hop.
		Assert.All(pieces, piece => Assert.True(piece.rigidbody.velocity.y < 0));
		Engine.RunFrames(1);

		// The hit cube is destroyed after one frame, and a destroyed object tests false.
		Assert.False(cube);
		Assert.Equal(pieces, Scene.All<CubeController>());
		// The cube splits into 2 or 3 pieces, and their cubed sizes sum to 8 to 3 places.
		Assert.InRange(pieces.Count, 2, 3);
		// The count drops by one for the destroyed cube and rises by one for each piece.
		Assert.Equal(before - 1 + pieces.Count, CubeController.CubeCount);
		float volume = 0;
		foreach(CubeController piece in pieces) {
			volume += Mathf.Pow(piece.size, 3);
		}
		Assert.Equal(8f, volume, 3);
	}

	[Fact]
	public void TooSmallToSplitIsFlattenedAndStopsReacting() {
		Scene.Begin();
		GameObject player = Scene.Body("Player", new Vector3(0, 3, 0)).gameObject;
		GameObject cube = CubeController.AddCube(Vector3.zero, 0.25f);
		Collision landing = new Collision { gameObject = player, relativeVelocity = new Vector3(0, -5, 0) };
		// Called directly for 2 pieces, AddCubesBool refuses the 0.25 cube and spawns nothing.
		Assert.False(CubeController.AddCubesBool(cube.GetComponent<CubeController>(), 2, 5f, landing));
		Assert.Single(Scene.All<CubeController>());
		Engine.RunFrames(30);
		int before = CubeController.CubeCount;

		Scene.Hit(cube, player, new Vector3(0, -5, 0), Vector3.down);
		Engine.RunFrames(1);
		Assert.True(cube);
		// Flattened to 0.05 high, and 0.5 across, which is twice the 0.25 size.
		Assert.Equal(0.05f, cube.transform.localScale.y);
		Assert.Equal(0.5f, cube.transform.localScale.x);
		Assert.Equal(before, CubeController.CubeCount);

		AudioSource sound = cube.GetComponent<AudioSource>();
		// The sound is stopped by hand so that any replay would show. A second hit must neither
		// play it nor turn the flattened cube.
		sound.isPlaying = false;
		Quaternion flat = cube.transform.rotation;
		Scene.Hit(cube, player, new Vector3(0, -5, 0), Vector3.down);
		Engine.RunFrames(5);
		Assert.False(sound.isPlaying);
		Assert.Equal(flat, cube.transform.rotation);
	}

	[Fact]
	public void PlayerIsShovedSidewaysFromBelowAndTheShorterOneAwayFromTheSide() {
		Scene.Begin();
		GameObject player = Scene.Body("Player", Vector3.zero).gameObject;
		GameObject cube = CubeController.AddCube(Vector3.zero, 2f);
		player.transform.position = cube.transform.position + new Vector3(3, 0, 0);
		CubeController controller = cube.GetComponent<CubeController>();
		// With CubeShoveBonus at 100, the second side hit goes past the 350 cap, so the cap can be
		// seen.
		controller.CubeShoveBonus = 100f;
		controller.PlayerShoveBonus = 1f;
		Engine.RunFrames(30);

		// From below: along the contact normal, its height left out.
		Scene.Hit(cube, player, new Vector3(0, 4, 0), new Vector3(0.4f, 0.9f, 0));
		// From below, the player is pushed along the normal's x component, and its vertical
		// velocity stays exactly 0.
		Assert.True(player.rigidbody.velocity.x > 0);
		Assert.Equal(0f, player.rigidbody.velocity.y);

		// From the side, the taller cube pushes the player away by CubeShoveBonus: 3.25 * 100, and
		// 7 * 100 is capped to 350.
		player.rigidbody.velocity = Vector3.zero;
		Scene.Hit(cube, player, new Vector3(2.5f, 0, 0), new Vector3(1, 0, 0));
		// 325 is 3.25 times 100, applied as a force over one fixed step.
		Scene.Near(new Vector3(325 * Time.fixedDeltaTime, 0, 0), player.rigidbody.velocity);
		player.rigidbody.velocity = Vector3.zero;
		Scene.Hit(cube, player, new Vector3(10, 0, 0), new Vector3(1, 0, 0));
		Scene.Near(new Vector3(350 * Time.fixedDeltaTime, 0, 0), player.rigidbody.velocity);

		// A taller player pushes the cube away instead.
		player.rigidbody.velocity = Vector3.zero;
		// A player 3 high is taller than the size-2 cube, so the player keeps zero velocity and
		// the cube is pushed toward -x, away from the player at +3.
		player.transform.localScale = new Vector3(1, 3, 1);
		Scene.Hit(cube, player, new Vector3(2.5f, 0, 0), new Vector3(1, 0, 0));
		Assert.Equal(Vector3.zero, player.rigidbody.velocity);
		Assert.True(cube.rigidbody.velocity.x < 0);
	}

	[Fact]
	public void CubesThatBumpMergeIntoTheirSummedVolume() {
		Scene.Begin();
		GameObject cube = CubeController.AddCube(Vector3.zero, 1f, Color.red);
		GameObject other = CubeController.AddCube(new Vector3(3, 0, 0), 1f, Color.blue);
		Engine.RunFrames(30);
		int before = CubeController.CubeCount;

		CubeController merged = cube.GetComponent<CubeController>();
		// A bump does not have to merge the cubes on every hit, so the hit is repeated until the
		// size changes, up to 500 tries.
		for(int tries = 0; merged.size == 1f && tries < 500; tries++) {
			Scene.Hit(cube, other, new Vector3(3, 0, 0), new Vector3(1, 0, 0));
		}
		Engine.RunFrames(1);
		// Two unit cubes give a volume of 2, so the merged size is the cube root of 2, about 1.26.
		Assert.Equal(Mathf.Pow(2, 1f / 3f), merged.size, 4);
		// The merged colour is the halfway mix of red and blue.
		Assert.Equal(Color.Lerp(Color.red, Color.blue, 0.5f), merged.color);
		Assert.False(other);
		Assert.Equal(before - 1, CubeController.CubeCount);
	}

	[Fact]
	public void DestroyAllClearsEveryCubeAndKillCubeFlattensOne() {
		Scene.Begin();
		int before = CubeController.CubeCount;
		CubeController.AddCube();
		CubeController.AddCube(new Vector3(5, 0, 0));
		Engine.RunFrames(1);
		// Within 5 frames DestroyAll leaves no cubes and brings the count back to its starting
		// value.
		CubeController.DestroyAll();
		Engine.RunFrames(5);
		Assert.Empty(Scene.All<CubeController>());
		Assert.Equal(before, CubeController.CubeCount);

		GameObject player = Scene.Body("Player", new Vector3(0, 3, 0)).gameObject;
		GameObject cube = CubeController.AddCube(Vector3.zero, 2f);
		Engine.RunFrames(30);
		// KillCube flattens a size-2 cube to 4 by 0.05 by 4, twice its size across. After that, a
		// landing neither plays its sound nor turns it.
		CubeController.KillCube(cube);
		Assert.Equal(new Vector3(4, 0.05f, 4), cube.transform.localScale);
		Quaternion flat = cube.transform.rotation;
		Scene.Hit(cube, player, new Vector3(0, -5, 0), Vector3.down);
		Engine.RunFrames(5);
		Assert.True(cube);
		Assert.False(cube.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(flat, cube.transform.rotation);
	}

	[Fact]
	public void HudShowsElevationSpeedTheirPeaksAndTheCubeCount() {
		Scene.Begin();
		GameObject player = Scene.Body("Player", new Vector3(0, 5, 0)).gameObject;
		// Speed is the velocity's magnitude: (3, 0, 4) gives 5.
		player.rigidbody.velocity = new Vector3(3, 0, 4);
		GameController game = new GameObject("GameController").AddComponent<GameController>();
		game.ElevationText = new GameObject("Elevation").AddComponent<GUIText>();
		game.SpeedText = new GameObject("Speed").AddComponent<GUIText>();
		game.CubeCount = new GameObject("Count").AddComponent<GUIText>();
		CubeController.AddCube();
		Engine.RunFrames(1);
		// Each label shows the current value and, in brackets, the peak, both to two places.
		Assert.Equal("Elevation: 5.00 (5.00)", game.ElevationText.text);
		Assert.Equal("Speed: 5.00 (5.00)", game.SpeedText.text);
		Assert.Equal(CubeController.CubeCount.ToString(), game.CubeCount.text);

		player.transform.position = new Vector3(0, 2, 0);
		player.rigidbody.velocity = new Vector3(0, 1, 0);
		// After 35 frames the brackets still hold the earlier peaks of 5.
		Engine.RunFrames(35);
		Assert.Equal("Elevation: 2.00 (5.00)", game.ElevationText.text);
		Assert.Equal("Speed: 1.00 (5.00)", game.SpeedText.text);
		Engine.RunFrames(10);
		// Ten frames later the brackets show the current values, so the peaks are replaced
		// somewhere between those two checks.
		Assert.Equal("Elevation: 2.00 (2.00)", game.ElevationText.text);
		Assert.Equal("Speed: 1.00 (1.00)", game.SpeedText.text);
	}

	[Fact]
	public void CollisionRulesPickTheSideTheDirectionThePitchAndTheColour() {
		Collision collision = new Collision { contacts = new[] { new ContactPoint { normal = new Vector3(0.2f, -0.9f, 0) } } };
		// A normal with y at -0.9 counts as Top, and DirectionOnSide returns that normal
		// unchanged.
		Assert.Equal(GameController.Sides.Top, GameController.SideofCollision(collision));
		Assert.Equal(new Vector3(0.2f, -0.9f, 0), GameController.DirectionOnSide(collision));
		collision.contacts = new[] { new ContactPoint { normal = Vector3.down }, new ContactPoint { normal = Vector3.up } };
		// With a downward normal first and an upward one second, the result is Bottom and
		// Vector3.down.
		Assert.Equal(GameController.Sides.Bottom, GameController.SideofCollision(collision));
		Assert.Equal(Vector3.down, GameController.DirectionOnSide(collision));
		collision.contacts = new[] { new ContactPoint { normal = new Vector3(0, 0.5f, -0.8f) } };
		// A y of 0.5 is not steep enough for Top or Bottom, so the side is Side.
		Assert.Equal(GameController.Sides.Side, GameController.SideofCollision(collision));
		collision.contacts = new ContactPoint[0];
		// With no contacts the side is Side and the direction is zero.
		Assert.Equal(GameController.Sides.Side, GameController.SideofCollision(collision));
		Assert.Equal(Vector3.zero, GameController.DirectionOnSide(collision));

		Assert.Equal(1f, GameController.NoteToPitch(44));
		// Note 44 gives pitch 1, and note 56, twelve notes higher, gives 2.
		Assert.Equal(2f, GameController.NoteToPitch(56), 4);
		Assert.Contains(GameController.RandomColor, GameController.ColorList);
	}

	[Fact]
	public void SplitCountsAndNotesFollowSpeedAndSize() {
		// Split counts by impact speed: 1 gives 8, 7.9 gives 2, 8 gives 4 and 16 gives 8.
		Assert.Equal(8, CubeController.NumberOfCubes(1f));
		Assert.Equal(2, CubeController.NumberOfCubes(7.9f));
		Assert.Equal(4, CubeController.NumberOfCubes(8f));
		Assert.Equal(8, CubeController.NumberOfCubes(16f));
		// Notes fall as size grows: size 0 gives 88, size 1 gives 54 and size 9 gives 10.
		Assert.Equal(88, CubeController.SizeToNote(0f));
		Assert.Equal(54, CubeController.SizeToNote(1f));
		Assert.Equal(10, CubeController.SizeToNote(9f));
	}
}
