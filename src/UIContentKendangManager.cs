/*
 * Runs the button that lets the player watch a rewarded video to call the drummer. A click opens
 * the shared yes/no popup, and its OK button plays the ad. A finished ad goes to setReward, which
 * starts the drummer and sets a wait timer on MainScript. updateButton hides this whole object
 * while the drummer is active or that wait timer is above zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;
public class UIContentKendangManager : MonoBehaviour {
	private Text txt_level;


	private Button btn_upgrade;

	private MainScript mainScript;

	void Awake() {
		mainScript = (MainScript)GameObject.FindObjectOfType(typeof(MainScript));

		btn_upgrade = transform.FindChild ("btn_upgrade").GetComponent<Button>();
		btn_upgrade.onClick.AddListener(() =>
			{
				mainScript.theUI.UIPopupYesNo.SetActive(true);
				mainScript.giveBounceEffect(mainScript.theUI.UIPopupYesNo, 1.1f);
				mainScript.theUI.UIPopupYesNo.transform.FindChild ("txt_content").GetComponent<Text> ().text = LocalizationEditor.LEManager.GetLocString("popupPercepatKendangIklan");

				// The yes/no popup is shared by several screens, so old OK handlers are cleared
				// first. Otherwise a single click would also run another screen's action.
				mainScript.theUI.UIPopupYesNo.transform.FindChild ("btn_ok").GetComponent<Button> ().onClick.RemoveAllListeners ();
				mainScript.theUI.UIPopupYesNo.transform.FindChild ("btn_ok").GetComponent<Button> ().onClick.AddListener (() => {
					mainScript.soundManager.makeButtonSound ();

					ShowRewardedAd();

					mainScript.theUI.UIPopupYesNo.SetActive (false);


				});
			}
		);


		txt_level = btn_upgrade.transform.FindChild ("txt_lvl").GetComponent<Text>();


		updateButton ();
	}


	/// <summary>
	/// setReward is the reward for a finished ad. It sets the ad wait timer to 600, which keeps the
	/// button hidden until MainScript counts the timer down to zero or below.
	/// </summary>
	private void setReward(){
		mainScript.timerWaitMasKendangAd = 600.0f;

		mainScript.setupTukangKendang(120.0f, true);
		// Gives a mission point only when the active mission has ID 3.
		if(mainScript.theUI.missionManager.currentActiveMissionToken.ID == 3){
			mainScript.theUI.missionManager.addPoint(1);
		}
		updateTimeUI ();
		
		mainScript.Database.saveDataWait();
	}

	private void updateButton(){
		
		if (mainScript.tukangKendang.activeInHierarchy) {
			gameObject.SetActive (false);
		} else {
			gameObject.SetActive (true);
			if(mainScript.timerWaitMasKendangAd > 0.0f)
				gameObject.SetActive (false);
		}
	}

	public void updateTimeUI(){
		
		// The label shows timerWaitTukangKendang, a different timer from the ad wait timer that
		// updateButton checks.
		txt_level.text = mainScript.theUI.formatToHHMMSS (mainScript.timerWaitTukangKendang);

		updateButton ();
		
	}

	public void ShowRewardedAd(){
		if (Advertisement.IsReady ("rewardedVideo")){
			var options = new ShowOptions{resultCallback = HandleShowResult};
			Advertisement.Show("rewardedVideo", options);
		}
		else {
			mainScript.theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString("popupFailShowingAd"), LocalizationEditor.LEManager.GetLocString("btnOkFormal"));
		}
	}
	
	/// <summary>
	/// setReward runs only for Finished. A skipped ad grants nothing, and a failed ad shows the
	/// same popup as an ad that was not ready.
	/// </summary>
	private void HandleShowResult (ShowResult result){
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			setReward();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			mainScript.theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString("popupFailShowingAd"), LocalizationEditor.LEManager.GetLocString("btnOkFormal"));
			break;
		}
	}


}
