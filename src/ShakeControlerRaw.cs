/*
 * Runs the same accelerometer and tap detection as ShakeControler but without animations or
 * sounds. It exposes the results as public per-frame flags, isShaking and isTapping. shakeCount
 * grows only while countShake is true.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ShakeControlerRaw : MonoBehaviour {

	private MainScript mainScript;

	private float peakLevel2 = 0.7f;
	private float avrgTime = 0.2f;

	public bool countShake = false;

	public int shakeCount = 0;
	public bool isShaking;
	public bool isTapping;

	private int lastPeak;
	private Vector3 avrgAcc = Vector3.zero;
	private int danceStep;


	private void Awake(){
		mainScript = FindObjectOfType<MainScript>();

	}

	void ShakeDetector(){
		// Cleared every frame, so it is true only in the frame where the reading first crosses the
		// threshold. The early return below leaves it false.
		isShaking = false;

		//acc mode
		Vector3 acceleration = Input.acceleration;
		avrgAcc = Vector3.Lerp(avrgAcc, acceleration, avrgTime * Time.deltaTime);
		acceleration -= avrgAcc;

		int peakAcc = 0;
		float sqrMagnitude = acceleration.sqrMagnitude;
		if( sqrMagnitude > peakLevel2){
			peakAcc = 1;
		}

		if (sqrMagnitude < -peakLevel2) {
			peakAcc = -1;
		}

		if (peakAcc == lastPeak) 
			return;

		lastPeak = peakAcc;
		if (peakAcc != 0) {
			isShaking = true;
			if(countShake)
				shakeCount++;
			
		}
	}

	bool IsPointerOverUIObject(Vector2 position) { //kalo true, berarti keminduh UI

		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = position;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

		return results.Count > 0;

	}

	void TapDetector(){
		isTapping = false;
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					// Unlike ShakeControler, each touch that begins off the UI in a frame adds to
					// shakeCount separately.
					if(!IsPointerOverUIObject (Input.GetTouch (i).position)){ //kalo kepencet UI, jangan count, tapi kalo sebaliknya, Count!
						isTapping = true;
						if(countShake)
							shakeCount++;
					}
				}
			}

		} 
	}


	void Update(){
		ShakeDetector ();
		TapDetector();
	}
}
