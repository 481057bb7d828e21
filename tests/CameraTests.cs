/*
 * Drives the camera code through the engine's frame loop. It covers a level intro that flies the
 * camera through four fixed shots and then hands it back, mouse orbiting around the player, and
 * the set-position mode that flies to a shot either at constant speed or by lerp. Each test starts
 * from Scene.Begin, builds tagged objects by hand, advances time with Engine.RunFrames, and then
 * checks positions, camera modes and printed output. Waits are worked out from Time.time and
 * Time.deltaTime rather than fixed frame counts.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CameraTests {
	[Fact]
	public void Level2IntroRunsItsShotsAndHandsTheCameraBack() {
		// The returned writer catches what the game prints, so the level's audio and music can be
		// checked as text.
		StringWriter output = Scene.Begin();
		// Set true here so the check after the first frame shows that the level turned cloud
		// killing off.
		WoodenClouds.killCloudsByElev = true;
		GameObject player = Scene.Body("Player", new Vector3(0, 50, 0)).gameObject;
		MouseOrbit orbit = Scene.Make("MainCamera", new Vector3(0, 60, -10)).AddComponent<MouseOrbit>();
		Level2Controller level = new GameObject("Level2").AddComponent<Level2Controller>();
		level.cameraPosition = orbit.transform;
		level.playerPosition = player.transform;
		level.CloudHolder = new GameObject("Clouds").transform;
		// 4 anywhere clouds plus 3 static clouds, so the first frame should parent exactly 7
		// objects under CloudHolder.
		level.NumAnywhereClouds = 4;
		level.NumStaticClouds = 3;
		Transform[] shots = new Transform[4];
		for(int i = 0; i < 4; i++) {
			// Shots sit at x 0, 10, 20 and 30, so each one is a distinct transform that the camera
			// can be matched against.
			shots[i] = Scene.Make("Shot", new Vector3(10 * i, 55, -20)).transform;
		}
		level.setCamera1 = shots[0];
		level.setCamera2 = shots[1];
		level.setCamera3 = shots[2];
		level.setCamera4 = shots[3];

		Engine.RunFrames(1);
		Assert.Contains("Audio Jungle", output.ToString());
		Assert.Contains("Music LandingMusic", output.ToString());
		Assert.False(WoodenClouds.killCloudsByElev);
		// Gravity stays off on the player while the intro plays, and is expected back only after
		// the follow shot begins.
		Assert.False(player.rigidbody.useGravity);
		Assert.Equal(7, Engine.Objects.FindAll(o => o.transform.parent == level.CloudHolder).Count);
		Assert.Equal(2, Engine.Objects.FindAll(o => o.name == "WoodenCloudLevel2Shadow").Count);

		// Shot times are counted from here, because the first frame has already advanced
		// Time.time.
		float start = Time.time;
		// Each shot at its time: 0.3, 5, 6.5 and 8 s.
		float[] times = { 0.3f, 5f, 6.5f, 8f };
		for(int i = 0; i < 4; i++) {
			// Frames needed to pass each shot's time: the seconds left divided by the step, plus 2
			// for rounding down and for the frame in which the switch shows. With a 0.02 s step
			// and 0.3 s left, this is 15 + 2 = 17 frames.
			Engine.RunFrames((int)((times[i] + start - Time.time) / Time.deltaTime) + 2);
			Assert.Equal(MouseOrbit.CameraModes.SetPosition, orbit.CameraMode);
			Assert.Same(shots[i], orbit.SetPosition);
			// During every fixed shot the camera does not follow the player.
			Assert.False(orbit.FollowPlayer);
		}
		// Runs to just past 12 s, when the camera has switched to following the player but gravity
		// is still off.
		Engine.RunFrames((int)((12.05f + start - Time.time) / Time.deltaTime));
		Assert.True(orbit.FollowPlayer);
		Assert.False(player.rigidbody.useGravity);
		// Five frames later, gravity is back on for the player.
		Engine.RunFrames(5);
		Assert.True(player.rigidbody.useGravity);
		// Shot 4 reached its point at 12 s: the follow shot holds 4 s there, then back to orbit.
		Engine.RunFrames((int)((15.8f + start - Time.time) / Time.deltaTime));
		// At 15.8 s the 4 s hold that began at 12 s has not yet ended.
		Assert.Equal(MouseOrbit.CameraModes.SetPosition, orbit.CameraMode);
		// Twenty more frames pass 16 s and the camera is back in mouse orbit; the 250 frames after
		// that check that nothing switches it again.
		Engine.RunFrames(20);
		Assert.Equal(MouseOrbit.CameraModes.MouseOrbit, orbit.CameraMode);
		Engine.RunFrames(250);
		Assert.Equal(MouseOrbit.CameraModes.MouseOrbit, orbit.CameraMode);
	}

	[Fact]
	public void CameraOrbitsThePlayerByTheMouse() {
		Scene.Begin();
		GameObject player = Scene.Body("Player", new Vector3(5, 1, 5)).gameObject;
		MouseOrbit orbit = Scene.Make("MainCamera", Vector3.zero).AddComponent<MouseOrbit>();
		// Nonzero mouse axes move the orbit every frame, so the position after frame 11 must
		// differ from the one after frame 1.
		Input.SetAxis("Mouse X", 9f);
		Input.SetAxis("Mouse Y", -10f);
		Engine.RunFrames(1);
		// After one frame the camera is orbit.distance from the player, to 3 places, and looks
		// straight at it.
		Assert.Equal(orbit.distance, Vector3.Distance(orbit.transform.position, player.transform.position), 3);
		Scene.Near((player.transform.position - orbit.transform.position).normalized, orbit.transform.rotation * Vector3.forward);
		Vector3 first = orbit.transform.position;
		Engine.RunFrames(10);
		Assert.NotEqual(first, orbit.transform.position);
		// Held up for long, the height stops at the upper limit.
		Scene.Near(new Vector3(0, Mathf.Sin(orbit.yMaxLimit * Mathf.Deg2Rad) * orbit.distance, 0), new Vector3(0, orbit.transform.position.y - 1, 0));

		// Calling CameraFollow directly, with no frame run, must restore the orbit distance after
		// the player moves.
		player.transform.position = new Vector3(20, 1, 5);
		orbit.CameraFollow();
		Assert.Equal(orbit.distance, Vector3.Distance(orbit.transform.position, player.transform.position), 3);
	}

	[Fact]
	public void SetPositionFliesToTheShotAndReportsWhenReached() {
		Scene.Begin();
		GameObject player = Scene.Body("Player", new Vector3(0, 0, 10)).gameObject;
		MouseOrbit orbit = Scene.Make("MainCamera", Vector3.zero).AddComponent<MouseOrbit>();
		// One frame first lets the orbit place the camera, and the shot is then put 10 units along
		// x from there.
		Engine.RunFrames(1);
		Transform shot = Scene.Make("Shot", orbit.transform.position + new Vector3(10, 0, 0)).transform;
		Vector3 from = orbit.transform.position;
		orbit.CameraMode = MouseOrbit.CameraModes.SetPosition;
		orbit.SetPosition = shot;
		// Over 2 s the 10-unit path is covered at constant speed. The check after 50 frames
		// expects half of it, 5 units, so it relies on 50 frames taking 1 s.
		orbit.ConstantSpeedSeconds = 2f;
		// FollowPlayer with a high SlerpSpeed keeps the camera aimed at the player during the
		// flight, rather than at the shot.
		orbit.FollowPlayer = true;
		orbit.SlerpSpeed = 50f;
		Engine.RunFrames(50);
		Scene.Near(from + new Vector3(5, 0, 0), orbit.transform.position, 0.01f);
		Assert.False(orbit.TargetReached);
		Scene.Near((player.transform.position - orbit.transform.position).normalized, orbit.transform.rotation * Vector3.forward, 0.05f);
		// Fifty-one more frames pass the 2 s mark, and the extra frame gives TargetReached time to
		// be set.
		Engine.RunFrames(51);
		Assert.True(orbit.TargetReached);
		Scene.Near(shot.position, orbit.transform.position);

		// With no constant speed it lerps, and turns toward the shot's own rotation.
		orbit.ConstantSpeedSeconds = 0f;
		orbit.FollowPlayer = false;
		orbit.LerpSpeed = 5f;
		// The shot jumps 10 units up. One frame with LerpSpeed 5 closes a tenth of the gap and
		// leaves 9 units.
		shot.position += new Vector3(0, 10, 0);
		shot.rotation = Quaternion.AngleAxis(90, Vector3.up);
		Engine.RunFrames(1);
		Scene.Near(shot.position - new Vector3(0, 9, 0), orbit.transform.position, 0.01f);
		Engine.RunFrames(100);
		Assert.True(orbit.TargetReached);
		// The shot is turned 90 degrees about y, so its forward direction is +x.
		Scene.Near(new Vector3(1, 0, 0), orbit.transform.rotation * Vector3.forward, 0.01f);
	}
}
