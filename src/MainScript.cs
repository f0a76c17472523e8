/*
 * Runs the main scene of a bus busking game as a MonoBehaviour that sits beside a DatabaseScript
 * and talks to a UIManager. On start it checks first-run and daily PlayerPrefs flags, builds the
 * current character and stage bus, loads saved data, and pays out gold for the time the app was
 * closed. It then restores the drummer and arisan box timers. While playing, fungsiShaking turns
 * each performance beat into satisfaction for every spectator and fills a fever meter; Update
 * drains that meter once fever is on. Coroutines poll a server for the latest version, the event
 * hour and the date, which open popups and the cat bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Firebase.Messaging;
using System;

public class MainScript : MonoBehaviour {
	/// <summary>
	/// Holds one bus object per stage; refreshCurrentStage turns on only the one at
	/// Database.stageID.
	/// </summary>
	public List<GameObject> mainStageArray;
	public GameObject mainBus;
	public Transform containerPosPenonton;
	/// <summary>
	/// Holds one character object per character id; index 4 is also read as the character tied to
	/// the dated package in CheckServerDate.
	/// </summary>
	public List<GameObject> mainCharArray;
	public GameObject mainChar;
	public GameObject tukangKendang;
	public GameObject pakSupir;
	public GameObject boxArisan;
	public GameObject kucingKeberuntungan;
	public GameObject kucingKeberuntunganEvent;
	public GameObject GOVfx;
	public GameObject prefabLike;
	public TutorialScript tutorialScript;
	public KecoaManager kecoaManager;
	/// <summary>
	/// Fever meter. It fills by 1.5 / feverTimerDivider per shake and, while feverMode is on,
	/// drains by one per second in Update.
	/// </summary>
	public float feverTimer;
	public float feverTimerMax;
	public bool feverMode;
	public float feverModeMultiplier;
	/// <summary>
	/// Grows by 0.5 each time fever starts, so every later fill takes longer: 1.5 per shake at
	/// first, then 1.0, then 0.75.
	/// </summary>
	public float feverTimerDivider = 1f;
	/// <summary>
	/// Seconds before the arisan box shows; resetTimerArisan sets it to 90.
	/// </summary>
	public float timerArisan;
	public float timerWaitMasKendangAd;
	/// <summary>
	/// Seconds until the drummer may return; setupTukangKendang and waitNextTukangKendang set it to
	/// 7200.
	/// </summary>
	public float timerWaitTukangKendang;
	/// <summary>
	/// Seconds of drumming left; while above zero, shakes get tukangKendangMultiplier and addGold
	/// adds to hasilKendangan.
	/// </summary>
	public float timerActiveTukangKendang;
	public float tukangKendangMultiplier;
	/// <summary>
	/// Gold earned through addGold during the current drumming, cleared to zero by
	/// setupTukangKendang.
	/// </summary>
	public long hasilKendangan;
	public SoundEffectsHelper soundManager;

	[HideInInspector]
	public int frameAnimation01;
	[HideInInspector]
	public DatabaseScript Database;
	[HideInInspector]
	public UIManager theUI;
	/// <summary>
	/// Seat objects under the current bus's ContainerPosPenonton, rebuilt on each stage refresh;
	/// addPenonton picks from them at random.
	/// </summary>
	public List<GameObject> arraySeat = new List<GameObject>();
	/// <summary>
	/// Live spectators that the shake multiplier and the animation toggles walk over;
	/// refreshCurrentStage force-removes and clears them.
	/// </summary>
	public List<GameObject> arrayPenonton = new List<GameObject>();
	/// <summary>
	/// Like objects that refreshCurrentStage destroys and clears on every stage change.
	/// </summary>
	[HideInInspector]
	public List<GameObject> arrayLikeForMoney = new List<GameObject>();
	/// <summary>
	/// Balloon comments for spectators, one per line of the chosen language's text.
	/// </summary>
	public List<string> arrayKomentarPenonton = new List<string>();
	/// <summary>
	/// Animator state given to each new spectator, so ones spawned after a toggle match the rest.
	/// </summary>
	bool penontonAnimations = true;
	public Lang langClass;
	public GameObject debuggerGO;
	public Material whiteMaterial;
	public GameObject effectCharUpgrade;
	public GameObject effectAudUpgrade;

	/// <summary>
	/// Default comment text per language, used when no edited list is stored in PlayerPrefs.
	/// </summary>
	public TextAsset arrayKomentarID;
	public TextAsset arrayKomentarEN;

	// UI Indicator
	[HideInInspector]
	public bool isNewStage;
	[HideInInspector]
	public bool isNewChar;
	[HideInInspector]
	public int notifGift = 0;

	// Version Checking
	private bool versionChecked = false;

	// Result Kendangan
	Vector3 posDefaultTukangKendang;
	/// <summary>
	/// Rest pose that waitNextTukangKendang puts the drummer back into; it stays zero until
	/// startTukangKendang sets it.
	/// </summary>
	Vector3 rotDefaultTukangKendang;
	/// <summary>
	/// Counts full-length drummer calls in this component's lifetime; the third unlocks achievement
	/// slot 5.
	/// </summary>
	int jumlahPanggilMasKendang = 0;

	/// <summary>
	/// Whether the current drumming came from an ad; refreshCurrentStage passes it on when it
	/// rebuilds the drummer.
	/// </summary>
	[HideInInspector]
	public bool masKendangFromAds;
	/// <summary>
	/// Gold worked out in loadData for the time away, kept public for the load popup.
	/// </summary>
	[HideInInspector]
	public long goldWhileClosed;

	/// <summary>
	/// Rebuilds the comment list for the language in NgamNonLangID: 0 reads Indonesian, 1 reads
	/// English, and any other value leaves the list empty.
	/// </summary>
	public void updateArrayKomentarPenonton(){
		arrayKomentarPenonton.Clear ();
		if (PlayerPrefs.GetInt ("NgamNonLangID") == 0) {
			string dataKomen = arrayKomentarID.text;
			// A stored edited list replaces the built-in text asset.
			if (PlayerPrefs.HasKey ("NgamNonArrKomID")) {
				dataKomen = PlayerPrefs.GetString ("NgamNonArrKomID");
			}
			// Splits on the newline char only, so a trailing newline adds an empty last entry.
			string[] dataDariKomen = dataKomen.Split("\n"[0]);
			for(int i=0; i<dataDariKomen.Length; i++){
				arrayKomentarPenonton.Add(dataDariKomen[i]);
			}
		}else if(PlayerPrefs.GetInt ("NgamNonLangID") == 1){
			string dataKomen = arrayKomentarEN.text;
			if (PlayerPrefs.HasKey ("NgamNonArrKomEN")) {
				dataKomen = PlayerPrefs.GetString ("NgamNonArrKomEN");
			}
			string[] dataDariKomen = dataKomen.Split("\n"[0]);
			for(int i=0; i<dataDariKomen.Length; i++){
				arrayKomentarPenonton.Add(dataDariKomen[i]);
			}
		}
	}

	/// <summary>
	/// Gets the DatabaseScript on the same object before Start, since init and every refresh read
	/// it.
	/// </summary>
	void Awake(){
		Database = GetComponent<DatabaseScript> ();
		updateArrayKomentarPenonton ();
		langClass = new Lang ("Indonesia", false);
	}

	/** Refresh Stage Bus */
	public void refreshCurrentStage(){
		// Saves the stage id first, then hides every bus and removes all spectators before the
		// data arrays refresh for the new stage.
		PlayerPrefs.SetInt ("NgamNonDataStageID",Database.stageID);
		foreach(GameObject GOstage in mainStageArray){
			GOstage.SetActive (false);
		}
		if (arrayPenonton.Count > 0) {
			for(int i=0; i<arrayPenonton.Count; i++ ) {
				if(arrayPenonton[i] != null){
					arrayPenonton [i].GetComponent<PenontonScript> ().fungsiSelesaiForceRemove (false);
				}
			}
			arrayPenonton.Clear ();
		}
		// The stage and spectator arrays must be refreshed before the bus is picked and spectators
		// are made from Database.arrayGOPenonton.
		Database.refreshStageDataArray ();
		Database.refreshPenontonDataArray ();
		// Database.stageID must be a valid index into mainStageArray.
		mainBus = mainStageArray[Database.stageID];
		mainBus.SetActive (true);
		mainBus.GetComponent<BusScript> ().updateTextureLevel ();

		//set posisi GO character
		if (mainChar) {
			mainChar.transform.localPosition = mainBus.GetComponent<BusScript> ().posChar;
		}
		// set posisi GO supir
		if (pakSupir) {
			// Turns on only the driver animation whose index equals the stage id and takes its
			// Animator. It loops over the driver's child count, so myAniGO needs at least that
			// many entries.
			for (int i = 0; i < pakSupir.transform.childCount; i++) {
				if (i == Database.stageID) {
					pakSupir.GetComponent<SupirScript> ().myAniGO [i].SetActive (true);
					pakSupir.GetComponent<SupirScript> ().myAnimator = pakSupir.GetComponent<SupirScript> ().myAniGO [i].GetComponent<Animator> ();
				} else {
					pakSupir.GetComponent<SupirScript> ().myAniGO [i].SetActive (false);
				}
			}
			pakSupir.transform.position = mainBus.GetComponent<BusScript> ().posSupir;
			// The driver faces forward on stage 0 and turns 180 degrees on every other stage.
			if (Database.stageID == 0) {
				pakSupir.transform.eulerAngles = Vector3.zero;
			} else {
				pakSupir.transform.eulerAngles = new Vector3 (0f, 180f, 0f);
			}
		}
		//set posisi kucing
		refreshKucingKeberuntunganPos();

		//set posisi Arisan Box
		boxArisan.transform.position = mainBus.GetComponent<BusScript> ().posArisan;
		// Resets this object's pose, then the Animator's MoveID picks the per-stage movement.
		gameObject.transform.position = Vector3.zero;
		gameObject.transform.eulerAngles = Vector3.zero;

		gameObject.GetComponent<Animator> ().SetInteger ("MoveID", Database.stageID);

		// Refresh Posisi Penonton
		arraySeat.Clear ();
		// The seat list comes from the new bus, so it must be rebuilt before any addPenonton call
		// below.
		containerPosPenonton = mainBus.transform.FindChild ("ContainerPosPenonton");
		for (int i = 0; i < containerPosPenonton.childCount; i++) {
			arraySeat.Add (containerPosPenonton.GetChild (i).gameObject);
		}

		// Setup Tukang Kendang pas ganti stage
		if (timerActiveTukangKendang > 0f) {
			// Runs the drummer setup again so it moves to the new bus's drummer spot, keeping its
			// time and ad flag.
			setupTukangKendang (timerActiveTukangKendang, masKendangFromAds);
		}

		if (arrayLikeForMoney.Count > 0) {
			foreach(GameObject hapusLike in arrayLikeForMoney){
				Destroy (hapusLike);
			}
			arrayLikeForMoney.Clear ();
		}

		// Fills every seat at once. The prefab index is one less than the loop index, floored at
		// 0: with penumpangMax 3 the spectators use prefabs 0, 0 and 1.
		for (int i = 0; i < Database.penumpangMax; i++) {
			int prefabIndex = i - 1;
			if (prefabIndex < 0)
				prefabIndex = 0;
			addPenonton (prefabIndex);
		}

		// A fever still running on a stage change is cut to 3 seconds.
		if (feverMode) {
			feverTimer = 3f;
		}


		// The UI reload and new-stage popup run 0.1 s later, through LeanTween.
		LeanTween.delayedCall (0.1f, () => {
			if(theUI){
				theUI.reloadUpgradeUIStage();
				theUI.updateUI();
			}
			// On a newly unlocked stage, every stage and route upgrade is reset and repriced, and
			// the bus texture is refreshed to match.
			if(isNewStage){
				isNewStage = false;
				theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString("popupPanggungBaru"), "OK");
				for (int i = 0; i < Database.arrayGOUpgStage.Count; i++) {
					Database.arrayGOUpgStage [i].GetComponent<UpgradeGOManager> ().resetMyData (true);
					Database.arrayGOUpgStage [i].GetComponent<UpgradeGOManager> ().updatePriceForUnlocking ();
				}
				for (int i = 0; i < Database.arrayGOUpgRoute.Count; i++) {
					Database.arrayGOUpgRoute [i].GetComponent<UpgradeGOManager> ().resetMyData (true);
					Database.arrayGOUpgRoute [i].GetComponent<UpgradeGOManager> ().updatePriceForUnlocking ();
				}
				mainBus.GetComponent<BusScript> ().updateTextureLevel ();
			}
		});
		
	}

	/// <summary>
	/// Puts the cat objects next to the current character, so mainChar must already be set.
	/// </summary>
	void refreshKucingKeberuntunganPos(){
		if (kucingKeberuntungan) { // set posisi kucing gratis
			
			// Free cat: one unit left of the character and 1.2 units toward the camera side on z.
			Vector3 KucingPos = mainChar.transform.position;
			KucingPos.x--;
			KucingPos.z -= 1.2f;
			kucingKeberuntungan.transform.position = KucingPos;
		}

		if (kucingKeberuntunganEvent) { // set posisi kucing event
			
			// Event cat: same depth offset, no sideways shift.
			Vector3 KucingEventPos = mainChar.transform.position;
			
			KucingEventPos.z -= 1.2f;
			kucingKeberuntunganEvent.transform.position = KucingEventPos;
		}
	}

	/** Refresh Karakter */
	public void refreshCurrentCharacter(){
		// Hides all characters, refreshes character data, then shows the one at
		// Database.characterID.
		foreach(GameObject GOchar in mainCharArray){
			GOchar.SetActive (false);
		}
		Database.refreshCharacterDataArray ();
		mainChar = mainCharArray [Database.characterID];
		mainChar.SetActive (true);
		// On the first call from init no bus exists yet; refreshCurrentStage places the character
		// after.
		if(mainBus){
			mainChar.transform.position = mainBus.GetComponent<BusScript> ().posChar;
		}	
	}

	/// <summary>
	/// Switches character, saves the id to NgamNonDataCharID, and 0.1 s later reloads the character
	/// UI. On a new character it also resets and reprices the character upgrades and reapplies
	/// bought upgrade visuals.
	/// </summary>
	public void fungsiGantiKarakter(int _id){
		Database.characterID = _id;
		refreshCurrentCharacter ();
		LeanTween.delayedCall (0.1f, () => {
			if(theUI){
				theUI.reloadUpgradeUICharacter();
				theUI.updateUI();
			}

			if(isNewChar){
				isNewChar = false;
				theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupNewChar"),"Manteb!");
				for(int i=0; i<Database.arrayGOUpgChar.Count; i++){
					Database.arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().resetMyData(true);
					Database.arrayGOUpgChar[i].GetComponent<UpgradeGOManager>().updatePriceForUnlocking();
				}
			}

			// refresh udah beli upgrade ga
			if(mainChar){
				mainChar.GetComponent<CharacterScript>().refreshUpgradeVisuals();
			}
		});
		PlayerPrefs.SetInt("NgamNonDataCharID",_id);
	}
	/** Inisialisasi */
	void Start () {
		// All setup goes through init.
		init ();
	}
	
	/** Determine next scene action */
	public void init () {
		// The opening key decides the route: without it the player is treated as new and sent to
		// the opening scene, and init returns at once.
		if (PlayerPrefs.HasKey ("NgamNonDataOpening")) {
			theUI.init ();
			theUI.blackScreen.SetActive (false);
			// pemain baru
			if (PlayerPrefs.GetString ("NgamNonDataOpening") == "1") {
				tutorialScript.gameObject.SetActive (true);
				PlayerPrefs.SetString ("NgamNonDataOpening", "2");
			}

			// Reset pengaturan harian
			if (PlayerPrefs.GetString ("NgamNonDataDateToday") != DateTime.Now.ToString ("yyyy-MM-dd")) {
				// Once the stored day string differs from today's yyyy-MM-dd, the three daily
				// flags reset to "0".
				PlayerPrefs.SetString("NgamNonDataDailyReward", "0");
				PlayerPrefs.SetString("NgamNonDataDailyLongReward", "0");
				PlayerPrefs.SetString("NgamNonDataWheelOfFortune", "0");
			}


			// An unclaimed daily reward also re-arms the share badge and sets the video ad limit
			// to 2.
			if (PlayerPrefs.GetString ("NgamNonDataDailyReward") == "0") {
				setDailySharingBonus ();
				setDailyVideoAdsBonus ();
			}

			// update tanggalnya
			PlayerPrefs.SetString ("NgamNonDataDateToday", DateTime.Now.ToString ("yyyy-MM-dd"));
		} else { // no data = new player
			theUI.blackScreen.SetActive (true);
		    SceneManager.LoadScene ("scn_opening");
			return;
		}

		// Keeps the screen on while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// set Stage
		if (PlayerPrefs.HasKey ("NgamNonDataStageID")) {
			// Loads the saved stage before the refreshes below build it.
			Database.stageID = PlayerPrefs.GetInt ("NgamNonDataStageID");
		}

		// reset value
		refreshCurrentCharacter ();
		// The character is built first because the stage refresh places the driver, cats and
		// character from mainChar.
		refreshCurrentStage ();
		Database.updateCharacterStats ();
		theUI.missionManager.init ();


		// Tukang Kendang
		loadData();
		// Starting the drummer always shows it first. Time left puts it into drumming; no time
		// left and no wait leaves it showing; a wait still running hides it.
		startTukangKendang ();
		if (timerActiveTukangKendang > 0f) {
			setupTukangKendang (timerActiveTukangKendang, false);
		} else {
			if (timerWaitTukangKendang <= 0f) {
				timerWaitTukangKendang = 0f;
			} else {
				tukangKendang.SetActive(false);
			}
	}

		// Box Arisan
		resetTimerArisan ();
		// With the 90 seconds just set, the box begins hidden.
		if (timerArisan <= 0f)
			timerArisan = 0f;
		else {
			boxArisan.SetActive (false);
		}

		// Firebase Get Token
		FirebaseMessaging.TokenReceived += OnTokenReceived;
		// These handlers are removed in OnDestroy.
		FirebaseMessaging.MessageReceived += OnMessageReceived;

		// Schedules the 20-hour offline reminder now, with the current gold rate.
		setPushNotification ();
		// If any of four listed packages has a launch intent, the flag on Database is set.
		if (IsAppInstalled ("com.android.vending.billing.InAppBillingService.LOCK") ||
		    IsAppInstalled ("com.android.vending.billing.InAppBillingService.LACK") ||
		    IsAppInstalled ("com.chelpus.lackypatch") || IsAppInstalled ("com.dimonvideo.luckypatcher")) {
			Database.playerUseLuckyPatcher = true;
		}
		// Clears the cloud-saving flag, then daily badges and the version check run.
		PlayerPrefs.SetInt ("NgamNonIsCloudSaving", 0);
		functionAfterLoaded ();
	}

	/// <summary>
	/// Schedules local notification id 1 for 72000 seconds ahead. Integer division gives 1200
	/// minutes, so at 100 gold per minute the text shows floor(1200 × 0.3 × 100) = 36000.
	/// </summary>
	void setPushNotification(){
		int TotalSeconds = 3600 * 20;
		// detik di 20 jam kemudian
		float TotalMinutes = TotalSeconds / 60;
		long GoldPer20Jam = (long)Math.Floor(TotalMinutes * (0.3f * Database.getGoldPerMinute()));
		LocalNotification.SendNotification(1, TotalSeconds, "Ngamen Nonstop", LocalizationEditor.LEManager.GetLocString("textNotif")
		                                   +" "+ Database.formatNumber(GoldPer20Jam), Color.red, true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
	}

	/// <summary>
	/// Only logs the registration token.
	/// </summary>
	public void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
		UnityEngine.Debug.Log("Received Registration Token: " + token.Token);
	}

	/// <summary>
	/// Only logs the sender of an incoming message.
	/// </summary>
	public void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
		UnityEngine.Debug.Log("Received a new message from: " + e.Message.From);
	}

	/// <summary>
	/// Skipped while the tutorial runs. Otherwise it lights the gift badge for unclaimed daily
	/// rewards and starts the version check.
	/// </summary>
	public void functionAfterLoaded(){
		if (tutorialScript.gameObject.activeInHierarchy)
			return;
		
		// UI Indicator Daily Bonus
		if (PlayerPrefs.GetString ("NgamNonDataDailyLongReward") == "0" && PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected") <= 30) {
			// The long reward only counts while fewer than 31 days have been collected.
			theUI.UIPopupDailyReward.GetComponent<PopupDailyReward>().setTodaysReward();
			theUI.btnDailyRewards.transform.FindChild ("icon_new").gameObject.SetActive (true);
			notifGift = 1;
			theUI.btnDailyRewards.transform.FindChild ("icon_new").FindChild ("txt_notif").GetComponent<Text> ().text = notifGift.ToString ();
			theUI.updateUI ();
		}
		// UI Indicator Daily Wheel
		if (PlayerPrefs.GetString ("NgamNonDataWheelOfFortune") == "0") {
			// The wheel check runs second, so with both rewards unclaimed the badge shows 2.
			theUI.btnDailyRewards.transform.FindChild ("icon_new").gameObject.SetActive (true);
			notifGift = 2;
			theUI.btnDailyRewards.transform.FindChild ("icon_new").FindChild ("txt_notif").GetComponent<Text> ().text = notifGift.ToString ();
		}

		// Version Checking
		checkVersionTerbaru ();
		print ("everything is checked");
	}

	/// <summary>
	/// Starts the version request at most once per component lifetime, and not at all when the
	/// version string contains "x86".
	/// </summary>
	public void checkVersionTerbaru(){
		if (!versionChecked) {
			if (Application.version.Contains ("x86")) {
				// jgn cek kalo di GSDK palsu
			} else {
				StartCoroutine (CheckInfoFunction ());
				versionChecked = true;
			}
		}
	}

	/// <summary>
	/// Downloads the latest version string and compares it with Application.version.
	/// </summary>
	IEnumerator CheckInfoFunction() {
		WWW w = new WWW("http://ixsario.com/NgamenNonstop/latestVersion.txt");

		yield return w;
		// On a network error it only logs, and NgamNonCheckOnline stays unset.
		if (w.error != null) {
			Debug.Log("Error .. " + w.error);
		}else {
			print ("Server= "+ w.text +" Current= "+ Application.version);
			// An exact string compare: any difference, even extra whitespace, opens the update
			// popup.
			if(w.text != Application.version){
				theUI.UIPopupYesBtnLong.SetActive (true);
				theUI.UIPopupYesBtnLong.transform.FindChild ("txt_content").GetComponent<Text> ().text = LocalizationEditor.LEManager.GetLocString ("popupNewUpdate") + " " + w.text;
				theUI.UIPopupYesBtnLong.transform.FindChild ("btn_ok").FindChild ("Text").GetComponent<Text> ().text = "Update Sekarang!";
				theUI.UIPopupYesBtnLong.transform.FindChild ("btn_close").gameObject.SetActive (true);
				// Old listeners are removed first so repeated popups don't stack button actions.
				theUI.UIPopupYesBtnLong.transform.FindChild ("btn_ok").GetComponent<Button> ().onClick.RemoveAllListeners ();
				theUI.UIPopupYesBtnLong.transform.FindChild ("btn_ok").GetComponent<Button> ().onClick.AddListener (() => {
					theUI.openURL ("https://play.google.com/store/apps/details?id=com.ixsario.NgamenNonstop");
					theUI.UIPopupYesBtnLong.SetActive (false);
				});
				giveBounceEffect( theUI.UIPopupYesBtnLong);
			}
			// Set after any successful response, whether or not a newer version exists.
			PlayerPrefs.SetInt ("NgamNonCheckOnline", 1);
		}
	}

	/// <summary>
	/// Only shows the new badge on the capture button.
	/// </summary>
	public void setDailySharingBonus(){
		theUI.MainUICaptureButton.transform.FindChild ("icon_new").gameObject.SetActive (true);
	}

	/// <summary>
	/// Sets how many rewarded videos are left today.
	/// </summary>
	public void setDailyVideoAdsBonus(){
		PlayerPrefs.SetInt ("NgamNonVideoAdsLimit", 2);
	}

	/** Mengatur waktu kemunculan box arisan*/
	public void resetTimerArisan(){
		// Each reset gives 90 seconds.
		timerArisan = 90f;
	}

	/** Menambahkan penonton */
	public void addPenonton(int _ID){
		//only in scene, for ads purposes
		if (!gameObject.activeInHierarchy) {
			// Returns when this object is inactive in the scene.
			return;
		}

		// Stops once the spectator count reaches penumpangMax.
		if(arrayPenonton.Count >= Database.penumpangMax){
			return;
		}

		// Picks a seat at random and retries by recursion until it hits a free one.
		GameObject pos = arraySeat[UnityEngine.Random.Range(0, arraySeat.Count)];
		if (pos.GetComponent<SeatScript> ().isTaken) {
			addPenonton(_ID);
			return;
		}
	
		/** Cari Level upgrade Route */
		int currentRouteLevel = 0;
		foreach(GameObject GORoute in Database.arrayGOUpgRoute){
			if(GORoute.GetComponent<UpgradeGOManager>().level > 0)
				currentRouteLevel++;
		}

		// Makes a spectator from the prefab at _ID, ties it to the seat and calls its init before
		// parenting it here.
		GameObject GOpenonton = (GameObject)Instantiate (Database.arrayGOPenonton [_ID]);

		// update seat
		Vector3 currentTargetPos = pos.transform.position;
		GOpenonton.GetComponent<PenontonScript>().currentSeat = pos;
		GOpenonton.GetComponent<PenontonScript>().init();
		GOpenonton.transform.SetParent(gameObject.transform);
		Vector3 animPos = currentTargetPos;
		animPos.y += 0.4f;
		// Starts 0.4 units above the seat and eases down onto it over 0.3 s with an overshoot.
		GOpenonton.transform.position = animPos;
		// Animation
		LeanTween.move(GOpenonton, currentTargetPos, 0.3f).setEase(LeanTweenType.easeOutBack);
		// Faces the same way as the seat.
		GOpenonton.transform.rotation = pos.transform.rotation;

		// set komentar
		if (!tutorialScript.gameObject.activeInHierarchy && UnityEngine.Random.value <= 0.2f && !theUI.UIBalloonText.activeInHierarchy
		    && arrayKomentarPenonton.Count > 0 && arrayKomentarPenonton[UnityEngine.Random.Range(0, arrayKomentarPenonton.Count)] != null) {
			// About one spectator in five speaks, and only outside the tutorial, while no balloon
			// is showing and the list is not empty.
			string comment = arrayKomentarPenonton[UnityEngine.Random.Range(0, arrayKomentarPenonton.Count)];
			theUI.showBalloonText (GOpenonton.transform, comment);
		}

		// turn on Animator
		if (penontonAnimations == true)
			GOpenonton.GetComponentInChildren<Animator>().enabled = true;
		else
			GOpenonton.GetComponentInChildren<Animator>().enabled = false;

	}

	/// <summary>
	/// Turns off every spectator Animator and records the choice for later spawns.
	/// </summary>
	public void stopAllPenontonAnimations(){
		penontonAnimations = false;
		for (int i = 0; i < arrayPenonton.Count; i++) {
			arrayPenonton [i].GetComponentInChildren<Animator> ().enabled = false;
		}
	}

	/// <summary>
	/// Turns every spectator Animator back on and records the choice.
	/// </summary>
	public void playAllPenontonAnimations(){
		penontonAnimations = true;
		for (int i = 0; i < arrayPenonton.Count; i++) {
			arrayPenonton [i].GetComponentInChildren<Animator> ().enabled = true;
		}
	}

	/// <summary>
	/// Flips between the two calls above by the stored flag.
	/// </summary>
	public void toggleAllPenontonAnimation(){
		if (penontonAnimations)
			stopAllPenontonAnimations ();
		else
			playAllPenontonAnimations ();
	}

	/** Penonton OJ - terpanggil oleh Animasi */
	public void fungsiShaking(float _multiplier = 1){

		// Multiplies character bonus, caller factor, fever, drummer, free cat (×2) and event cat
		// (×1.5). For example 2 × 1 × 3 × 2 × 2 = 24, then rounded to one decimal before it goes
		// to each spectator.
		float finalMultiplier = Database.characterBonusMultiplier * _multiplier;
		if (feverMode) {
			finalMultiplier *= feverModeMultiplier;
		}
		if (timerActiveTukangKendang > 0f) {
			finalMultiplier *= tukangKendangMultiplier;
			
		}
		// Both cats are read without a null check, so both must be assigned.
		if (kucingKeberuntungan.activeInHierarchy) {
			finalMultiplier *= 2f;
		}
		if (kucingKeberuntunganEvent.activeInHierarchy) {
			finalMultiplier *= 1.5f;
		}

		foreach(GameObject GOpenonton in arrayPenonton){
			GOpenonton.GetComponent<PenontonScript> ().addKepuasan ((float) Math.Round(finalMultiplier, 1));
		}

		// Plays the vocal particles when the character has them.
		if (mainChar.GetComponent<CharacterScript> ().myVocalParticleSystem) {
			mainChar.GetComponent<CharacterScript> ().myVocalParticleSystem.Play ();
		}

		// The meter only fills while fever is off.
		if (feverMode == false) {
			if (feverTimer < feverTimerMax) {
				// Example: with divider 1 and max 15, ten shakes fill it; after one fever the
				// divider is 1.5, so it takes fifteen.
				feverTimer += 1.5f / feverTimerDivider;
				theUI.updateUIFeverTimer ();

				// Tutorial step 14 moves on once the meter passes 75%, hiding three menu buttons
				// first.
				if (tutorialScript.gameObject.activeInHierarchy) {
					if (tutorialScript.tutorialStep == 14 && (feverTimer / feverTimerMax) > 0.75) {
						theUI.btnDailyRewards.SetActive (false);
						theUI.btnOptions.SetActive (false);
						theUI.btnExternalMusic.SetActive (false);

						tutorialScript.setNextTutorialStep ();
					}
				}
			} else {
				// A full meter starts fever, and the next fill gets slower.
				feverTimerDivider+=0.5f;
				feverTimer = feverTimerMax;
				feverMode = true;
				theUI.togglePopupFeverUI();

				mainBus.GetComponent<BusScript> ().updateTextureFeverMode ();

				if (tutorialScript.gameObject.activeInHierarchy) {
					if (tutorialScript.tutorialStep == 15) {
						tutorialScript.setNextTutorialStep ();
					}
				}
			}
		}
		// Each shake restarts the tips countdown at 180.
		theUI.timerTipsControl = 3 * 60; // reset timernya untuk tips
	}
	/// <summary>
	/// Adds stars, then refreshes the UI and saves.
	/// </summary>
	public void addStars(int _value){
		Database.stars += _value;
		theUI.updateUI ();
		Database.saveDataGold ();
	}
	/// <summary>
	/// Adds gold with no drummer tally and no achievement checks.
	/// </summary>
	public void addGoldRaw(int _value){
		Database.gold += _value;
		theUI.updateUI ();
		Database.saveDataGold ();
	}
	/** Tambah gold */
	public void addGold(long _value){
		// Credits gold, refreshes the UI and saves before the checks below.
		Database.gold += _value;
		// UI Update
		theUI.updateUI ();
		Database.saveDataGold ();

		// Adds to the tally only while drumming is active.
		if (timerActiveTukangKendang > 0f) hasilKendangan += _value;

		// achievement 1-1
		if (Database.gold > 1000000 && Database.arrayAchievementsUnlocked [0] == 0) {
			// Each threshold is checked with a strict greater-than, and its array slot makes the
			// report happen once.
			Database.arrayAchievementsUnlocked [0] = 1;
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0f, (bool success) => {
				if(success){
					print("achievement success");
				}});
		}

		// acheievement 1-2
		if (Database.gold > 1000000000 && Database.arrayAchievementsUnlocked [1] == 0) {
			// Slot 1 is for gold above one billion.
			Database.arrayAchievementsUnlocked [1] = 1;
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0f, (bool success) => {
				if(success){
					print("achievement success");
				}});
		}

		// acheievement 1-3
		if (Database.gold > 1000000000000 && Database.arrayAchievementsUnlocked [2] == 0) {
			// Slot 2 is for gold above one trillion.
			Database.arrayAchievementsUnlocked [2] = 1;
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100.0f, (bool success) => {
				if(success){
					print("achievement success");
				}});
		}
	}

	/** Inisialisasi TukangKendang */
	public void startTukangKendang(){
		// results
		posDefaultTukangKendang = new Vector3 (-2.7f, 0.5f, -6.6f);
		// Stores the rest pose, enables the drummer's tap collider, shows it with its Appear
		// trigger, then saves the wait data.
		rotDefaultTukangKendang = new Vector3 (15f, 350f, 328.8f);

		tukangKendang.GetComponent<BoxCollider> ().enabled = true;
		tukangKendang.SetActive (true);
		tukangKendang.GetComponentInChildren<Animator> ().SetTrigger ("Appear");

		Database.saveDataWait ();
	}

	/// <summary>
	/// Starts drumming: the tally restarts at zero, the collider is off so the drummer can't be
	/// tapped again, and it moves to the bus's drummer spot over 0.3 s.
	/// </summary>
	public void setupTukangKendang(float timeLeft = 60, bool _fromAds = false){
		// results
		hasilKendangan = 0;

		tukangKendang.GetComponent<BoxCollider> ().enabled = false;
		tukangKendang.SetActive (true);
		tukangKendang.GetComponentInChildren<Animator> ().SetTrigger ("Playing");
		Vector3 posBaru = mainBus.GetComponent<BusScript> ().posMasKendang;
		LeanTween.move (tukangKendang, posBaru, 0.3f);

		// Kemiringan badan
		if (posBaru.x > 0f) {
			// Leans toward the centre: 35° on the right, -35° on the left, and no change at x = 0.
			tukangKendang.transform.eulerAngles = new Vector3 (0f, 35f, 0f);
		} else if (posBaru.x < 0f) {
			tukangKendang.transform.eulerAngles = new Vector3 (0f, -35f, 0f);
		}

		// The active drummer time is capped at 120 seconds, what an ad's reward asks for.
		if(timeLeft > 120) timeLeft = 120;
		// Example: a call with 300 s gives 120 s of drumming and still starts the full 7200 s
		// wait.
		timerActiveTukangKendang = timeLeft;
		timerWaitTukangKendang = (120*60); // 2jam

		// UI timer muncul
		LeanTween.delayedCall (3, () => {
			// Three seconds later the timer UI is placed 1.4 units nearer on z, one unit higher
			// and 0.5 units toward the centre, with the drummer's rotation and scale 5.
			Vector3 pos = tukangKendang.transform.position;
			pos.z -= 1.4f;
			pos.y ++;
			if(pos.x > 0f){
				pos.x -= 0.5f;
			}else{
				pos.x += 0.5f;
			}
			theUI.UITimerMain.transform.position = pos;
			theUI.UITimerMain.transform.eulerAngles = tukangKendang.transform.eulerAngles;
			theUI.UITimerMain.transform.localScale = Vector3.one * 5;
			theUI.UITimerMain.gameObject.SetActive(true);
			theUI.showPopupMasKendangAktif();
		});

		// Upgrade UI is hidden while drumming.
		theUI.hideUpgradeUI ();
		masKendangFromAds = _fromAds;

		// Only full-length calls count toward the three-call achievement.
		if (timeLeft >= 120) {
			timeLeft = 120; // Max
			jumlahPanggilMasKendang ++;
			if (jumlahPanggilMasKendang >= 3 && Database.arrayAchievementsUnlocked [5] == 0) {
				Database.arrayAchievementsUnlocked [5] = 1;
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_4", 100.0f, (bool success) => {
					if (success) {
						print ("achievement success");
					}
				});
			}
		}else{
			masKendangFromAds = _fromAds;
		}
		Database.saveDataWait ();

	}

	/// <summary>
	/// Ends drumming: the drummer is hidden, the wait is reset to 7200 s and saved, and the wait
	/// timer UI is shown. It goes back to the rest pose from startTukangKendang.
	/// </summary>
	public void waitNextTukangKendang(){
		tukangKendang.GetComponent<BoxCollider> ().enabled = true;
		tukangKendang.SetActive (false);
		timerWaitTukangKendang = (120*60); // 2jam
		Database.saveDataWait ();

		theUI.UITimerWaitKendang.gameObject.SetActive(true);
		tukangKendang.transform.position = posDefaultTukangKendang;
		tukangKendang.transform.eulerAngles = rotDefaultTukangKendang;

	}

	/// <summary>
	/// Loads saved data and applies the time away to gold and timers, then starts the server hour
	/// check.
	/// </summary>
	void loadData(){
		if (!PlayerPrefs.HasKey ("NgamNonDataArisanJitu")) {
			PlayerPrefs.SetInt ("NgamNonDataArisanJitu", 0);
		}
		// The Database loads must come before the gold rate and timers below are read.
		Database.loadDataGold ();
		Database.loadDataWait ();
		Database.loadDataOption ();
		Database.loadDataIAP ();
		// Both times are in minutes; the current one is DateTime.Now ticks as a TimeSpan.
		double lastSavedInMinutes = Database.loadDataTime ();
		double currentTimeInMinutes = System.TimeSpan.FromTicks(System.DateTime.Now.Ticks).TotalMinutes;

		// time calculation

		double difTime = Math.Round(currentTimeInMinutes - lastSavedInMinutes);

		// Offline pay counts at most 1200 minutes.
		if(difTime > 1200) difTime = 1200; // max OFFline 20 jam
		print ("lastSaved= "+ lastSavedInMinutes +" currentTime= "+ currentTimeInMinutes + " difTime= "+ difTime);

		// Example: 90 minutes away at 100 gold per minute gives floor(90 × 30) = 2700.
		goldWhileClosed = (long)Math.Floor (difTime * (0.3f * Database.getGoldPerMinute ()));

		// atleast 1 menit baru dihitung OFFline
		if (difTime >= 1) {
			// At least one minute away shows the load popup and credits the gold through addGold.
			theUI.showPopupLoadGame ();
			addGold (goldWhileClosed);
			print ("ditinggal = " + difTime + " didapat duit " + goldWhileClosed);
		} else if (difTime < 0) {
			// cheat buat mengurangi duit
			goldWhileClosed = goldWhileClosed * 3;
			// A negative gap gives negative gold, tripled and added: -10 minutes at 100 per minute
			// takes away 900.
			Database.gold = Database.gold + goldWhileClosed;
			theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString ("popupCheatClock")
			+ "\n\nPenalty: " + Database.formatNumber (goldWhileClosed), "Ok");
		}

		// Mengurangi sisa timer kendang
		int elapsedSeconds = Mathf.RoundToInt ((float)(currentTimeInMinutes - lastSavedInMinutes) * 60);
		// The timers use the raw gap in seconds, not capped at 1200 minutes, and each is floored
		// at zero. A negative gap makes them grow.
		timerWaitTukangKendang = timerWaitTukangKendang - elapsedSeconds;
		if(timerWaitTukangKendang <0f) timerWaitTukangKendang = 0f;
		timerWaitMasKendangAd = timerWaitMasKendangAd - elapsedSeconds;
		if(timerWaitMasKendangAd <0f) timerWaitMasKendangAd = 0f;
		timerActiveTukangKendang = timerActiveTukangKendang - elapsedSeconds;
		if(timerActiveTukangKendang < 0f) timerActiveTukangKendang = 0f;

		// Mini game timers get the same cut with no floor.
		theUI.miniGameManager.timerMiniGame1 -= elapsedSeconds;
		theUI.miniGameManager.timerMiniGame2 -= elapsedSeconds;

		theUI.updateUI();
		// The date check is chained from the hour check.
		StartCoroutine (CheckServerDateHour ());
	}

	/// <summary>
	/// Reads "date;month;year" from the server and decides whether the dated package button and
	/// popup show.
	/// </summary>
	private IEnumerator CheckServerDate()
	{
		WWW w = new WWW("http://ixsario.com/NgamenNonstop/checkServerTimeDateMonthYear.php");
		
		yield return w;
		if (w.error != null) {
			Debug.Log("Error .. " + w.error);
		}
		else {
			// Expects at least three ';'-separated integers; Convert throws on text that isn't a
			// number.
			string[] parsedData = w.text.Split(";"[0]);
			
			Database.currentDate = Convert.ToInt32(parsedData[0]);
			Database.currentMonth = Convert.ToInt32(parsedData[1]);
			Database.currentYear = Convert.ToInt32(parsedData[2]);

			// Each of date, month and year is compared on its own, each against its own limit.
			if (Database.currentDate <= 30 && Database.currentMonth <= 6 && Database.currentYear <= 2017) {
				// A stored value of 1 marks the package as bought, so both its button and popup
				// are hidden.
				if (PlayerPrefs.HasKey ("NgamNonDataIAPRamadan")) {
					if (PlayerPrefs.GetInt ("NgamNonDataIAPRamadan") == 1) {
						theUI.btnIconPaketRamadan.SetActive(false);
						theUI.UIPopupPaketRamadan.SetActive(false);
					}
				} else {
					// The button shows for players without the key, and the popup only outside the
					// tutorial.
					theUI.btnIconPaketRamadan.SetActive(true);
					if (tutorialScript.gameObject.activeInHierarchy) {
						theUI.UIPopupPaketRamadan.SetActive(false);
					} else {
						theUI.UIPopupPaketRamadan.SetActive(true);
					}
				}
			} else {
				// Outside the window, while character 4 is locked, its content is hidden and moved
				// under PopupUI.
				theUI.btnIconPaketRamadan.SetActive(false);
				theUI.UIPopupPaketRamadan.SetActive(false);
				if(!mainCharArray[4].GetComponent<CharacterScript>().isUnlocked){
					theUI.UIContentCharacterRamadan.SetActive(false);
					theUI.UIContentCharacterRamadan.transform.SetParent(theUI.PopupUI.transform);
				}
			}
			// An unlocked character 4 keeps its content shown either way.
			if (mainCharArray[4].GetComponent<CharacterScript>().isUnlocked) {
				theUI.UIContentCharacterRamadan.SetActive(true);
			}
		}
    }

	/// <summary>
	/// Reads the server hour. The cat event window is 17 up to but not including 19, and the date
	/// check follows.
	/// </summary>
	private IEnumerator CheckServerDateHour(){
		WWW w = new WWW("http://ixsario.com/NgamenNonstop/checkServerTimeHour.php");
		yield return w;
		if (w.error != null) {
			Debug.Log("Error .. " + w.error);
			// A failed hour request still runs the date check.
			StartCoroutine (CheckServerDate ());
		}
		else {
			Debug.Log ("jam event server= " + w.text);
			// The reply must be a plain integer hour.
			int jamServer = Convert.ToInt32(w.text);
			// The server hour is treated as UTC+7. For another zone it is shifted to local time,
			// with the offset cut to whole hours and the result wrapped into 0–23. For example,
			// server 0 at UTC+0 gives 0 - 7 + 0 = -7, that is 17.
			int GMT = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
			int jamGlobal = ((jamServer - 7) + GMT + 24) % 24;
			print ("my GMT= "+ GMT);
			// Players at UTC+7 use the server hour directly; others use the converted one.
			int jamValid = jamServer;
			// Example: server hour 18 at UTC+9 gives (18 - 7 + 9 + 24) % 24 = 20, outside the
			// window.
			if (GMT != 7) {
				jamValid = jamGlobal;
			}
			// In the window the event cat shows beside the character with its popup, so its ×1.5
			// applies to shakes.
			if (jamValid >= 17 && jamValid < 19) {
				kucingKeberuntunganEvent.SetActive (true);
				refreshKucingKeberuntunganPos();
				theUI.showPopupGeneric (LocalizationEditor.LEManager.GetLocString ("popupSpecialKucing"), "Manteb!");
			} else {
				Debug.Log ("jam event belum dimulai");
			}
			// The date check starts once the hour request has answered, or failed.
			StartCoroutine (CheckServerDate ());
		}
	}

	void Update(){
		// Only drains while fever is on; filling happens in fungsiShaking.
		if (feverMode) {
			if (feverTimer > 0f) {
				// One is taken off per second. The 3 that refreshCurrentStage sets ends fever
				// within three seconds.
				feverTimer -= Time.deltaTime;
				theUI.updateUIFeverTimer();
			} else {
				// At zero, fever ends, the fever UI toggles, the bus goes back to its level
				// texture and the character goes idle.
				feverTimer = 0f;
				feverMode = false;
				theUI.togglePopupFeverUI();
				mainBus.GetComponent<BusScript>().updateTextureLevel();
				mainChar.GetComponent<CharacterScript> ().idleFunction ();
			}

		}
	}

	/// <summary>
	/// Scales the object to scaleTo over 0.1 s and back, ping-ponged and repeated twice.
	/// </summary>
	public void giveBounceEffect(GameObject _what, float scaleTo = 1.1f){
		LeanTween.scale(_what, new Vector3(scaleTo,scaleTo,scaleTo), 0.1f).setEase(LeanTweenType.easeOutSine).setLoopPingPong().setRepeat(2);
	}
	
	/// <summary>
	/// Shrinks the object to zero over 0.25 s, then deactivates it.
	/// </summary>
	public void hideWithBounceEffect(GameObject _what){
		LeanTween.scale(_what, new Vector3(0,0,0), 0.25f).setEase(LeanTweenType.easeInBack).setOnComplete(() => {
			// Scale goes back to one so the next show appears full size.
			_what.SetActive(false);
			_what.transform.localScale = Vector3.one;
		});
	}

	/// <summary>
	/// Writes the text only while the debugger label is active.
	/// </summary>
	public void showTextDebugger(string _what){
		if(theUI.UIDebugger.gameObject.activeInHierarchy){
			theUI.UIDebugger.text = _what;
		}
	}

	/// <summary>
	/// Saves everything on quit and schedules the offline reminder with the final gold rate.
	/// </summary>
	void OnApplicationQuit(){
		Database.saveAllData ();
		// It uses the same notification id as in init.
		setPushNotification ();
	}

	/// <summary>
	/// Removes the static Firebase handlers added in init, so no message reaches a destroyed
	/// component.
	/// </summary>
	void OnDestroy(){
		FirebaseMessaging.TokenReceived -= OnTokenReceived;
		FirebaseMessaging.MessageReceived -= OnMessageReceived;
	}

	/// <summary>
	/// Android only: reaches the current activity's PackageManager through Unity's JNI bridge.
	/// </summary>
	public bool IsAppInstalled(string bundleID) {
		// The current activity is read from the static field of Unity's player class.
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

		Debug.Log(" ********LaunchOtherApp ");
		AndroidJavaObject launchIntent = null;
		// Any exception from the lookup is logged and counted as not installed.
		try {
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);
		} catch (Exception ex) {
			Debug.Log("exception" + ex.Message);
		}

		// An installed package with no launchable activity also returns false.
		if(launchIntent == null)
			return false;
		else
			return true;
	}
}
