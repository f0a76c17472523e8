/*
 * Builds one in-app purchase entry in the shop and applies the reward once a purchase succeeds.
 * Awake caches the name, description and buy button children and finds the scene's MainScript.
 * Start then calls refreshContent, which sets the localized texts from iapID and isNotConsumable
 * and decides whether the buy button shows. The fungsiSukses methods are the success handlers.
 * They grant stars, gold, the cat object, the arisan flag or the Ramadan stage and character, then
 * save, sync to the cloud and close the popup. They also write the state that refreshContent later
 * reads to hide buttons for goods already owned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIContentIAP : MonoBehaviour {

	private Text txt_name;

	public int iapID;
	public bool isNotConsumable;
	public int hargaIAP;
	public int multiplierHari;
	/// <summary>
	/// Gold granted by a consumable purchase. When multiplierHari is above zero, refreshContent
	/// overwrites it, so for those items any value set in the inspector is ignored.
	/// </summary>
	public long goldGet;
	public bool isStar;

	public int starGet;


	private Text txt_des;
	private Button btn_upgrade;



	private MainScript mainScript;
	// Use this for initialization


	void Awake() {
		// Every lookup in Awake fails with a NullReferenceException if the MainScript or a named
		// child is missing.
		mainScript = (MainScript)GameObject.FindObjectOfType(typeof(MainScript));

		txt_name = transform.FindChild ("txt_name").GetComponent<Text>();

		txt_des = transform.FindChild ("txt_des").GetComponent<Text>();
		btn_upgrade = transform.FindChild ("btn_upgrade").GetComponent<Button>();

	}

	/// <summary>
	/// refreshContent runs in Start rather than Awake because Unity calls every Start after every
	/// Awake, so mainScript's data is ready by then.
	/// </summary>
	void Start(){
		refreshContent();
	}



	/// <summary>
	/// Looks the label up by name on each call instead of using the cached txt_name, so it also
	/// works before Awake has run.
	/// </summary>
	public void updateTitle(string _content){
		transform.FindChild ("txt_name").GetComponent<Text>().text = _content;
	}

	public void updatePrize(string _currency){
		transform.FindChild ("btn_upgrade").FindChild ("txt_price").GetComponent<Text> ().text = _currency;
	}




	public void refreshContent(){
		// Non-consumables are shown only for iapID 1 and 2; any other id leaves the texts
		// unchanged.
		if (isNotConsumable) {
			if(iapID == 1){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelKucingKeberuntungan");
				txt_des.text = LocalizationEditor.LEManager.GetLocString("labelDesIAPKucing");
				// The cat's active state doubles as the "owned" flag, and fungsiSuksesKucing sets
				// it.
				if(mainScript.kucingKeberuntungan.activeInHierarchy){
					btn_upgrade.gameObject.SetActive (false);
				}
			}
			else if(iapID == 2){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelArisanJitu");
				txt_des.text = LocalizationEditor.LEManager.GetLocString("labelDesIAPArisan");
				// fungsiSuksesArisanJitu writes this pref.
				if(PlayerPrefs.GetInt("NgamNonDataArisanJitu") == 1){
					btn_upgrade.gameObject.SetActive (false);
				}
			}
		}
		else {
			if(iapID == 1){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelDuitSegar") + " A";
			}
			if(iapID == 2){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelDuitSegar") + " B";
			}
			if(iapID == 3){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelDuitSegar") + " C";
			}
			if(iapID == 4){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelDuitNonstop") + " A";
			}	
			if(iapID == 5){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelDuitNonstop") + " B";
			}	
			if(iapID == 6){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelDuitNonstop") + " C";
			}	
			
			// Worked example for a timed pack: with 50 gold per minute and multiplierHari 2,
			// goldGet is 50 × (1440 × 2) = 144000. 1440 is the number of minutes in a day.
			if(multiplierHari > 0){
				goldGet = (long)((long)mainScript.Database.getGoldPerMinute() * (1440 * multiplierHari) * 1f);
				txt_des.text = multiplierHari.ToString() +" " +LocalizationEditor.LEManager.GetLocString("labelDesIAPNonstop") +" " +mainScript.Database.formatNumber(goldGet);
			} else {
				txt_des.text = LocalizationEditor.LEManager.GetLocString("labelDesIAPSegar") +" " +mainScript.Database.formatNumber(goldGet);
			}

			// For ids 7 to 9 the name and description set above are replaced by the star-pack
			// texts.
			if(iapID == 7){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelPaketBintang") + " A";
				txt_des.text = LocalizationEditor.LEManager.GetLocString("labelDesIAPBintang") +" " +mainScript.Database.formatNumber(starGet);
			}

			if(iapID == 8){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelPaketBintang") + " B";
				txt_des.text = LocalizationEditor.LEManager.GetLocString("labelDesIAPBintang") +" " +mainScript.Database.formatNumber(starGet);
			}

			if(iapID == 9){
				txt_name.text = LocalizationEditor.LEManager.GetLocString("labelPaketBintang") + " C";
				txt_des.text = LocalizationEditor.LEManager.GetLocString("labelDesIAPBintang") +" " +mainScript.Database.formatNumber(starGet);
			}

		}

		// The buy button, and the optional txt_active child, are hidden when the player's
		// playerUseLuckyPatcher flag is set or the NgamNonCheckOnline pref is 0. The pref also
		// counts as 0 when it was never stored.
		if (mainScript.Database.playerUseLuckyPatcher || PlayerPrefs.GetInt("NgamNonCheckOnline") == 0) {
			btn_upgrade.gameObject.SetActive (false);

			if (transform.FindChild ("txt_active") != null) {
				transform.FindChild ("txt_active").gameObject.SetActive (false);
			}
		} 

		// This step runs after the hide check above, so the button for non-consumable id 3 ends up
		// visible even when that check has hidden it.
		if (isNotConsumable) {
			if (iapID == 3) {
				btn_upgrade.gameObject.SetActive (true);
			}

		}



	}

	/// <summary>
	/// Success handler for consumables. isStar picks between star and gold rewards, and only one of
	/// the two is ever granted. Gold data is saved either way.
	/// </summary>
	public void fungsiSukses(){
		if (isStar) {
			mainScript.theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString("popupIAPStars") +" " + mainScript.Database.formatNumber(starGet), "Manteb!");
			mainScript.addStars(starGet);
			mainScript.theUI.updateUI();
		} else {
			mainScript.theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString("popupIAPCoins") +" " + mainScript.Database.formatNumber(goldGet), "Manteb!");
			mainScript.addGold(goldGet);
			mainScript.theUI.updateUIGold();
		}

		mainScript.Database.saveDataGold();
		mainScript.theUI.saveDataToCloud ();
		mainScript.theUI.UIPopupIAP.SetActive (false);
		mainScript.soundManager.MakeSound (mainScript.soundManager.upgradeSound);

		Firebase.Analytics.FirebaseAnalytics.LogEvent("beli_iap_success",
			new Firebase.Analytics.Parameter("current_char_in_use", mainScript.Database.characterID),
				new Firebase.Analytics.Parameter("current_popularitas", mainScript.Database.characterBonusMultiplier),
			new Firebase.Analytics.Parameter("current_total_tarif", mainScript.Database.getGoldTotalTarif()));
	}

	public void fungsiSuksesKucing(){
		
		// Setting the cat active is what later makes refreshContent hide the buy button for iapID
		// 1.
		mainScript.theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString("popupIAPKucing"), "Manteb!");
			mainScript.theUI.hideUpgradeUI();
		mainScript.kucingKeberuntungan.SetActive (true);
	
		
		mainScript.Database.saveDataIAP();
		mainScript.theUI.saveDataToCloud ();
		mainScript.theUI.UIPopupIAP.SetActive (false);
		mainScript.soundManager.MakeSound (mainScript.soundManager.upgradeSound);
	}


	public void fungsiSuksesArisanJitu(){
		

		mainScript.theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString("popupIAPArisan"), "Manteb!");
		mainScript.theUI.hideUpgradeUI();
		
		// refreshContent checks this flag to hide the arisan buy button.
		PlayerPrefs.SetInt ("NgamNonDataArisanJitu", 1);
		mainScript.theUI.saveDataToCloud ();
		mainScript.theUI.UIPopupIAP.SetActive (false);
		mainScript.soundManager.MakeSound (mainScript.soundManager.upgradeSound);
	}

	public void fungsiSuksesRamadan(){
		
		
		mainScript.theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString("popupIAPArisan"), "Manteb!");
		mainScript.theUI.hideUpgradeUI();
		
		PlayerPrefs.SetInt ("NgamNonDataIAPRamadan", 1);
		// Unlocks stage index 3 and character index 4, then switches the player to both.
		// mainStageArray and mainCharArray must hold at least 4 and 5 entries.
		mainScript.mainStageArray [3].GetComponent<BusScript> ().isUnlocked = true;
		mainScript.isNewStage = true;
		mainScript.Database.stageID = 3;
		mainScript.refreshCurrentStage ();

		mainScript.mainCharArray [4].GetComponent<CharacterScript> ().isUnlocked = true;
		mainScript.isNewChar = true;
		mainScript.fungsiGantiKarakter (4);

		mainScript.Database.saveDataIAP();
		mainScript.theUI.saveDataToCloud ();
		mainScript.theUI.btnIconPaketRamadan.SetActive (false);
		mainScript.theUI.UIPopupPaketRamadan.SetActive (false);
		mainScript.soundManager.MakeSound (mainScript.soundManager.upgradeSound);
	}




}
