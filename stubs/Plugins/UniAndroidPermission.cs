// Stand-in for the UniAndroidPermission plug-in: nothing is granted until requested; a request is granted,
// logged and remembered.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission {
	WRITE_EXTERNAL_STORAGE,
	READ_EXTERNAL_STORAGE,
	CAMERA,
	RECORD_AUDIO
}

public static class UniAndroidPermission {
	static readonly HashSet<AndroidPermission> granted = new HashSet<AndroidPermission>();

	static UniAndroidPermission() {
		Engine.Reset += () => granted.Clear();
	}

	public static bool IsPermitted(AndroidPermission permission) {
		return granted.Contains(permission);
	}

	public static void RequestPremission(AndroidPermission permission, Action onAllow, Action onDeny) {
		granted.Add(permission);
		UnityEngine.Debug.Log("Permission granted: " + permission);
		if (onAllow != null) onAllow();
	}
}
