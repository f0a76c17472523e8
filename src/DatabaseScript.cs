/*
 * Holds the player's gold, stars, selected character and stage, and the upgrade prefab lists
 * loaded from Resources, and saves them to PlayerPrefs and to a JSON object that cloud text can
 * replace. Awake restores the saved JSON and character ID, then loads the character, stage, route
 * and penonton prefab lists keyed by characterID and stageID, and counts active routes into
 * penumpangMax. Start then builds the character multiplier once MainScript's character exists. The
 * income methods sum UpgradeGOManager values over the stage and route lists, and the spending
 * methods debit a currency only when the balance covers the cost. parseAndLoadDataFromCloud writes
 * cloud fields back into PlayerPrefs and then calls the local loaders, so both sides must use the
 * same keys and string formats.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.Purchasing;

/// <summary>
/// Must share a scene with a MainScript, because Awake finds it and calls into it straight away.
/// </summary>
public class DatabaseScript : MonoBehaviour
{
    [HideInInspector]
    public string GooglePlayerName;
    public bool playerUseLuckyPatcher;
    public int characterID, stageID;
    [HideInInspector]
    public float characterBonusMultiplier;
    /// <summary>
    /// Base value copied from the current character's popularitasDefault; updateCharacterStats
    /// rebuilds it on every call before adding the upgrade bonuses.
    /// </summary>
    float characterBonusMultiplierDefault;
    [HideInInspector]
    public List<int> arrayAchievementsUnlocked;
    /// <summary>
    /// One plus the number of route upgrades whose level is above zero, kept by updatePenumpangMax.
    /// The income methods multiply stage bonuses by it, and getGoldRata2Penumpang divides by it.
    /// </summary>
    public int penumpangMax;
    public long gold;
	public int stars;
    [HideInInspector]
    public int currentDate;
    [HideInInspector]
    public int currentMonth;
    [HideInInspector]
    public int currentYear;
    MainScript mainScript;
    [HideInInspector]
    public GameObject[] roomListArray;
    public List<GameObject> arrayGOPenonton = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> arrayGOUpgChar = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> arrayGOUpgStage = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> arrayGOUpgRoute = new List<GameObject>();
    /// <summary>
    /// In-memory copy of saved values under short keys (NgamDG, NgamDStr, NgamDKuc, NgamDCh,
    /// NgamDSt, SaveTime). Only saveDataGold writes it back to PlayerPrefs, and
    /// parseAndLoadDataFromCloud replaces it wholesale.
    /// </summary>
    public JSONObject JSONSaveFile = new JSONObject();
    /// <summary>
    /// Raw JSON text that parseAndLoadDataFromCloud parses. It has to be set before that method is
    /// called.
    /// </summary>
    [HideInInspector] public string cloudDataLoaded;

    /// <summary>
    /// Character 0 loads the unsuffixed folder, and any other ID appends the number, so characterID
    /// 2 reads "Prefabs/01UpgradeChar_2". Resources.LoadAll returns the prefab assets themselves,
    /// so myID and init act on those assets and not on instantiated copies. Each myID is the item's
    /// position in the load order.
    /// </summary>
    public void refreshCharacterDataArray() {
        arrayGOUpgChar.Clear();
        if ( characterID == 0 ) roomListArray = Resources.LoadAll<GameObject>("Prefabs/01UpgradeChar");
        else roomListArray = Resources.LoadAll<GameObject>("Prefabs/01UpgradeChar_" + characterID.ToString() );
        arrayGOUpgChar = roomListArray.ToList();
        for ( int i = 0; i < arrayGOUpgChar.Count; i++ ) {
            arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().myID = i;
            arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().init();
        }
    }
    /// <summary>
    /// Uses the same 0-or-suffix folder rule for both the stage list and the route list. It ends by
    /// recounting penumpangMax, because that count comes from the route list loaded here.
    /// </summary>
    public void refreshStageDataArray() {
        arrayGOUpgStage.Clear();
        if (stageID == 0) roomListArray = Resources.LoadAll<GameObject>("Prefabs/02UpgradeStage");
        else roomListArray = Resources.LoadAll<GameObject>("Prefabs/02UpgradeStage_" + stageID.ToString());
        arrayGOUpgStage = roomListArray.ToList();
        for ( int i = 0; i < arrayGOUpgStage.Count; i++ ) {
            arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().myID = i;
            arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().init();
        }
        arrayGOUpgRoute.Clear();
        // Route upgrade i lines up with penonton prefab i in the income methods, so both folders
        // need the same order.
        if (stageID == 0) roomListArray = Resources.LoadAll<GameObject>("Prefabs/03UpgradeRoute");
        else roomListArray = Resources.LoadAll<GameObject>("Prefabs/03UpgradeRoute_" + stageID.ToString());
        arrayGOUpgRoute = roomListArray.ToList();
        for (int i = 0; i < arrayGOUpgRoute.Count; i++) {
            arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().myID = i;
            arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().init();
        }

        updatePenumpangMax();
    }

    /// <summary>
    /// Unlike the other loaders, this one always appends stageID, so stage 0 reads
    /// "Prefabs/10_GOPenonton_0".
    /// </summary>
    public void refreshPenontonDataArray() {
        arrayGOPenonton.Clear();
        roomListArray = Resources.LoadAll<GameObject>("Prefabs/10_GOPenonton_" + stageID.ToString());
        arrayGOPenonton = roomListArray.ToList();
    }

    void Awake() {
        // This lookup has to come first, because fungsiGantiKarakter below and Start both go
        // through mainScript.
        mainScript = FindObjectOfType<MainScript>();
        //load save file
        if (PlayerPrefs.HasKey("NgamNonSaveDataJson")) {
            // The saved SaveTime is replaced with the current local time on every launch. The new
            // value reaches storage only the next time saveDataGold serializes the JSON.
            JSONSaveFile = new JSONObject(PlayerPrefs.GetString("NgamNonSaveDataJson"));
            if (JSONSaveFile.HasField("SaveTime")) {
                JSONSaveFile.SetField("SaveTime", DateTime.Now.ToString() );
            } else {
                JSONSaveFile.AddField("SaveTime", DateTime.Now.ToString());
            }
        }

        //karakter id ini untuk ganti "placeholder" apa yang dimainkan paling terakhir 
        if ( PlayerPrefs.HasKey("NgamNonDataCharID") ) {
            // The saved ID replaces the inspector value before any list loads, so the character
            // lists match the last played character.
            characterID = PlayerPrefs.GetInt("NgamNonDataCharID");
        }

        //cepet akses load charData upgrade array.
        refreshCharacterDataArray();
        // Runs after the character upgrade list for this ID has been loaded.
        mainScript.fungsiGantiKarakter(characterID);

        //cepet akses load stageData upgrade array.
        refreshStageDataArray();
        refreshPenontonDataArray();

        //update penumpangMax berdasarkan status stage
        updatePenumpangMax();

        // A fresh list on every Awake, so any earlier contents are thrown away.
        arrayAchievementsUnlocked = new List<int>();
		arrayAchievementsUnlocked.Add(0); //100
		arrayAchievementsUnlocked.Add(0); //500
		arrayAchievementsUnlocked.Add(0); //2000
		arrayAchievementsUnlocked.Add(0); //10rb
		arrayAchievementsUnlocked.Add(0); //50rb
		arrayAchievementsUnlocked.Add(0); //1juta
		arrayAchievementsUnlocked.Add(0); //4juta
		arrayAchievementsUnlocked.Add(0); //100jt
		arrayAchievementsUnlocked.Add(0); //1M
    }

	/// <summary>
	/// Unity calls Start after Awake, so the character chosen in Awake is in place when its default
	/// popularity is read here.
	/// </summary>
	void Start () {
		characterBonusMultiplier = mainScript.mainChar.GetComponent<CharacterScript>().popularitasDefault;
		characterBonusMultiplierDefault = mainScript.mainChar.GetComponent<CharacterScript>().popularitasDefault;
        updateCharacterStats();

        mainScript.theUI.updateUI();
    }

    /// <summary>
    /// Each character upgrade adds value times the sublevels bought so far, which is sublevel +
    /// sublevelMax*(level-1). Example: default 1, value 0.2, sublevelMax 5, level 2, sublevel 3
    /// gives 8 steps, so 1 + 1.6 = 2.6. The gold formulas use sublevel-1 instead.
    /// </summary>
    public void updateCharacterStats() {
        characterBonusMultiplierDefault = mainScript.mainChar.GetComponent<CharacterScript>().popularitasDefault;
		characterBonusMultiplier = characterBonusMultiplierDefault;
		for (int i = 0 ; i < arrayGOUpgChar.Count ; i++) {
			characterBonusMultiplier += arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().value * (arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().sublevel + arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().sublevelMax * (arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().level - 1));
		}
        // Kept to one decimal place. Math.Round's default midpoint rule rounds ties to the even
        // digit.
        characterBonusMultiplier = (float)Math.Round(characterBonusMultiplier , 1 );
    }

    //mentions how many active route
    public void updatePenumpangMax() {
        // Starts at 1 even when no route is active, so the divisor in getGoldRata2Penumpang is
        // never zero.
        penumpangMax = 1;
        for (int i = 0; i < arrayGOUpgRoute.Count; i++) {
            if ( arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().level > 0 ) {
                penumpangMax++;
            }
        }
    }

    /// <summary>
    /// Checks and spends in one step. With enough stars it subtracts the cost and returns true.
    /// Otherwise stars stay unchanged and the popup gets the shortfall, for example 2 when stars is
    /// 3 and the cost is 5. The true flag picks the stars variant of the popup.
    /// </summary>
    public bool checkStarsCukup( int _value ) {
        if (stars - _value < 0) {
            int diff = Mathf.Abs(stars - _value);
            print("ga cukup stars");
            mainScript.theUI.showPopupDuitKurang(diff, true);
            return false;
        }
        stars -= _value;
        return true;
    }

    /// <summary>
    /// Same check-then-debit as checkStarsCukup, but for gold. It shows the popup through a
    /// UIManager found at call time, and the false flag picks the gold variant.
    /// </summary>
    public bool checkDuitCukup( long _value ) {
        if ( gold - _value < 0 ) {
            long diff = (long) Mathf.Abs( gold - _value );
            print("ga cukup duit");
            FindObjectOfType<UIManager>().showPopupDuitKurang(diff , false);
            return false;
        }
        gold -= _value;
        return true;
    }

	/// <summary>
	/// Average gold per passenger. Stage upgrades count once per seat, route upgrades once. Here
	/// the upgrade term uses sublevel-1, so a freshly bought sublevel adds nothing. The average is
	/// rounded up. Example: 7 / 2 gives 4.
	/// </summary>
	public int getGoldRata2Penumpang() {
        // The 1 is a minimum base. Only upgrades with level above zero count. Route example: value
        // 3, level 1, sublevel 2 gives floor(3*1)=3, plus the matching penonton's
        // goldValueDefault.
        int goldReturn = 1;
        for ( int i = 0; i < arrayGOUpgStage.Count; i++ ) {
            if ( arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().level > 0 ) {
                goldReturn += penumpangMax * Mathf.FloorToInt(arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().value * (arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().sublevel - 1 + arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().sublevelMax * (arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().level - 1)));
            }
        }
        for ( int i = 0; i < arrayGOUpgRoute.Count; i++ ) {
            if ( arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().level > 0 ) {
                goldReturn += Mathf.FloorToInt(arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().value * (arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().sublevel - 1 + arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().sublevelMax * (arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().level - 1) ) );
                // Route index i also picks penonton prefab i, so arrayGOPenonton must have at
                // least as many entries as there are active routes.
                goldReturn += arrayGOPenonton[i].GetComponent<PenontonScript>().goldValueDefault;
            }
        }
        // Recounted just before it becomes the divisor. The stage loop above used the value that
        // was current when the method was entered.
        updatePenumpangMax();
        goldReturn = Mathf.CeilToInt( (float)goldReturn / penumpangMax );
        return goldReturn;
    }
    //total tarif setiap sekali isi
    public int getGoldTotalTarif() {
        // Same sum as getGoldRata2Penumpang but without the division, with penumpangMax recounted
        // first. Example: penumpangMax 3 and a stage upgrade with value 2, level 1, sublevel 4
        // give 3*floor(2*3)=18. A route upgrade with value 1, level 1, sublevel 2 and penonton
        // default 5 adds 1+5. The total is 1+18+6=25.
        int goldReturn = 1;//got 1 gold as default minimum.
        updatePenumpangMax();

        for (int i = 0; i < arrayGOUpgStage.Count; i++) {
            if (arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().level > 0) {
                goldReturn += penumpangMax * Mathf.FloorToInt(arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().value * (arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().sublevel - 1 + arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().sublevelMax * (arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().level - 1)));
            }
        }
        for (int i = 0; i < arrayGOUpgRoute.Count; i++) {
            if (arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().level > 0) {
                goldReturn += Mathf.FloorToInt(arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().value * (arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().sublevel - 1 + arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().sublevelMax * (arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().level - 1)));
                goldReturn += arrayGOPenonton[i].GetComponent<PenontonScript>().goldValueDefault;
            }
        }

        // Stored under a per-stage key so getGoldTotalAllTarif can add the other stage's last
        // total without loading its prefabs.
        PlayerPrefs.SetInt("NgamNonTotalTarif" + stageID.ToString(), goldReturn);
        return goldReturn;
    }
    //uang bis per menit
    public int getGoldPerMinute() {
        int goldReturn = 0;
        // One fill every five seconds gives twelve per minute, so a total of 25 yields 300.
        goldReturn = Mathf.CeilToInt( getGoldTotalTarif() * 12 );//didapat dari tarif sekali isi dikali 12 kali dalam semenit 5 detik sekali
        return goldReturn;
    }

    //total Tarif bus 1 dan 2
    public int getGoldTotalAllTarif() {
        // Only stages 0 and 1 are paired. Any other stageID returns just its own total. Example:
        // stage 0 totals 25 and the stored NgamNonTotalTarif1 is 40, giving 65.
        int goldReturn = 1;//got 1 gold as default minimum.

        goldReturn = getGoldTotalTarif();
        
        if (stageID == 0) {
            if ( PlayerPrefs.HasKey("NgamNonTotalTarif1") ) {
                goldReturn += PlayerPrefs.GetInt("NgamNonTotalTarif1");
            }
        }
        if (stageID == 1) {
            if ( PlayerPrefs.HasKey("NgamNonTotalTarif0") ) {
                goldReturn += PlayerPrefs.GetInt("NgamNonTotalTarif0");
            }
        }

        return goldReturn;
    }
    //uang bis per menit bus 1 dan 2
    public int getGoldPerMinuteAll() {
        int goldReturn = 0;
        // The combined total of both stages times twelve fills per minute.
        goldReturn = Mathf.CeilToInt(getGoldTotalAllTarif() * 12);//didapat dari tarif sekali isi dikali 12 kali dalam semenit 5 detik sekali
        return goldReturn;
    }

    //gold bakal disimpen di device biar kaga hilang
    public void saveDataGold() {
        // Writes gold and stars as plain PlayerPrefs strings and into the JSON, then serializes
        // the whole JSON. Fields that saveDataIAP puts into JSONSaveFile only reach storage when
        // this runs.
        string saveString = gold.ToString();
        PlayerPrefs.SetString("NgamNonDataGold", saveString);
        if (JSONSaveFile.HasField("NgamDG")) {
            JSONSaveFile.SetField("NgamDG", gold.ToString());
        } else {
            JSONSaveFile.AddField("NgamDG", gold.ToString());
        }

        string saveString2 = stars.ToString();
        PlayerPrefs.SetString("NgamNonDataRes", saveString2);
        if (JSONSaveFile.HasField("NgamDStr")) {
            JSONSaveFile.SetField("NgamDStr", saveString2 );
        } else {
            JSONSaveFile.AddField("NgamDStr", saveString2);
        }

        PlayerPrefs.SetString("NgamNonSaveDataJson", JSONSaveFile.ToString() );
    }
    //loaded saved gold
    public void loadDataGold() {
        // A missing key leaves the current value unchanged. A stored string that isn't an integer
        // makes Convert throw.
        if (PlayerPrefs.HasKey("NgamNonDataGold")) {
            string saveString = PlayerPrefs.GetString("NgamNonDataGold");
            gold = Convert.ToInt64(saveString);
        }
        if (PlayerPrefs.HasKey("NgamNonDataRes")) {
            string saveString = PlayerPrefs.GetString("NgamNonDataRes");
            stars = Convert.ToInt32(saveString);
        }
    }

    //save option mute config
    public void saveDataOption() {
        MainScript mainScript = FindObjectOfType<MainScript>();
        // Produces four values joined by "; ", for example "0; 1; 0; 0". loadDataOption reads them
        // back by position.
        string optionSetting = mainScript.theUI.musicMute.ToString();
        optionSetting = optionSetting + "; " + mainScript.theUI.soundMute.ToString();
        optionSetting = optionSetting + "; " + mainScript.theUI.vibrateMute.ToString();
        optionSetting = optionSetting + "; " + mainScript.theUI.vfxMute.ToString();
        PlayerPrefs.SetString("NgamNonDataOption", optionSetting);
    }
    //load option mute configs
    public void loadDataOption() {
        MainScript mainScript = FindObjectOfType<MainScript>();
        if (PlayerPrefs.HasKey("NgamNonDataOption")) {
            string optionSetting = PlayerPrefs.GetString("NgamNonDataOption");
            // Only the first character, ';', is used to split, so every piece after the first
            // keeps a leading space. Convert.ToInt32 accepts surrounding white space.
            string[] settingFiles = optionSetting.Split("; " [0]);

            mainScript.theUI.musicMute = Convert.ToInt32(settingFiles[0]);
            mainScript.theUI.soundMute = Convert.ToInt32(settingFiles[1]);
            mainScript.theUI.vibrateMute = Convert.ToInt32(settingFiles[2]);

            // Saves that hold only three values set vfxMute to 0.
            if ( settingFiles.Length > 3 ) {
                mainScript.theUI.vfxMute = Convert.ToInt32(settingFiles[3]);
            } else {
                mainScript.theUI.vfxMute = 0;
            }

            // Runs only after all four fields are assigned, so the sound and toggle views see the
            // complete setting.
            mainScript.theUI.refreshSoundsOption();
            mainScript.theUI.refreshToggleOption();
        }
    }

    public void saveDataWait() {
        MainScript mainScript = FindObjectOfType<MainScript>();
        // Three timers joined by "; ". loadDataWait reads them by position, so the order here must
        // match the order there.
        string saveString = mainScript.timerWaitTukangKendang.ToString();
        saveString = saveString + "; " + mainScript.timerWaitMasKendangAd.ToString();
        saveString = saveString + "; " + mainScript.timerActiveTukangKendang.ToString();
        PlayerPrefs.SetString("NgamNonDataWait", saveString);
    }
    public void loadDataWait() {
        MainScript mainScript = FindObjectOfType<MainScript>();
        if (PlayerPrefs.HasKey("NgamNonDataWait")) {
            string saveString = PlayerPrefs.GetString("NgamNonDataWait");
            string[] saveStrings = saveString.Split("; "[0]);
            mainScript.timerWaitTukangKendang = Convert.ToInt32(saveStrings[0]);
            mainScript.timerWaitMasKendangAd = Convert.ToInt32(saveStrings[1]);
            mainScript.timerActiveTukangKendang = Convert.ToInt32(saveStrings[2]);
        }
    }

    public void saveDataTime() {
        // Local time as minutes since the start of DateTime ticks. PlayerPrefs.Save writes to disk
        // at once instead of waiting for the usual flush.
        double inputInDouble = TimeSpan.FromTicks( DateTime.Now.Ticks ).TotalMinutes;
        string saveString = inputInDouble.ToString();
        PlayerPrefs.SetString("NgamNonDataTime", saveString );
        PlayerPrefs.Save();
    }
    public double loadDataTime() {
        double outputInDouble = 0;
        if ( PlayerPrefs.HasKey("NgamNonDataTime")) {
            string saveString = PlayerPrefs.GetString("NgamNonDataTime");
            outputInDouble = Convert.ToDouble( saveString );
        } else {
            // With no saved value this returns the current minutes, so subtracting it from now
            // gives about zero elapsed time.
            outputInDouble = TimeSpan.FromTicks(DateTime.Now.Ticks).TotalMinutes;
        }
        return outputInDouble;
    }

    public void saveDataIAP() {
        // The flag is written only while the object is active. An inactive object leaves any
        // earlier "1" in storage.
        if (mainScript.kucingKeberuntungan.activeInHierarchy) {
            PlayerPrefs.SetString("NgamNonDataKucingKeberuntungan", "1");
            if ( JSONSaveFile.HasField("NgamDKuc") ) {
                JSONSaveFile.SetField("NgamDKuc", "1");
            } else {
                JSONSaveFile.AddField("NgamDKuc", "1");
            }
        }
        //2018 02 08
        //main Chara Unlockables
        string unlockedString = string.Empty;
        // Writes one digit per character followed by "; ", in mainCharArray order. Unlocked,
        // locked, unlocked gives "1; 0; 1; ".
        for ( int i = 0; i < mainScript.mainCharArray.Count; i++ ) {
            //isUnlocked
            if ( mainScript.mainCharArray[i].GetComponent<CharacterScript>().isUnlocked ) {
                unlockedString += "1";
            } else {
                unlockedString += "0";
            }
            unlockedString += "; ";
        }
        PlayerPrefs.SetString("NgamNonDataMainCharUnlocked", unlockedString);
        if (JSONSaveFile.HasField("NgamDCh")) {
            JSONSaveFile.SetField("NgamDCh", unlockedString);
        } else {
            JSONSaveFile.AddField("NgamDCh", unlockedString);
        }

        //2018 02 08
        //stage Unlockables
        string unlockedString2 = string.Empty;
        // Same encoding for stages, read from each stage's BusScript.
        for (int i = 0; i < mainScript.mainStageArray.Count; i++) {
            //isUnlocked
            if ( mainScript.mainStageArray[i].GetComponent<BusScript>().isUnlocked) {
                unlockedString2 += "1";
            } else {
                unlockedString2 += "0";
            }
            unlockedString2 += "; ";
        }
        PlayerPrefs.SetString("NgamNonDataStageUnlocked", unlockedString2);
        if ( JSONSaveFile.HasField("NgamDSt") ) {
            JSONSaveFile.SetField("NgamDSt", unlockedString2);
        } else {
            JSONSaveFile.AddField("NgamDSt", unlockedString2);
        }
    }

    public void loadDataIAP() {
        // This can only switch the object on. A missing key or any value other than "1" leaves its
        // current state.
        if (PlayerPrefs.HasKey("NgamNonDataKucingKeberuntungan")) {
            if (PlayerPrefs.GetString("NgamNonDataKucingKeberuntungan") == "1") {
                mainScript.kucingKeberuntungan.SetActive(true);
            }
        }

        //2018 02 08
        //main Character
        if ( PlayerPrefs.HasKey("NgamNonDataMainCharUnlocked") ) {
            string unlockedString = PlayerPrefs.GetString("NgamNonDataMainCharUnlocked");
            // Splitting "1; 0; 1; " on ';' gives "1", " 0", " 1", " ", which is why Contains is
            // used instead of equality. Entries are read by index i, so the array order must match
            // the save. Any entry without "1" counts as locked.
            string[] unlockedStringArray = unlockedString.Split("; "[0]);
            for ( int i = 0; i < mainScript.mainCharArray.Count; i++ ) {
                if ( unlockedStringArray[i].Contains("1") ) {
                    mainScript.mainCharArray[i].GetComponent<CharacterScript>().isUnlocked = true;
                } else if (unlockedStringArray[i].Contains("0")) {
                    mainScript.mainCharArray[i].GetComponent<CharacterScript>().isUnlocked = false;
                } else {
                    mainScript.mainCharArray[i].GetComponent<CharacterScript>().isUnlocked = false;
                }
                
            }
        }

        //2018 02 08
        if (PlayerPrefs.HasKey("NgamNonDataStageUnlocked")) {
            string unlockedString = PlayerPrefs.GetString("NgamNonDataStageUnlocked");
            string[] unlockedStringArray = unlockedString.Split("; "[0]);
            for (int i = 0; i < mainScript.mainStageArray.Count; i++) {
                if (unlockedStringArray[i].Contains("1")) {
                    mainScript.mainStageArray[i].GetComponent<BusScript>().isUnlocked = true;
                } else if (unlockedStringArray[i].Contains("0")) {
                    mainScript.mainStageArray[i].GetComponent<BusScript>().isUnlocked = false;
                } else {
                    mainScript.mainStageArray[i].GetComponent<BusScript>().isUnlocked = false;
                }

            }
        }
    }

    /// <summary>
    /// Builds three lines: character, stage, route. Each line holds entries of "price; level;
    /// sublevel" joined by "_", for example "100; 1; 2_250; 0; 0". An empty list gives an empty
    /// line.
    /// </summary>
    public string getAllUpgradesDataToString() {
        string entrian = string.Empty;
        for (int i = 0; i < arrayGOUpgChar.Count; i++) {
            entrian = entrian + arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().price.ToString() + "; ";
            entrian = entrian + arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().level.ToString() + "; ";
            entrian = entrian + arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().sublevel.ToString();
            if (i < arrayGOUpgChar.Count - 1) entrian += "_";
        }

        entrian += "\n";
        for (int i = 0; i < arrayGOUpgStage.Count; i++) {
            entrian = entrian + arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().price.ToString() + "; ";
            entrian = entrian + arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().level.ToString() + "; ";
            entrian = entrian + arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().sublevel.ToString();
            if (i < arrayGOUpgStage.Count - 1) entrian += "_";
        }

        entrian += "\n";
        for (int i = 0; i < arrayGOUpgRoute.Count; i++) {
            entrian = entrian + arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().price.ToString() + "; ";
            entrian = entrian + arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().level.ToString() + "; ";
            entrian = entrian + arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().sublevel.ToString();
            if (i < arrayGOUpgRoute.Count - 1) entrian += "_";
        }
        return entrian;
    }

    public string getAllDataForCloudToString() {
        // Gold goes on the first line, followed by the three upgrade lines from
        // getAllUpgradesDataToString.
        string entrian = gold.ToString();
        entrian += "\n" + getAllUpgradesDataToString();
        return entrian;
    }

    public void parseAndLoadDataFromCloud() {
        // Replaces the in-memory JSON entirely, so local fields missing from the cloud text are
        // gone from JSONSaveFile after this line.
        JSONSaveFile = new JSONObject(cloudDataLoaded);

        if (!JSONSaveFile.HasField("NgamDG")) {
            mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupLoadCloudNoData"), LocalizationEditor.LEManager.GetLocString("btnOkFormal") );
            return;
        }

        //cloud timecheck
        if ( JSONSaveFile.HasField("TickTime") ) {
            // TickTime uses the same minute unit as saveDataTime. The quotes are stripped before
            // converting. A negative rounded difference means the save is newer than this device's
            // clock, and the load stops. Example: saved 1000.3 and now 1000.0 gives -0.3, which
            // rounds to zero and passes.
            double savTime = Convert.ToDouble(JSONSaveFile.GetField("TickTime").ToString().Replace("\"", string.Empty));
            double curTime = TimeSpan.FromTicks(DateTime.Now.Ticks).TotalMinutes;
            double difTime = Math.Round ( curTime - savTime );
            print("savTime= " + savTime);
            print("curTime= " + curTime);
            print("difTime= " + difTime);
            if ( difTime < 0 ) {
                mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupLoadCloudCheating"), LocalizationEditor.LEManager.GetLocString("btnOkFormal"));
                return;
            } 
        }


        // The success popup appears before any value is applied.
        mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupLoadCloudSuccess") + " " + JSONSaveFile.GetField("SaveTime").ToString(), "Manteb!");

        //save local first
        gold = Convert.ToInt64 ( JSONSaveFile.GetField("NgamDG").ToString().Replace("\"", string.Empty) );
        if ( JSONSaveFile.HasField("NgamDStr") ) {
            stars = Convert.ToInt32(JSONSaveFile.GetField("NgamDStr").ToString().Replace("\"", string.Empty));
        }

        //load all upg gomanager
        for (int i = 0; i < JSONSaveFile.keys.Count; i++) {
            if (JSONSaveFile.keys[i].Contains("UpgGOManager")) {
                PlayerPrefs.SetString(JSONSaveFile.keys[i], JSONSaveFile.GetField(JSONSaveFile.keys[i]).ToString().Replace("\"", string.Empty));
            }
        }
        for (int i = 0; i < arrayGOUpgChar.Count; i++) {
            arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().loadFromDatabase();
        }
        for (int i = 0; i < arrayGOUpgStage.Count; i++) {
            arrayGOUpgStage[i].GetComponent<UpgradeGOManager>().loadFromDatabase();
        }

        //reset penon manager
        for ( int i = 0; i < mainScript.arrayPenonton.Count; i++ ) {
            if ( mainScript.arrayPenonton[i] != null ) {
                mainScript.arrayPenonton[i].GetComponent<PenontonScript>().fungsiSelesaiForceRemove(false);
            }
        }
        mainScript.arrayPenonton.Clear();
        for (int i = 0; i < arrayGOUpgRoute.Count; i++) {
            arrayGOUpgRoute[i].GetComponent<UpgradeGOManager>().loadFromDatabase();
        }

        updatePenumpangMax();
        // Both of the first two penonton use route 0, then each later one uses i-1. A penumpangMax
        // of 3 gives routes 0, 0, 1.
        for (int i = 0; i < penumpangMax; i++) {
            int rute = i - 1;
            if (rute < 0) rute = 0;
            mainScript.addPenonton(rute);
        }

        //2018 02 08
        if ( JSONSaveFile.HasField("NgamDKuc") ) {
            PlayerPrefs.SetString("NgamNonDataKucingKeberuntungan", JSONSaveFile.GetField("NgamDKuc").ToString().Replace("\"", string.Empty) );
        }

        if (JSONSaveFile.HasField("NgamDCh")) {
            PlayerPrefs.SetString("NgamNonDataMainCharUnlocked", JSONSaveFile.GetField("NgamDCh").ToString().Replace("\"", string.Empty));
            mainScript.isNewChar = false;
        }

        if (JSONSaveFile.HasField("NgamDSt")) {
            PlayerPrefs.SetString("NgamNonDataStageUnlocked", JSONSaveFile.GetField("NgamDSt").ToString().Replace("\"", string.Empty));
            mainScript.isNewStage = false;
        }
        // Called after all three unlock keys have been written.
        loadDataIAP();

        //2018-01-30 - tambakan
        if (JSONSaveFile.HasField("NgamDDailyCol")) {
            // Once at least seven daily rewards have been collected, the TV flag is set and the
            // bus re-checks whether its TV is available.
            PlayerPrefs.SetInt("NgamNonDataDailyLongRewardCollected", Convert.ToInt32(JSONSaveFile.GetField("NgamDDailyCol").ToString().Replace("\"", string.Empty)));
            mainScript.theUI.UIPopupDailyReward.GetComponent<PopupDailyReward>().updateUI();
            if (PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected") >= 7) {
                PlayerPrefs.SetInt("NgamNonDataTV", 1);
                mainScript.mainBus.GetComponent<BusScript>().checkTVAvailable();

            }
        }
        if (JSONSaveFile.HasField("NgamDWheel")) {
            PlayerPrefs.SetString("NgamNonDataWheelOfFortune", JSONSaveFile.GetField("NgamDWheel").ToString().Replace("\"", string.Empty));
        }
        if (JSONSaveFile.HasField("NgamDDayRew")) {
            PlayerPrefs.SetString("NgamNonDataDailyLongReward", JSONSaveFile.GetField("NgamDDayRew").ToString().Replace("\"", string.Empty));
        }
        
        //do the ui update.
        mainScript.theUI.updateUI();
        mainScript.mainChar.GetComponent<CharacterScript>().refreshUpgradeVisuals();
        mainScript.mainBus.GetComponent<BusScript>().updateTextureLevel();
    }

    public void saveDataUpgradeLevels() { }
    public void loadDataUpgradeLevels() { }

    /// <summary>
    /// Does nothing in mini-game mode. Otherwise it saves gold, stars and the JSON, the timers and
    /// the options. It does not save time or unlocks.
    /// </summary>
    public void saveAllData () {
        if (mainScript.theUI.miniGameManager.isMiniGameMode) {
            return;
        }

        saveDataGold();
        saveDataWait();
        saveDataOption();
    }

    public string getGoldInString() {
        return formatNumber(gold);
    }

    /// <summary>
    /// Picks the largest power-of-thousand unit that fits, divides by it and formats with "##.#"
    /// plus a localized suffix. So 1500 gives "1.5" plus satuanNol3, 2000 gives "2" plus
    /// satuanNol3, 12345678 gives "12.3" plus satuanNol6, and 999 stays "999". A negative input
    /// gets "-" added back in front.
    /// </summary>
    public string formatNumber( long _numberInt ) {
        // input Milyaran/ekstrimModeMiliaran, Trilyun/dashModeTriliun, Kuadriliun/supersonicMode, Kuantiliun, Sekstiliun, Septiliun/kuantumMode, 
        string returnString = string.Empty;
        // Converting to double before negating means even long.MinValue can be made positive
        // without integer overflow.
        double numb = _numberInt;
        bool negativeIn = false;
        if ( numb < 0 ) {
            negativeIn = true;
            numb *= -1;
        }
        // A long tops out near 9.2e18, so this branch shows at most about 9.2 before the
        // satuanNol18 suffix.
        if (numb >= 1000000000000000000L ) { //18
            returnString = (numb / 1000000000000000000).ToString("##.#") + " " + LocalizationEditor.LEManager.GetLocString("satuanNol18");
        } else if ( numb >= 1000000000000000) { //15
            returnString = (numb / 1000000000000000).ToString("##.#") + " " + LocalizationEditor.LEManager.GetLocString("satuanNol15");
        } else if ( numb >= 1000000000000 ) { //12
            returnString = (numb / 1000000000000).ToString("##.#") + " " + LocalizationEditor.LEManager.GetLocString("satuanNol12");
        } else if ( numb >= 1000000000 ) { //9
            returnString = (numb / 1000000000).ToString("##.#") + " " + LocalizationEditor.LEManager.GetLocString("satuanNol9");
        } else if (numb >= 1000000) { //6
            returnString = (numb / 1000000).ToString("##.#") + " " + LocalizationEditor.LEManager.GetLocString("satuanNol6");
        } else if ( numb >= 1000 ) { //3
            returnString = (numb / 1000).ToString("##.#") + " " + LocalizationEditor.LEManager.GetLocString("satuanNol3");
        } else {
            returnString = numb.ToString();
        }
        if ( negativeIn ) {
            return "-" + returnString;
        } 
        return returnString;
    }

}
