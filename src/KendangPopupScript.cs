/*
 * Shows a rewarded video ad through Unity Ads and grants the reward through MainScript, advancing
 * mission 3, only when the ad reports Finished. If no ad is ready or showing fails, a generic
 * popup is shown instead.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class KendangPopupScript : MonoBehaviour {

	MainScript mainScript;

	void Awake()
	{
		mainScript=FindObjectOfType<MainScript>();
	}

	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady ("rewardedVideo")) 
		{
			// The callback runs after the ad closes, by which time this popup has already been
			// hidden.
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);

			//close this popup
			gameObject.SetActive(false);
		} else {
			mainScript.theUI.showPopupGeneric("Gagal memuat iklan, mungkin koneksi kamu bermasalah atau iklan sedang tidak tersedia","Oke");
		}
	}

	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			//give reward
			setReward ();

			break;
		// Skipping gives no reward and shows no message.
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");

			mainScript.theUI.showPopupGeneric("Gagal memuat iklan, mungkin koneksi kamu bermasalah atau iklan sedang tidak tersedia","Oke");
			break;
		}
	}

	void setReward()
	{
		// 120 and true are passed unchanged to setupTukangKendang, which defines their meaning.
		mainScript.setupTukangKendang(120,true);

		mainScript.theUI.missionManager.progressMissionID(3);
	}
}
