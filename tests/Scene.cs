// Test helpers: build scene objects the way a level would and send the messages physics would send.
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene {
	/// <summary>
	/// An empty scene; what the game prints is caught in the returned writer.
	/// </summary>
	public static StringWriter Begin() {
		Engine.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		return output;
	}

	public static GameObject Make(string tag, Vector3 position) {
		GameObject gameObject = new GameObject(tag);
		gameObject.tag = tag;
		gameObject.transform.position = position;
		return gameObject;
	}

	/// <summary>
	/// A tagged object with a Rigidbody and a Collider.
	/// </summary>
	public static Collider Body(string tag, Vector3 position) {
		GameObject gameObject = Make(tag, position);
		gameObject.AddComponent<Rigidbody>();
		return gameObject.AddComponent<Collider>();
	}

	public static void Hit(GameObject target, GameObject other, Vector3 relativeVelocity, params Vector3[] normals) {
		ContactPoint[] contacts = System.Array.ConvertAll(normals, n => new ContactPoint { normal = n });
		target.SendMessage("OnCollisionEnter", new Collision { gameObject = other, relativeVelocity = relativeVelocity, contacts = contacts });
	}

	public static System.Collections.Generic.List<T> All<T>() where T : Component {
		return Engine.Objects.FindAll(o => o.GetComponent<T>()).ConvertAll(o => o.GetComponent<T>());
	}

	public static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f) {
		Assert.True(Vector3.Distance(expected, actual) <= within, "expected " + expected + ", was " + actual);
	}
}
