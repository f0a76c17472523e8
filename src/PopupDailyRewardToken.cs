/*
 * Works out one daily token's prize and tooltip text in Awake and grants the prize in
 * claimThisReward. Regular tokens pay coins. Special ones, chosen by prizeNameID, set a TV flag,
 * unlock a character or pay a coin amount. popupDailyReward is assigned by
 * PopupDailyReward.updateUI, and both the tooltip and the claim need it.
 */
using UnityEngine;
using UnityEngine.UI;
using LocalizationEditor;

public class PopupDailyRewardToken : MonoBehaviour {
	public int prizeMultiplier;
	public int prizeCoin;

	public bool specialPrize;
	public string prizeNameID;
	[HideInInspector]
	public string description;

	[HideInInspector]
	public PopupDailyReward popupDailyReward;
	private MainScript mainScript;

	void Awake(){
		mainScript = FindObjectOfType<MainScript> ();
		if (specialPrize) {
			if (prizeNameID == "tv") {
				description = LEManager.GetLocString("labelDailyRewardTokenTV");
			}
			if (prizeNameID == "duit14") {
				// Both coin specials pay the all-source gold per minute times a fixed factor,
				// truncated to int. The amount is fixed here in Awake, so a later change in gold
				// rate leaves it as it is.
				prizeCoin = (int)(mainScript.Database.getGoldPerMinuteAll () * 432.00003f);
				description = LEManager.GetLocString("labelDailyRewardTokenNonstop") + mainScript.Database.formatNumber(prizeCoin);
			}
			if (prizeNameID == "duit21") {
				prizeCoin = (int)(mainScript.Database.getGoldPerMinuteAll () * 432.00003f);
				description = LEManager.GetLocString("labelDailyRewardTokenNonstop") + mainScript.Database.formatNumber(prizeCoin);
			}
			if (prizeNameID == "mbakorea") {
				description = LEManager.GetLocString("labelDailyRewardTokenMbaKorea");
			}
		} else {
			// Regular prize is getGoldTotalTarif() × 100 × prizeMultiplier; for 50 and a
			// multiplier of 3 that is 15000 coins.
			prizeCoin = mainScript.Database.getGoldTotalTarif () * 100 * prizeMultiplier;
			description = LEManager.GetLocString("labelDailyRewardTokenCoin") + mainScript.Database.formatNumber (prizeCoin);
		}
		GetComponent<Button> ().onClick.RemoveAllListeners ();
		GetComponent<Button> ().onClick.AddListener (() => {
			showMyTooltips();
			mainScript.soundManager.makeButtonSound ();
			mainScript.giveBounceEffect(gameObject, 1.1f);
		});
	}

	/// <summary>
	/// Each branch grants its prize and opens popupPrize with a bounce and its text. The TV branch
	/// saves a PlayerPrefs flag and has the bus recheck, and the character branch unlocks
	/// mainCharArray[3] and saves. An unmatched special id grants nothing, and the claim then only
	/// copies this token's sprite.
	/// </summary>
	public void claimThisReward(){
		if (specialPrize) {
			if (prizeNameID == "tv") {
				print ("dapet tv");
				PlayerPrefs.SetInt ("NgamNonDataTV", 1);
				mainScript.mainBus.GetComponent<BusScript> ().checkTVAvailable ();
				popupDailyReward.popupPrize.SetActive (true);
				mainScript.giveBounceEffect (popupDailyReward.popupPrize, 1.1f);
				popupDailyReward.popupPrize.transform.FindChild ("txt_prize").GetComponent<Text> ().text = "TV";
			}
			if (prizeNameID == "duit14") {
				mainScript.addGold (prizeCoin);
				popupDailyReward.popupPrize.SetActive (true);
				mainScript.giveBounceEffect (popupDailyReward.popupPrize, 1.1f);
				popupDailyReward.popupPrize.transform.FindChild ("txt_prize").GetComponent<Text> ().text = mainScript.Database.formatNumber(prizeCoin);
			}
			if (prizeNameID == "duit21") {
				mainScript.addGold (prizeCoin);
				popupDailyReward.popupPrize.SetActive (true);
				mainScript.giveBounceEffect (popupDailyReward.popupPrize, 1.1f);
				popupDailyReward.popupPrize.transform.FindChild ("txt_prize").GetComponent<Text> ().text = mainScript.Database.formatNumber(prizeCoin);
			}
			if (prizeNameID == "mbakorea") {
				print ("dapet mba korea");
				mainScript.mainCharArray [3].GetComponent<CharacterScript> ().isUnlocked = true;
				mainScript.Database.saveDataIAP ();
				popupDailyReward.popupPrize.SetActive (true);
				mainScript.giveBounceEffect (popupDailyReward.popupPrize, 1.1f);
				popupDailyReward.popupPrize.transform.FindChild ("txt_prize").GetComponent<Text> ().text = "MBA KOREA";
			}
		} else {
			mainScript.addGold (prizeCoin);
			popupDailyReward.popupPrize.SetActive (true);
			mainScript.giveBounceEffect (popupDailyReward.popupPrize, 1.1f);
			popupDailyReward.popupPrize.transform.FindChild ("txt_prize").GetComponent<Text> ().text = mainScript.Database.formatNumber(prizeCoin);
		}
		popupDailyReward.popupPrize.transform.FindChild ("icon_prize").GetComponent<Image> ().sprite = GetComponent<Image> ().sprite;
	}

	public void showMyTooltips(){
		popupDailyReward.toolTips.SetActive (true);
		popupDailyReward.toolTips.GetComponentInChildren<Text> ().text = description;
		Vector3 tooltipsPos = GetComponent<RectTransform> ().position;
		// Keeps the tooltip's world x between −0.2 and 0.2; a token at x 0.5 puts it at 0.2.
		if (tooltipsPos.x < -0.2f) {
			tooltipsPos.x = -0.2f;
		}else if (tooltipsPos.x > 0.2f) {
			tooltipsPos.x = 0.2f;
		}
		popupDailyReward.toolTips.GetComponent<RectTransform> ().position = tooltipsPos;
	}
}
