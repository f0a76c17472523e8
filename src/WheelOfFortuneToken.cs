/*
 * One prize on the wheel: claiming it opens the manager's prize popup and adds stars or gold, with
 * gold scaled by the character bonus multiplier. The popup then shows the amount and this token's
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelOfFortuneToken : MonoBehaviour {

	public bool isStar;
	public bool isCoin;
	public int value;

	[HideInInspector]
	public WheelOfFortuneManager wheelOfFortuneManager;

	MainScript mainScript;
	void Awake () {
		mainScript = FindObjectOfType<MainScript> ();

	}

	public void claimThisReward (){
		
		wheelOfFortuneManager.popupPrize.SetActive (true);
		mainScript.giveBounceEffect (wheelOfFortuneManager.popupPrize, 1.1f);

		if (isStar) {
			mainScript.addStars (value);
			wheelOfFortuneManager.popupPrize.transform.FindChild ("txt_prize").GetComponent<Text> ().text = value.ToString () + " " + LocalizationEditor.LEManager.GetLocString ("labelStars");
		}

		// If both flags are set, both rewards are granted, and the coin text replaces the star
		// text.
		if (isCoin) {
			// Example: a value of 100 with a multiplier of 1.5 grants 150 gold.
			int myValue = Mathf.RoundToInt (value * mainScript.Database.characterBonusMultiplier);
			mainScript.addGold (myValue);
			wheelOfFortuneManager.popupPrize.transform.FindChild ("txt_prize").GetComponent<Text> ().text = mainScript.Database.formatNumber (myValue);
		}

		wheelOfFortuneManager.popupPrize.transform.FindChild ("icon_prize").GetComponent<Image> ().sprite = GetComponent<Image>().sprite;

	}

}
