/*
 * Runs a prize wheel: spinTheWheel sets a random speed, and Update turns the wheel each frame
 * while that speed decays. calculateRewardGet then snaps the wheel to the nearest of eight
 * 45-degree slots and shows the claim button. claimReward hides the panel and lets the child token
 * in that slot grant its prize. Start links each child WheelOfFortuneToken back to this manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class WheelOfFortuneManager : MonoBehaviour {

	public GameObject rotatingWheel;
	public GameObject btnSpin;
	public GameObject btnClaim;
	public GameObject btnIklan;
	public GameObject particleStart;
	public GameObject particleStartGlow;
	public GameObject particleTraill;
	public GameObject popupPrize;

	bool isSpinning;

	MainScript mainScript;
	float speed = 10;

	int rewardID;


	void Start () {

		mainScript = FindObjectOfType<MainScript> ();
		reset ();
		Transform roda = rotatingWheel.transform;
		for (int i = 0; i < roda.childCount; i++) {
			if (roda.GetChild (i).GetComponent<WheelOfFortuneToken> () != null) {
				roda.GetChild (i).GetComponent<WheelOfFortuneToken> ().wheelOfFortuneManager = this;
			}
		}
	}


	void OnEnable(){
		FindObjectOfType<MainScript>().giveBounceEffect (this.gameObject, 1.1f);

		LeanTween.delayedCall (0.5f, () => {
			particleStart.SetActive(true);
			particleStartGlow.SetActive(true);
		});

	}

	public void reset () {
		btnSpin.SetActive (true);
		btnClaim.SetActive (false);
		isSpinning = false;

		rotatingWheel.transform.localEulerAngles = Vector3.zero;
	}
	

	void Update () {
		if (isSpinning) {
			// Speed falls by 3% each frame, so it drops below 0.1 after about 280 frames from a
			// start of 500, or about 295 frames from 800.
			rotatingWheel.transform.localEulerAngles = new Vector3 (0, 0, rotatingWheel.transform.eulerAngles.z + speed);
			speed *= 0.97f;

			if (speed < 0.1f) {
				speed = 0f;
				isSpinning = false;
				calculateRewardGet ();
				particleTraill.SetActive (false);

			}
		}
	}

	public void spinTheWheel () {
		isSpinning = true;
		// Speed starts between 500 and 800 degrees per frame, and both ends can occur because
		// Random.value can return 0 or 1.
		speed = 500 + Mathf.RoundToInt (Random.value * 300);
		btnSpin.SetActive (false);

		particleStart.GetComponent<ParticleSystem>().Stop();
		particleStartGlow.SetActive (false);

		particleTraill.SetActive(true);

		// Marks the wheel as used in PlayerPrefs and copies that flag into the JSON save file
		// under a different key.
		PlayerPrefs.SetString ("NgamNonDataWheelOfFortune", "1");
		if (FindObjectOfType<DatabaseScript>().JSONSaveFile.HasField("NgamDWheel")) {
			FindObjectOfType<DatabaseScript>().JSONSaveFile.SetField("NgamDWheel", PlayerPrefs.GetString("NgamNonDataWheelOfFortune"));
		} else {
			FindObjectOfType<DatabaseScript>().JSONSaveFile.AddField("NgamDWheel", PlayerPrefs.GetString("NgamNonDataWheelOfFortune"));
		}
	}

	public void calculateRewardGet(){
		float rot = rotatingWheel.transform.localEulerAngles.z;

		// Example: z of 200 gives 200/45 = 4.44, which rounds to slot 4 at 180 degrees; any z
		// above 337.5 rounds to 8 and wraps to slot 0.
		rewardID = Mathf.RoundToInt (rot / 45f);
		if (rewardID >= 8) {
			rewardID = 0;
		}

		int closestTarget = 45 * rewardID;


		print ("rotationPos= " + rot + " closestTarget= " + closestTarget);

		LeanTween.rotateLocal (rotatingWheel, new Vector3 (0, 0, closestTarget), 0.8f).setEase(LeanTweenType.easeOutBack);

		btnClaim.SetActive (true);

		particleStart.GetComponent <ParticleSystem> ().Play ();
		particleStartGlow.SetActive (true);

		// Clearing the listeners first keeps repeated spins from stacking several ad handlers on
		// the button.
		btnIklan.GetComponent<Button> ().onClick.RemoveAllListeners ();
		btnIklan.GetComponent<Button> ().onClick.AddListener (() => {
			ShowRewardedAd ();
		});
	}

	public void claimReward () {
		print ("fungsi claim reward " + rewardID);

		gameObject.SetActive (false);

		// The slot index is also used as the child index, so the wheel's children must follow slot
		// order, with a token at each index.
		GameObject prize = rotatingWheel.transform.GetChild (rewardID).gameObject;
		prize.GetComponent<WheelOfFortuneToken>().claimThisReward ();

		reset ();

	}

	public void ShowRewardedAd () {
		
		btnIklan.SetActive (false);

		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		} else {
			mainScript.theUI.showNotifGeneric (LocalizationEditor.LEManager.GetLocString ("popupFailShowingAd"), 5);

		}
	}

	void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			// Only a fully watched ad brings back the spin button; a skipped or failed ad leaves
			// the claim button in place.
			setReward ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			mainScript.theUI.showNotifGeneric (LocalizationEditor.LEManager.GetLocString ("popupFailShowingAd"), 5);
			break;
		}
	}

	void setReward () {
		btnClaim.SetActive (false);
		btnSpin.SetActive (true);
	}

}
