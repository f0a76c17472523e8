/*
 * Shows a row of reward tokens and lets the player claim today's. setTodaysReward moves a
 * PlayerPrefs counter forward. updateUI reads that counter and a claimed flag, marks the tokens,
 * gives each token a reference to this popup and wires the claim button. Claiming sets the flag,
 * copies it into the save JSON, grants the token's prize, refreshes the marks and closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupDailyReward : MonoBehaviour {
	public int currentRewardCollected;
	public GameObject popupPrize;
	public Transform contentGO;
	public GameObject toolTips;
	public GameObject imgBaru;
	public AudioClip claimedSound;

	private bool isClaimed;

	/// <summary>
	/// Each call moves the collected count forward by one; a fresh save starts below the first
	/// token, so the first day's is token 0. Past 30 the reward is marked claimed and nothing more
	/// is given.
	/// </summary>
	public void setTodaysReward(){
		if (PlayerPrefs.GetInt ("NgamNonDataDailyLongRewardCollected") > 30) {
			PlayerPrefs.SetString ("NgamNonDataDailyLongReward", "1");
			updateUI ();
			return;
		}
		isClaimed = false;
		if (!PlayerPrefs.HasKey ("NgamNonDataDailyLongRewardCollected")) {
			PlayerPrefs.SetInt ("NgamNonDataDailyLongRewardCollected", -1);
		}
		currentRewardCollected = PlayerPrefs.GetInt ("NgamNonDataDailyLongRewardCollected");
		PlayerPrefs.SetInt ("NgamNonDataDailyLongRewardCollected", currentRewardCollected + 1);
		updateUI ();
	}
	public void updateUI()
	{
		// A flag of "0" shows both new markers and "1" hides them; any other value leaves
		// isClaimed and the markers as they were.
		if (PlayerPrefs.GetString ("NgamNonDataDailyLongReward") == "0") {
			isClaimed = false;
			FindObjectOfType<UIManager> ().btnDailyRewards.transform.FindChild ("icon_new").gameObject.SetActive(true);
			imgBaru.SetActive (true);
		} else if (PlayerPrefs.GetString ("NgamNonDataDailyLongReward") == "1") {
			isClaimed = true;
			FindObjectOfType<UIManager> ().btnDailyRewards.transform.FindChild ("icon_new").gameObject.SetActive(false);
			imgBaru.SetActive (false);
		}
		currentRewardCollected = PlayerPrefs.GetInt ("NgamNonDataDailyLongRewardCollected");
		for (int i = 0; i < contentGO.childCount; i++) {
			contentGO.GetChild (i).GetComponent<PopupDailyRewardToken> ().popupDailyReward = this;
			
			// Tokens below the counter get the claimed mark. Each later token is cleared, and then
			// today's token, at the counter's index, is marked again if claimed: with counter 3
			// and a claim made, tokens 0 to 3 end up marked. If unclaimed, the new marker moves
			// onto today's token instead.
			if (i < currentRewardCollected) {
				contentGO.GetChild (i).FindChild ("img_claim").gameObject.SetActive (true);
			} else {
				contentGO.GetChild (i).FindChild ("img_claim").gameObject.SetActive (false);
				if (isClaimed) {
					contentGO.GetChild (currentRewardCollected).FindChild ("img_claim").gameObject.SetActive (true);
				} else {
					imgBaru.GetComponent<RectTransform> ().position = contentGO.GetChild (currentRewardCollected).GetComponent<RectTransform> ().position;
					transform.FindChild("btn_claim").GetComponent<Button> ().interactable = true;
					// Clearing listeners first leaves one claim handler, even though this runs for
					// every remaining token and on every refresh.
					transform.FindChild ("btn_claim").GetComponent<Button> ().onClick.RemoveAllListeners ();
					transform.FindChild ("btn_claim").GetComponent<Button> ().onClick.AddListener (() => {
						PlayerPrefs.SetString ("NgamNonDataDailyLongReward", "1");
						// The save JSON gets the same flag, updating the field if it exists and
						// adding it if not.
						if(FindObjectOfType<DatabaseScript>().JSONSaveFile.HasField("NgamDDayRew")){
							FindObjectOfType<DatabaseScript>().JSONSaveFile.SetField("NgamDDayRew", PlayerPrefs.GetString("NgamNonDataDailyLongReward"));
						}else{
							FindObjectOfType<DatabaseScript>().JSONSaveFile.AddField("NgamDDayRew", PlayerPrefs.GetString("NgamNonDataDailyLongReward"));
						}
						contentGO.GetChild(currentRewardCollected).GetComponent<PopupDailyRewardToken> ().claimThisReward ();
						transform.FindChild("btn_claim").GetComponent<Button> ().interactable = false;
						isClaimed = true;
						updateUI();
						gameObject.SetActive (false);
						FindObjectOfType<SoundEffectsHelper> ().MakeSound (claimedSound);
					});
				}
			}
		}
	}
}
