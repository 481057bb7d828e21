// Stand-in for the outside audio toolkit's AudioController: no sound is played; each call prints
// which sound would play, where, and at what volume.
using UnityEngine;

public static class AudioController {
	public static void Play(string audioID, Vector3 position, Transform parent, float volume) {
		Debug.Log("Audio " + audioID + " at " + position + " volume " + volume);
	}

	public static void Play(string audioID, Transform parent, float volume, float delay, float startTime) {
		Debug.Log("Audio " + audioID + " on " + parent.name + " volume " + volume + " after " + delay + " s");
	}

	public static void PlayMusic(string audioID, Transform parent, float volume, float delay, float startTime) {
		Debug.Log("Music " + audioID + " on " + parent.name + " volume " + volume + " after " + delay + " s");
	}
}
