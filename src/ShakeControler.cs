/*
 * Turns accelerometer motion and screen taps into counted shakes that drive dance animations,
 * sounds and missions. Each frame Update runs ShakeDetector, which filters the accelerometer and
 * calls countShake when a reading crosses a threshold. It then runs TapDetector, which calls
 * countShakeFromSwipe for touches that begin off the UI. Both counters raise shakeCount and
 * comboShake and reopen a 20-frame dance window held in counterShaking. Update counts that window
 * down, calls the dance functions while it is open, and when it closes restores idle poses and
 * clears comboShake. SwipeUpdate adds a path that counts back-and-forth swipes through
 * countShakeFromSwipe.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShakeControler : MonoBehaviour {

	public Text UIText2;
	public int comboShake;

	private MainScript mainScript;

	/// <summary>
	/// Frames left in the dance window. Starting at 1 means that, if the main character already
	/// exists on the first frame, the window-closing branch runs once and sets idle poses.
	/// </summary>
	private int counterShaking = 1;

	public int shakeCount = 0;

	/// <summary>
	/// Squared-magnitude threshold: 0.7 equals a deviation of about 0.84 g from the running
	/// average.
	/// </summary>
	private float peakLevel2 = 0.7f;
	/// <summary>
	/// Lerp weight per second for the running average. At 60 fps each frame moves it about 0.33%
	/// toward the current reading, so only sudden motion stands out.
	/// </summary>
	private float avrgTime = 0.2f;

	/// <summary>
	/// Peak state from the last change. A shake counts only when this switches to a non-zero value.
	/// </summary>
	private int lastPeak;
	private Vector3 avrgAcc = Vector3.zero;

	//swipe
	private Vector2 fingerStartPos;
	private float timeSwipeStart, minSwipeDist;
	private Vector2 swipeDir, swipeDirEnd; // angka 1 = kanan / atas , angka -1 = kiri / bawah
	/// <summary>
	/// Axis ("x" or "y") that last changed direction. A change counts as a shake only when it
	/// repeats on this same axis.
	/// </summary>
	private string lastSwipeSaved;

	private bool isTapping;
	private int danceStep;


	private void Awake(){
		mainScript = FindObjectOfType<MainScript>();

		this.minSwipeDist = 20;
		this.swipeDir = Vector2.zero;
		this.swipeDirEnd = Vector2.zero;
	}

	/// <summary>
	/// Accelerometer shake handler. Besides the shared counters, it shows the driver's comment on
	/// every 20th shake and plays sound 1. It also feeds the arisan popup when that is open, raises
	/// the UI shake rate, and vibrates for 50 ms unless vibration is muted.
	/// </summary>
	void countShake(){
		shakeCount ++;
		if (shakeCount % 20 == 0) {
			mainScript.pakSupir.gameObject.GetComponent<SupirScript> ().showTextKomentarUI ();
		}

		mainScript.fungsiShaking (4);
		mainScript.mainChar.GetComponent<CharacterScript> ().playSound (1);

		comboShake++;
		counterShaking = 20;

		if(mainScript.theUI.UIPopupArisan.activeInHierarchy)
			mainScript.theUI.UIPopupArisan.GetComponent<ArisanScript>().countShake ();

		mainScript.theUI.shakeRate++;
		mainScript.theUI.shakeRateActivated = true;

		if (mainScript.theUI.vibrateMute == 0) {
			Vibration.Vibrate (50);
		}

	}

	void ShakeDetector(){
		//acc mode
		Vector3 acceleration = Input.acceleration;
		avrgAcc = Vector3.Lerp(avrgAcc, acceleration, avrgTime * Time.deltaTime);
		// Subtracting the slow average removes gravity and the resting orientation, leaving only
		// recent change.
		acceleration -= avrgAcc;

		int peakAcc = 0;
		float sqrMagnitude = acceleration.sqrMagnitude;
		// Example: a deviation of (0.9, 0, 0) gives 0.81 and counts as a peak, while (0.8, 0, 0)
		// gives 0.64 and does not.
		if( sqrMagnitude > peakLevel2){
			peakAcc = 1;
		}

		if (sqrMagnitude < -peakLevel2) {
			peakAcc = -1;
		}

		// Edge detection: staying above the threshold for many frames yields one shake, and the
		// next one needs the reading to fall back first.
		if (peakAcc == lastPeak) 
			return;

		lastPeak = peakAcc;
		if (peakAcc != 0) {
			countShake ();
			// Accelerometer shakes advance mission 10, while taps advance mission 9.
			mainScript.theUI.missionManager.progressMissionID (10);
		}
	}
		

	/// <summary>
	/// Only single-finger input is read. A segment is measured from fingerStartPos, which moves
	/// after each accepted segment, so one continuous drag can yield several segments.
	/// </summary>
	void SwipeUpdate(){
		if (Input.touchCount == 1) {//single touch for get swipe input
			Touch t = Input.touches[0] ;
			switch (t.phase)
			{
				case TouchPhase.Began : 
					{
						this.fingerStartPos = t.position;
						this.timeSwipeStart = Time.time;

						// A new touch zeroes the last-used axis. The next segment on that axis
						// then differs from the stored value and counts again, even if it repeats
						// the previous direction.
						if (lastSwipeSaved == "x") {
							this.swipeDir.x = 0;
							this.swipeDirEnd.x = 0;
						} else {
							this.swipeDir.y = 0;
							this.swipeDirEnd.y = 0;
						}


						break;
					}

				case TouchPhase.Canceled : 
					{
						break;
					}

				case TouchPhase.Ended : 
					{
						break;
					}

				case TouchPhase.Moved : 
					{
						
						float timeSwipeEnd = Time.time;
						float swipeTotalTime = Mathf.Abs (this.timeSwipeStart - timeSwipeEnd);
						float dist = Mathf.Abs ((t.position - this.fingerStartPos).magnitude);

						// A segment needs over 20 px within 0.5 s. For example, a move of (30, 5)
						// normalises to about (0.99, 0.16) and is classed as right, while a 45°
						// diagonal (0.71, 0.71) matches no direction.
						if (dist > this.minSwipeDist && swipeTotalTime < 0.5f) {
							Vector2 newStartPos = t.position;
							Vector2 dir = new Vector2 (newStartPos.x - this.fingerStartPos.x, newStartPos.y - this.fingerStartPos.y);
							dir.Normalize ();

							//up
							if (dir.y > 0f && dir.x > -0.5f && dir.x < 0.5f) {
								this.swipeDirEnd.y = 1f;
							} 

							//down
							if (dir.y < 0f && dir.x > -0.5f && dir.x < 0.5f) {
								this.swipeDirEnd.y = -1f;
							} 

							//left
							if (dir.x < 0f && dir.y > -0.5f && dir.y < 0.5f) {
								this.swipeDirEnd.x = -1f;
							} 

							//right
							if (dir.x > 0f && dir.y > -0.5f && dir.y < 0.5f) {
								this.swipeDirEnd.x = 1f;
							}


							//pisahin dikasih if X dan Y kirisnya.. 
							if (this.swipeDir.x != this.swipeDirEnd.x) {

								if (lastSwipeSaved == "x") {
									countShakeFromSwipe ();
								}

								this.swipeDir.x = this.swipeDirEnd.x;
								lastSwipeSaved = "x";
							}

							if (this.swipeDir.y != this.swipeDirEnd.y) {

								if (lastSwipeSaved == "y") {
									countShakeFromSwipe ();
								}

								this.swipeDir.y = this.swipeDirEnd.y;
								lastSwipeSaved = "y";
							}

							this.fingerStartPos = t.position;
							this.timeSwipeStart = Time.time;
						} 

						// After a short pause (under 20 px moved in under 0.1 s), the origin and
						// timer follow the finger, so the next segment is timed from here.
						if(dist < this.minSwipeDist && swipeTotalTime < 0.1f){
							this.fingerStartPos = t.position;
							this.timeSwipeStart = Time.time;
						}
						break;
					}
				default:
					break;
			}
		} 
	}


	/// <summary>
	/// Tap and swipe counterpart of countShake. It plays sound 0, passes 1 instead of 4 to
	/// fungsiShaking, and skips the arisan popup, shake rate and vibration.
	/// </summary>
	void countShakeFromSwipe(){
		shakeCount ++;
		if (shakeCount % 20 == 0) {
			mainScript.pakSupir.gameObject.GetComponent<SupirScript> ().showTextKomentarUI ();
		}
		mainScript.fungsiShaking (1);

		mainScript.mainChar.GetComponent<CharacterScript> ().playSound (0);

		comboShake++;
		counterShaking = 20;
	}

	/// <summary>
	/// Raycasts the given screen position against all UI raycasters. Any hit means the press
	/// landed on UI.
	/// </summary>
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
			// Several touches that begin in the same frame still count as a single tap.
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch (i).phase == TouchPhase.Began) {
					if(!IsPointerOverUIObject (Input.GetTouch (i).position)){ //kalo kepencet UI, jangan count, tapi kalo sebaliknya, Count!
						isTapping = true;
					}
				}
			}

		}

		if (isTapping) {
			countShakeFromSwipe ();
			mainScript.theUI.missionManager.progressMissionID (9);
		}
	}


	void Update(){
		ShakeDetector ();
		TapDetector();

		//Dance if countShake true
		if (counterShaking > 0) {
			counterShaking--;

			//nunggu main char munculin dlu
			if (mainScript.mainChar == null) {
				// Returning here also skips the shakeCount text update. If the window reaches zero
				// on such a frame, the closing branch never runs for it.
				return;
			}
			// comboShake resets when the dance window ends, so a new move is picked at each 20th
			// shake of an unbroken combo, once, in that shake's frame.
			if (comboShake % 20 == 0 && counterShaking == 19) {
				mainScript.mainChar.GetComponent<CharacterScript> ().randomizeDanceMove ();
			}
			if (mainScript.feverMode) {
				mainScript.mainChar.GetComponent<CharacterScript> ().dancingHebohFunction ();

			} else {
				mainScript.mainChar.GetComponent<CharacterScript> ().dancingFunction ();

			}
			animateDanceAllPenumpang (true);
			// When the window closes, fever mode keeps the fever dance running, otherwise the
			// character idles, and the combo restarts from zero.
			if (counterShaking <= 0) {
				

				if (mainScript.mainChar.GetComponent<CharacterScript> ().myVocalParticleSystem) {
					mainScript.mainChar.GetComponent<CharacterScript> ().myVocalParticleSystem.Stop();
				}

				counterShaking = 0;

				if (mainScript.feverMode) {
					mainScript.mainChar.GetComponent<CharacterScript> ().dancingHebohFunction ();

				} else {
					mainScript.mainChar.GetComponent<CharacterScript> ().idleFunction ();

				}

				animateDanceAllPenumpang (false);
				comboShake = 0;


			}
		}

		UIText2.text = shakeCount + "";
	}

	/// <summary>
	/// Sets Dancing and Idle to opposite values on the first child Animator of each arrayPenonton
	/// object. When the driver's animator is assigned, it gets SupirScript.randomNum as its Dancing
	/// integer, or an Idle trigger plus -1 when stopping.
	/// </summary>
	public void animateDanceAllPenumpang(bool _isDancing){
		//animate artist
		bool _isIdle;
		if (_isDancing) {
			_isIdle = false;
		} else {
			_isIdle = true;
		}

		foreach(GameObject g in mainScript.arrayPenonton){
			g.GetComponentInChildren<Animator> ().SetBool ("Dancing", _isDancing);
			g.GetComponentInChildren<Animator> ().SetBool ("Idle", _isIdle);
		}
		//animate supir
		if (mainScript.pakSupir.GetComponent<SupirScript> ().myAnimator) {
			if (_isDancing) {
				mainScript.pakSupir.GetComponent<SupirScript> ().myAnimator.SetInteger ("Dancing", mainScript.pakSupir.GetComponent<SupirScript> ().randomNum);
			} else {
				mainScript.pakSupir.GetComponent<SupirScript> ().myAnimator.SetTrigger ("Idle");
				mainScript.pakSupir.GetComponent<SupirScript> ().myAnimator.SetInteger ("Dancing", -1);
			}
		}
	}

}
