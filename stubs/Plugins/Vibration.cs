// Stand-in for the Vibration plug-in (its Android side is src/VibrationActivity.cs): a vibration goes to the log.
public static class Vibration {
	public static void Vibrate(long milliseconds) {
		UnityEngine.Debug.Log("Vibrate " + milliseconds + " ms");
	}
}
