// Stand-in for the headset's SDK (Ovr.Hmd, OVRManager): there is no device. The host says how many
// headsets are plugged in and whether the health and safety warning shows; recentring prints and
// counts.
using UnityEngine;

namespace Ovr {
	public static class Hmd {
		/// <summary>
		/// Host: how many headsets are plugged in.
		/// </summary>
		public static int connected;

		public static int Detect() { return connected; }
	}
}

public class OVRDisplay {
	/// <summary>
	/// Host: how many times RecenterPose was called.
	/// </summary>
	public int recenterCount;

	public void RecenterPose() {
		recenterCount++;
		Debug.Log("Headset recentred");
	}
}

public static class OVRManager {
	public static OVRDisplay display = new OVRDisplay();

	/// <summary>
	/// Host: the health and safety warning shows.
	/// </summary>
	public static bool isHSWDisplayed;
}
