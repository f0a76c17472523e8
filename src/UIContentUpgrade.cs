/*
 * Drives one row of an upgrade shop list, reading and changing the upgrade state held by an
 * UpgradeGOManager on the linked object. Awake caches the row's child widgets by name, and Start
 * links the manager and wires the button. On a click, fungsiUpgrade checks the cost, raises
 * sublevel or level, triggers scene effects and popups, advances a mission by tab, and saves.
 * updateMyUI rebuilds the row's texts, badges and button state from the manager, and also writes
 * back to it in two cases (a free first purchase and levels of 5 or more). upgradeTab picks which
 * branch runs: 1 refreshes the character, 2 the bus, and 3 the audience objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class UIContentUpgrade : MonoBehaviour {

	public int ID;
	public GameObject sourceGO; // upgradegomanager
	[HideInInspector] public UpgradeGOManager sourceGOScript;
	/// <summary>
	/// Copied from the manager in Start. Only the values 1, 2 and 3 select a branch in either
	/// method.
	/// </summary>
	int upgradeTab;

	//stuffs
	Text txt_name;
	Text txt_des;
	Text txt_level;
	Text txt_price;
	Text txt_labelBtn;
	Image icon;
	GameObject icon_new;
	GameObject icon_baru;
	Button btn_upgrade;
	MainScript mainScript;

	/// <summary>
	/// The child names must match the prefab, or the lookup gives null and the first use throws.
	/// These references are needed by Start and updateMyUI.
	/// </summary>
	void Awake(){
		mainScript = FindObjectOfType(typeof(MainScript)) as MainScript;
		txt_name = transform.FindChild("txt_name").GetComponent<Text>();
		txt_des = transform.FindChild("txt_des").GetComponent<Text>();
		txt_level = transform.FindChild("txt_lvl").GetComponent<Text>();
		txt_price = transform.FindChild("btn_upgrade").FindChild("txt_price").GetComponent<Text>();
		txt_labelBtn = transform.FindChild("btn_upgrade").FindChild("Text").GetComponent<Text>();
		icon = transform.FindChild("icon").GetComponent<Image>();
		icon_new = transform.FindChild("icon_new").gameObject;
		icon_baru = transform.FindChild("icon_baru").gameObject;
		btn_upgrade = transform.FindChild("btn_upgrade").GetComponent<Button>();
	}
	// Use this for initialization
	void Start () {
		// sourceGO has to be assigned before Start. Until this runs, updateMyUI returns at once
		// because sourceGOScript is null.
		sourceGOScript = sourceGO.GetComponent<UpgradeGOManager>();
		upgradeTab = sourceGOScript.upgradeTab;
		if(sourceGOScript.myIcon != null){
			icon.sprite = sourceGOScript.myIcon;
		}
		btn_upgrade.onClick.AddListener(()=>{fungsiUpgrade();});
		updateMyUI();
		// Running the achievement check at start lets an item that is already at max report its
		// achievement without another click.
		cekMyAchievements();
	}

	public void fungsiUpgrade(){
		// The stars path applies only to the level-up step (sublevel at max), and there only
		// priceForUnlocking counts. Any other step costs gold of price plus priceForUnlocking. A
		// failed check ends the click with no change.
		if(sourceGOScript.unlockLevelWithStars){
			if(sourceGOScript.sublevel >= sourceGOScript.sublevelMax){
				if(!mainScript.Database.checkStarsCukup((int)sourceGOScript.priceForUnlocking)){
					return;
				}
			}
			else if(!mainScript.Database.checkDuitCukup(sourceGOScript.price + sourceGOScript.priceForUnlocking)){
				return;
			}
		}
		else 
		if(!mainScript.Database.checkDuitCukup(sourceGOScript.price + sourceGOScript.priceForUnlocking)){
			return;
		}
		//bagian othernya
		mainScript.theUI.showNotifGeneric("upgrade success", 5.0f);
		mainScript.soundManager.MakeSound(mainScript.soundManager.upgradeSound);
		// Each click raises sublevel until it reaches sublevelMax. The click after that raises the
		// level and sets sublevel back to 1. Example: level 2 at sublevel 3 of 3 becomes level 3
		// at sublevel 1.
		if(sourceGOScript.sublevel < sourceGOScript.sublevelMax){
			sourceGOScript.sublevel++;
			if(upgradeTab == 1){
				mainScript.mainChar.GetComponent<CharacterScript>().refreshUpgradeVisuals();
			}
		}else{
			//udah max lvl
			sourceGOScript.justUpgraded = true;
			// Because of this reset, a row at level 5 or higher with sublevelMax 1 (set in
			// updateMyUI) levels up on every click.
			sourceGOScript.sublevel = 1;
			sourceGOScript.level += 1;
			cekMyAchievements();
			if(upgradeTab==1){
				mainScript.mainChar.GetComponent<CharacterScript>().refreshUpgradeVisuals();
				mainScript.mainChar.GetComponent<CharacterScript>().showUpgradeEffect();
				LeanTween.delayedCall(3f, ()=>{mainScript.theUI.showPopupGeneric(sourceGOScript.nama + " " + LocalizationEditor.LEManager.GetLocString("popupNewItemChar"), "Manteb!");});
				mainScript.theUI.hideUpgradeUI();
				mainScript.theUI.refreshToggleTabSprites();
			}
			if(upgradeTab==2){
				mainScript.mainBus.GetComponent<BusScript>().updateTextureLevel();
				LeanTween.delayedCall(3f, ()=>{mainScript.theUI.showPopupGeneric(sourceGOScript.nama + " " +  LocalizationEditor.LEManager.GetLocString("popupNewItemStage"), "Manteb!");});
				mainScript.theUI.hideUpgradeUI();
				mainScript.theUI.refreshToggleTabSprites();
			}
			if(upgradeTab==3){
				// Level 1 here means the item was just bought. Room for the audience grows by
				// penumpangMax minus 2. For example, a penumpangMax of 5 adds 3 audience members.
				if(sourceGOScript.level == 1){
					if(sourceGOScript.gratisan){
						sourceGOScript.gratisan = false;
					}
					mainScript.Database.updatePenumpangMax();
					mainScript.addPenonton(mainScript.Database.penumpangMax - 2); //2 bawaan dari database
					LeanTween.delayedCall(3f, ()=>{mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupNewItemPenonton") + " " + sourceGOScript.nama, "Manteb!");});
					mainScript.theUI.hideUpgradeUI();
					mainScript.theUI.refreshToggleTabSprites();
					// Buying "Alun-alun" also sets entry 3 if it is still unset. Each entry is set
					// to 1 once, so a report is sent only the first time.
					if(sourceGOScript.nama == "Pabrik" && mainScript.Database.arrayAchievementsUnlocked[3] == 0){
						mainScript.Database.arrayAchievementsUnlocked[3] = 1;
						Social.ReportProgress("ACHIEVEMENT_ID_3", 100.0, (bool success) => {
							if(success){
								print("achievement sukses");
							}
						});
					}
					if(sourceGOScript.nama == "Alun-alun"){
						if(mainScript.Database.arrayAchievementsUnlocked[4] == 0){
							mainScript.Database.arrayAchievementsUnlocked[4] = 1;
							Social.ReportProgress("ACHIEVEMENT_ID_4", 100.0, (bool success) => {
								if(success){
									print("achievement sukses");
								}
							});
						}
						//ngecek apa udah 2 penonton
						if(mainScript.Database.arrayAchievementsUnlocked[3] == 0){
							mainScript.Database.arrayAchievementsUnlocked[3] = 1;
							Social.ReportProgress("ACHIEVEMENT_ID_3", 100.0, (bool success) => {
								if(success){
									print("achievement sukses");
								}
							});
						}
					}
				}else{
					// level was raised above, so level-1 indexes the entry for the level just
					// reached. For example, reaching level 2 reads fiturUnlock[1].
					LeanTween.delayedCall(3f, ()=>{mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupNewItemPenontonBaru") + "\n" + sourceGOScript.fiturUnlock[(sourceGOScript.level-1)], "Manteb!");});
					mainScript.theUI.hideUpgradeUI();
					mainScript.theUI.refreshToggleTabSprites();
				}
				//tampilin efek upgrade semua anaknya
				for(int i = 0; i < mainScript.arrayPenonton.Count; ++i){
					if(mainScript.arrayPenonton[i].GetComponent<PenontonScript>().myID == sourceGOScript.myID){
						mainScript.arrayPenonton[i].GetComponent<PenontonScript>().showUpgradeEffect();
					}
				}
			}
			// A cloud save happens only on a level-up. Sublevel steps are saved to the local
			// database through saveToDatabase below.
			mainScript.theUI.saveDataToCloud();
		}
		// The price is recomputed after the level or sublevel changes, so the row and the saved
		// data show the cost of the next step.
		sourceGOScript.updateUpgradePrice();

		//mission
		if(upgradeTab == 1){
			mainScript.Database.updateCharacterStats(); //optional untuk ini
			mainScript.theUI.missionManager.progressMissionID(4);
		}else if(upgradeTab == 2){
			mainScript.theUI.missionManager.progressMissionID(5);
		}else if(upgradeTab == 3){
			mainScript.theUI.missionManager.progressMissionID(6);
		}
		//update ui
		mainScript.theUI.updateUI();
		sourceGOScript.saveToDatabase();
	}

	public void updateMyUI(){
		if(sourceGOScript == null) return;
		txt_name.text = sourceGOScript.nama;
		// The level suffix appears only for items that have more than one level and have been
		// bought.
		if(sourceGOScript.levelMax > 1 && sourceGOScript.level > 0){
			txt_name.text = sourceGOScript.nama + " Lv." +sourceGOScript.level;
		}
		txt_des.text = sourceGOScript.deskripsiDefault;
		txt_price.text = mainScript.Database.formatNumber(sourceGOScript.price+sourceGOScript.priceForUnlocking);

		//set icon ke default
		btn_upgrade.transform.FindChild("icon").GetComponent<MultipleImage>().setImageID(0);
		if(sourceGOScript.level <= 0){ //beli pertama sih
			txt_labelBtn.text = LocalizationEditor.LEManager.GetLocString("btnUpgradeBuy");
			txt_level.text = string.Empty;
			//kalo gratisan, price bakal jd 0
			if(sourceGOScript.gratisan){
				// This sets the manager's prices to zero, which also makes the checks in
				// fungsiUpgrade pass for a free first purchase.
				sourceGOScript.priceForUnlocking = sourceGOScript.price = 0;
			}
		}else{ //tidak beli pertama
			if(sourceGOScript.level >= 5)
				sourceGOScript.sublevelMax = 1; 
			txt_labelBtn.text = LocalizationEditor.LEManager.GetLocString("btnUpgrade");
			txt_level.text = "(" +sourceGOScript.sublevel + "/" +  sourceGOScript.sublevelMax + ")";
			// At full level and sublevel, the click listener from Start is removed and the button
			// is disabled.
			if(sourceGOScript.level >= sourceGOScript.levelMax && sourceGOScript.sublevel >= sourceGOScript.sublevelMax){
				txt_labelBtn.text = "Max";
				txt_price.text = string.Empty;
				txt_level.text = string.Empty;
				btn_upgrade.transform.FindChild("icon").gameObject.SetActive(false);
				btn_upgrade.onClick.RemoveAllListeners();
				btn_upgrade.interactable = false;
			}
		}
			
		//deskripsi default ditambah sub deskripsi sesuai upgradetab
		if(upgradeTab == 1){
			txt_des.text = txt_des.text +"\n"+  LocalizationEditor.LEManager.GetLocString("textTambahPopularitas") +" "+ mainScript.Database.characterBonusMultiplier + " -> " + (mainScript.Database.characterBonusMultiplier + sourceGOScript.value).ToString();
		}else if(upgradeTab == 2){
			txt_des.text = txt_des.text  +"\n" +  LocalizationEditor.LEManager.GetLocString("textTambahTarifPenontonA") + " + " + sourceGOScript.value.ToString();
		}else if(upgradeTab == 3){
			if(sourceGOScript.level < sourceGOScript.levelMax){
				if(sourceGOScript.sublevel >= sourceGOScript.sublevelMax){
					// fiturUnlock[level] names the item that the next level-up will unlock. This
					// is one index ahead of the popup in fungsiUpgrade.
					txt_des.text =  LocalizationEditor.LEManager.GetLocString("popupNewItemPenontonBaru") + ": "  + sourceGOScript.fiturUnlock[sourceGOScript.level];
				}else{
					txt_des.text =  LocalizationEditor.LEManager.GetLocString("textTambahTarifPenontonB") + " " + sourceGOScript.nama + " + " + sourceGOScript.value.ToString();
				}
			}else{
				if(sourceGOScript.sublevel >= sourceGOScript.sublevelMax){
					txt_des.text = "Max";
				}else{
					txt_des.text = LocalizationEditor.LEManager.GetLocString("textTambahTarifPenontonB") + " " + sourceGOScript.nama + " + " + sourceGOScript.value.ToString();;
				}
			}
		}


		//change display
		btn_upgrade.gameObject.SetActive(true);
		// The free label replaces the formatted number whenever the combined price is zero or
		// less.
		if(sourceGOScript.price+sourceGOScript.priceForUnlocking <= 0){
			txt_price.text = LocalizationEditor.LEManager.GetLocString("labelFree");
		}


		// The badge compares the gold price with gold even on rows paid in stars.
		if(sourceGOScript.price+sourceGOScript.priceForUnlocking <= mainScript.Database.gold){
			//notif new
			icon_new.SetActive(true);
		}else{
			icon_new.SetActive(false);
		}
		//notif new upgrade
		if(sourceGOScript.sublevel >= sourceGOScript.sublevelMax){
			icon_baru.SetActive(true);
			if(sourceGOScript.unlockLevelWithStars){
				txt_price.text = mainScript.Database.formatNumber(sourceGOScript.priceForUnlocking);
				btn_upgrade.transform.FindChild("icon").GetComponent<MultipleImage>().setImageID(1);
			}
		}else{
			icon_baru.SetActive(false);
		}

		if(sourceGOScript.reqToUnlockFromPreviousUpdate > 0 && sourceGOScript.upgradeTab == 3){
			// For audience rows, the previous entry in arrayGOUpgRoute (myID - 1) must reach the
			// required level. For example, with a requirement of 3 and the previous item at level
			// 2, the button is hidden and the requirement text replaces the description.
			if(mainScript.Database.arrayGOUpgRoute[sourceGOScript.myID - 1].GetComponent<UpgradeGOManager>().level < sourceGOScript.reqToUnlockFromPreviousUpdate){ //kalo upgrade sebelumnya masih kurang level
				txt_des.text = LocalizationEditor.LEManager.GetLocString("textRequiredLevelAudience") + sourceGOScript.reqToUnlockFromPreviousUpdate.ToString();
				btn_upgrade.gameObject.SetActive(false);
				icon_new.SetActive(false);
			}
		}

		//kalo max lvl, ga bisa upgrade apa-apa lagi
		if(sourceGOScript.level >= sourceGOScript.levelMax && sourceGOScript.sublevel >= sourceGOScript.sublevelMax){
			txt_des.text = "max upgrade";
			icon_new.SetActive(false);
			icon_baru.SetActive(false);
		}
	}

	/// <summary>
	/// Only tab 1 rows named "Les Vocal" or "Nyalon" at levelMax set achievement entries 6 and 7. A
	/// value of 0 in the array means the entry is unset, and each entry is reported only once.
	/// </summary>
	public void cekMyAchievements(){
		if(sourceGOScript.upgradeTab == 1){
			//ngecek apa udah lv 10 les vocal sama nyalon
			if(sourceGOScript.level >= sourceGOScript.levelMax && sourceGOScript.nama == "Les Vocal"){
				if(mainScript.Database.arrayAchievementsUnlocked[6] == 0){
					mainScript.Database.arrayAchievementsUnlocked[6] = 1;
					Social.ReportProgress("ACHIEVEMENT_ID_6", 100.0, (bool success) => {
						if(success){
							print("achievement sukses");
						}
					});
				}
			}
			if(sourceGOScript.level >= sourceGOScript.levelMax && sourceGOScript.nama == "Nyalon"){
				if(mainScript.Database.arrayAchievementsUnlocked[7] == 0){
					mainScript.Database.arrayAchievementsUnlocked[7] = 1;
					Social.ReportProgress("ACHIEVEMENT_ID_7", 100.0, (bool success) => {
						if(success){
							print("achievement sukses");
						}
					});
				}
			}
		}
	}
}
