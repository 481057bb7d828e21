/*
 * Tests buoyancy for three components: the Bouyancy trigger volume parented under a Water-tagged
 * object, the BouyancyMesh trigger on the Water object itself, and Floats, which pushes a body up
 * while it is Underwater. Trigger messages are sent by hand with SendMessage. The checks read
 * drag, velocity, Upforce, the Underwater flag, spawned splash particles and printed audio lines.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class WaterTests {
	[Fact]
	public void WaterVolumeSplashesSwapsDragAndLiftsWhatFloats() {
		StringWriter output = Scene.Begin();
		GameObject water = Scene.Make("Water", new Vector3(0, 10, 0));
		Bouyancy volume = new GameObject("Volume").AddComponent<Bouyancy>();
		volume.transform.parent = water.transform;
		volume.SuctionEffect = 1f;
		Collider body = Scene.Body("Untagged", new Vector3(0, 10, 0));
		Floats floats = body.gameObject.AddComponent<Floats>();
		body.rigidbody.drag = 0.1f;
		// Entering at 5 downward: the printed splash volume is 5/13, and the splash start speed of
		// 2.5 is half the entry speed.
		body.rigidbody.velocity = new Vector3(0, -5, 0);

		volume.gameObject.SendMessage("OnTriggerEnter", body);
		Assert.Contains("Audio SplashDown at (0.0, 10.0, 0.0) volume " + 5f / 13f, output.ToString());
		ParticleSystem splash = Scene.All<ParticleSystem>()[0];
		Assert.Equal("LittleSplash", splash.gameObject.name);
		Assert.Equal(2.5f, splash.startSpeed);
		Assert.True(floats.Underwater);
		Assert.Equal(10f, floats.WaterElevation);
		// Underwater, drag becomes 0.5; on exit it returns to the 0.1 set before entry.
		Assert.Equal(0.5f, body.rigidbody.drag);

		// 0.2 below the surface: the ramp gives 0.7 of Density.
		body.rigidbody.velocity = Vector3.zero;
		body.transform.position = new Vector3(0, 9.8f, 0);
		volume.gameObject.SendMessage("OnTriggerStay", body);
		// One stay step adds Density 6, times 0.7, times the fixed step to the vertical velocity.
		Assert.Equal(6f * 0.7f * Time.fixedDeltaTime, body.rigidbody.velocity.y, 4);

		body.rigidbody.velocity = new Vector3(0, 3, 0);
		volume.gameObject.SendMessage("OnTriggerExit", body);
		// Leaving at 3 upward takes 3 times the fixed step off that speed, plays SplashUp and adds
		// a second splash.
		Assert.Equal(3f - 3f * Time.fixedDeltaTime, body.rigidbody.velocity.y, 4);
		Assert.Contains("Audio SplashUp", output.ToString());
		Assert.Equal(2, Scene.All<ParticleSystem>().Count);
		Assert.False(floats.Underwater);
		Assert.Equal(0.1f, body.rigidbody.drag);

		// After 151 frames, both splash systems are gone.
		Engine.RunFrames(151);
		Assert.Empty(Scene.All<ParticleSystem>());
	}

	[Fact]
	public void SlowEntryMakesNoSplash() {
		StringWriter output = Scene.Begin();
		GameObject water = Scene.Make("Water", Vector3.zero);
		Bouyancy volume = new GameObject("Volume").AddComponent<Bouyancy>();
		volume.transform.parent = water.transform;
		Collider body = Scene.Body("Untagged", Vector3.zero);
		body.gameObject.AddComponent<Floats>();
		// Entering at 1.5 downward is too slow for a splash, but the body still counts as
		// Underwater.
		body.rigidbody.velocity = new Vector3(0, -1.5f, 0);
		volume.gameObject.SendMessage("OnTriggerEnter", body);
		Assert.DoesNotContain("Splash", output.ToString());
		Assert.Empty(Scene.All<ParticleSystem>());
		Assert.True(body.GetComponent<Floats>().Underwater);
	}

	[Fact]
	public void WaterMeshCountsEntryGoingDownAndExitGoingUp() {
		Scene.Begin();
		BouyancyMesh mesh = Scene.Make("Water", new Vector3(0, 5, 0)).AddComponent<BouyancyMesh>();
		Collider body = Scene.Body("Untagged", new Vector3(0, 3.8f, 0));
		Floats floats = body.gameObject.AddComponent<Floats>();
		floats.Upforce = 3f;
		body.rigidbody.velocity = new Vector3(0, 1, 0);
		// Entering while moving up sets Upforce to 0 and does not mark the body as Underwater.
		mesh.gameObject.SendMessage("OnTriggerEnter", body);
		Assert.Equal(0f, floats.Upforce);
		Assert.False(floats.Underwater);

		body.rigidbody.velocity = new Vector3(0, -1, 0);
		mesh.gameObject.SendMessage("OnTriggerEnter", body);
		Assert.True(floats.Underwater);
		// The water elevation is 4, one below the object's 5, so the body at 3.8 is 0.2 under the
		// surface.
		Assert.Equal(4f, floats.WaterElevation);
		Assert.Equal(0.5f, body.rigidbody.drag);

		// 0.2 below the surface at 5 - 1: the ramp gives 0.7 of Density.
		body.rigidbody.velocity = Vector3.zero;
		mesh.gameObject.SendMessage("OnTriggerStay", body);
		Assert.Equal(6f * 0.7f * Time.fixedDeltaTime, body.rigidbody.velocity.y, 4);

		body.rigidbody.velocity = new Vector3(0, -1, 0);
		mesh.gameObject.SendMessage("OnTriggerExit", body);
		// Leaving while moving down sets Upforce to 6 and leaves the body Underwater. Only leaving
		// while moving upward clears it, and drag then drops to 0.
		Assert.Equal(6f, floats.Upforce);
		Assert.True(floats.Underwater);
		body.rigidbody.velocity = new Vector3(0, 1, 0);
		mesh.gameObject.SendMessage("OnTriggerExit", body);
		Assert.False(floats.Underwater);
		Assert.Equal(0f, body.rigidbody.drag);
	}

	[Fact]
	public void FloatsIsPushedUpByUpforceOnlyUnderwater() {
		Scene.Begin();
		Collider body = Scene.Body("Untagged", Vector3.zero);
		Floats floats = body.gameObject.AddComponent<Floats>();
		floats.Upforce = 10f;
		Engine.RunFrames(1);
		// Out of the water, Upforce adds nothing.
		Assert.Equal(0f, body.rigidbody.velocity.y);
		floats.Underwater = true;
		Engine.RunFrames(2);
		// Two frames underwater each add Upforce 10 times the fixed step.
		Assert.Equal(2 * 10f * Time.fixedDeltaTime, body.rigidbody.velocity.y, 4);
	}
}
