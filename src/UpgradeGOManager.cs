/*
 * Tracks one upgrade's price, level and sublevel, and stores them in PlayerPrefs under a key built
 * from the upgrade tab, the ID and either the character or the stage ID. It also copies the same
 * text into the database's JSON save file. init must run first: it finds MainScript and builds
 * saveKey, which loadFromDatabase and saveToDatabase both depend on. It then resets the data when
 * the level is zero and refreshes the localized text and the unlock price. updateUpgradePrice and
 * updatePriceForUnlocking derive prices from these fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeGOManager : MonoBehaviour {

	public int upgradeTab;

	[HideInInspector]
	public int myID;

	public Sprite myIcon;

	public string nama;
	public string deskripsiDefault;

	public string NamaLocalizedID;

	public float value;

	public bool gratisan;

	public long price;
	public int priceBase;
	public float priceDivider;
	public long priceForUnlocking;

	public int level;
	public int levelBase;
	public List<string> fiturUnlock = new List<string> ();
	public List<string> fiturUnlockLocalizeID = new List<string> ();
	public int levelMax;

	public int sublevel;
	public int sublevelMax;
	public int sublevelMaxDefault;

	public bool unlockLevelWithStars;

	public int reqToUnlockFromPreviousUpdate;

	public bool justUpgraded;

	string savedDataText;
	MainScript mainScript;
	string saveKey;

	void Awake ()
	{
	}

	public void updateLocalized ()
	{
		
		if (LocalizationEditor.LEManager.GetLocString (NamaLocalizedID) != null) {
			nama = LocalizationEditor.LEManager.GetLocString (NamaLocalizedID);

			if (LocalizationEditor.LEManager.GetLocString (NamaLocalizedID + "Des") != null) {
				deskripsiDefault = LocalizationEditor.LEManager.GetLocString (NamaLocalizedID + "Des");
			}
		}
		// fiturUnlock needs at least as many entries as fiturUnlockLocalizeID, and each entry is
		// overwritten with whatever the lookup returns.
		for (int i = 0; i < fiturUnlockLocalizeID.Count; i++) {
			fiturUnlock [i] = LocalizationEditor.LEManager.GetLocString (fiturUnlockLocalizeID [i]);
		}
	}


	public void init ()
	{
		mainScript = FindObjectOfType<MainScript> ();

		if (upgradeTab == 1) {
			// Tab 1 keys include the character ID, while the other tabs add the stage ID only when
			// it is nonzero, so stage 0 uses the shorter key.
			saveKey = "UpgGOManager" + upgradeTab.ToString () + myID.ToString () + mainScript.Database.characterID.ToString ();
		} else if (upgradeTab == 2) {
			if (mainScript.Database.stageID == 0) {
				saveKey = "UpgGOManager" + upgradeTab.ToString () + myID.ToString ();
			} else {
				saveKey = "UpgGOManager" + upgradeTab.ToString () + myID.ToString () + mainScript.Database.stageID.ToString ();
			}
		} else {
			if (mainScript.Database.stageID == 0) {
				saveKey = "UpgGOManager" + upgradeTab.ToString () + myID.ToString ();
			} else {
				saveKey = "UpgGOManager" + upgradeTab.ToString () + myID.ToString () + mainScript.Database.stageID.ToString ();
			}
		}
	
		loadFromDatabase ();

		if (level == 0) {
			resetMyData ();
		}


		updateLocalized ();
		updatePriceForUnlocking ();
	}

	public void loadFromDatabase ()
	{
		if (PlayerPrefs.HasKey (saveKey)) {
			string savedData = PlayerPrefs.GetString (saveKey);
			// Splits on ';' only, so each field after the first keeps a leading space, which the
			// Convert calls accept; the field order matches saveToDatabase.
			string[] sData = savedData.Split ("; " [0]);

			price = System.Convert.ToInt64 (sData [0]);
			level = System.Convert.ToInt32 (sData [1]);
			sublevel = System.Convert.ToInt32 (sData [2]);
		}

		else {
			resetMyData ();
		}

	}


	public void saveToDatabase ()
	{
		savedDataText = string.Empty;

		savedDataText += price.ToString () + "; ";
		savedDataText += level.ToString () + "; ";
		savedDataText += sublevel.ToString ();

		PlayerPrefs.SetString (saveKey, savedDataText);

		// ngambil JSONsaveFile nya bwt simpen value nya jg
		JSONObject allDataCharacter = mainScript.Database.JSONSaveFile;
		if (allDataCharacter.HasField (saveKey)) {
			allDataCharacter.SetField (saveKey, savedDataText);
		} else {
			allDataCharacter.AddField (saveKey, savedDataText);
		}

	}


	public void updateUpgradePrice ()
	{
		int priceIncreasePerLevel = priceBase;


		// Example: sublevel 2, sublevelMax 5 and level 3 give 2 + 5*2 = 12 steps; with
		// priceDivider 0.5 and priceBase 100, the price rises by 12*50 = 600.
		int sublevelProgress = (sublevel + (sublevelMax * (level - 1)));
		double newPrice = price + (sublevelProgress * (priceDivider * priceIncreasePerLevel));

		price = (long)newPrice;

		if (price <= 0) {
			price = priceBase;
		}
		updatePriceForUnlocking ();  
	}


	public void updatePriceForUnlocking ()
	{ 
		priceForUnlocking = 0;
		if (upgradeTab == 1) {
			if (level <= 0) {
				priceForUnlocking = priceBase * 2;
			} else if (sublevel == sublevelMax) {
				priceForUnlocking = (long)(price * 1.5f);
			}
		} else {
			if (level <= 0) {
				priceForUnlocking = priceBase * 9;
			} else if (sublevel == sublevelMax) {
				priceForUnlocking = (long)(price * 1.5f);
			}
		}

		// A star unlock replaces the coin price: myID 1 at level 2 gives (2+2)*(3*2) = 24.
		if (unlockLevelWithStars) {
			priceForUnlocking = (2 + level) * ((3) * (1 + myID));
		} 
	}
  

	/// <summary>
	/// Restores the base values; pass false to skip the save, which otherwise needs the saveKey and
	/// MainScript set by init.
	/// </summary>
	public void resetMyData (bool _saveData = true)
	{
		price = priceBase;
		level = levelBase;
		sublevelMax = sublevelMaxDefault;

		sublevel = 1;
		if (level == 0) {
			sublevel = sublevelMax;

		}


		priceForUnlocking = 0;
		if (_saveData) {
			saveToDatabase ();
		}
	}
}
