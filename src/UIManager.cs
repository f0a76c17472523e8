/*
 * Runs the game's screen layer from one MonoBehaviour: it opens and fills popups, builds and
 * refreshes the upgrade lists, handles the Escape key and taps on world objects, and runs a
 * once-per-second LeanTween loop that counts down timers held on MainScript. Awake registers this
 * component as mainScript.theUI. init must run before the loop starts and before tab sprites can
 * be refreshed, because it builds the upgrade rows and the tab button list. Shared popups such as
 * UIPopupYes, UIPopupYesNo and UIPopupPermission are reused by clearing their runtime button
 * listeners and adding a new one on each use. Saved state lives in MainScript.Database,
 * PlayerPrefs and the cloud save JSON; this class reads and writes it but keeps only timers, tween
 * ids and toggle values of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

using GooglePlayGames;

using Firebase.Analytics;

using LocalizationEditor;

/// <summary>
/// One instance is expected in the scene, and other scripts reach it through mainScript.theUI,
/// which Awake sets.
/// </summary>
public class UIManager : MonoBehaviour {

    public MiniGameManager miniGameManager;

    public MissionManager missionManager;

    public GameObject btnCheat;

    public Text UIDebugger;

    public Text UINotif;

	public GameObject MainUI;
	public GameObject MainUICaptureButton;

	public GameObject UpgradeUI;

	public GameObject PopupUI;
	public GameObject blackScreen;

    public GameObject uiGantiChar;
    public GameObject uiGantiStage;

	public GameObject btnLeftPanel;

    public GameObject btnIconKendang;
    public GameObject btnIconPaketRamadan;
    public GameObject UIContentIAPRamadan;

	public GameObject btnDailyRewards;
	public GameObject btnCapture;
	public GameObject btnOptions;
    public GameObject btnExternalMusic;

	public GameObject tabCharBtn, tabBusBtn, tabRouteBtn, tabIAPBtn, tabMissionBtn;

	public GameObject UIPopupIntro;
	public GameObject UIPopupLoadGame;
    public GameObject UIPopupArisan;

    public GameObject UIPopupHasilKendang;
    public GameObject UIPopupHasilKendangNoAds;
    public GameObject UIPopupDuitKurang;

	public GameObject UIPopupOption;
	public GameObject UIPopupQuit;

	public GameObject UIPopupYesNo;
	public GameObject UIPopupYes;
	public GameObject UIPopupYesBig;
	public GameObject UIPopupYesBtnLong;
	public GameObject UIPopupYesForce;

	public GameObject UIPopupInput;
	public GameObject UIPopupLoginFacebook;
	public GameObject UIPopupTutorialArisan;
	public GameObject UIPopupTutorialMiniGame1;
	public GameObject UIPopupTutorialMiniGame2;
	public GameObject UIPopupCredits;

	public GameObject UIPopupLoading;
    public GameObject UIPopupPermission;

	public GameObject UIPopupDailyReward;
    public GameObject UIPopupStats;
	public GameObject UIWheelOfFortune;
	public GameObject UIPopupIAP;
    public GameObject UIPopupPaketRamadan;
	public GameObject UIBalloonText;
	public GameObject UIPopupCharacterSelect;
	public GameObject UIPopupStageSelect;
    public GameObject UIContentCharacterRamadan;

    public GameObject UIPopupLanguage;

    public GameObject UIPopupTipsControl;

    public Sprite toggleTabActive;

    public Sprite toggleTabNormal;

    public GameObject UIPopupMasKendangAktif;
    public GameObject UIPopupFeverMode;
    public Image UIFeverTimer;
    public Text UITimerMain;
    public Text UITimerWaitKendang;

    //UI Content ketika mengklik Mas Kendang Kangmas
    public GameObject UIContentTukangKendang;

    /// <summary>
    /// Public so other scripts can add to it; UpdatePerSecond only resets it, through
    /// countNResetShakeRate.
    /// </summary>
    [HideInInspector]
    public int shakeRate;
    /// <summary>
    /// While true, UpdatePerSecond counts shakeRateCounter down and then clears shakeRate and this
    /// flag.
    /// </summary>
    [HideInInspector]
    public bool shakeRateActivated;
    /// <summary>
    /// Ticks left before a shake window is reset. With 5, five ticks count it down to 0 and the
    /// sixth tick resets it.
    /// </summary>
    private int shakeRateCounter = 5;

    /// <summary>
    /// Starts at 0, so the first clock comparison always passes and only stores the current ticks.
    /// </summary>
    private double lastTickSaved; //dipakai oleh mekanisme Anti-Invalid

    /// <summary>
    /// Counts down once per tick; the clock check runs on the tick after it reaches 0, which is
    /// every fourth tick when started from 3.
    /// </summary>
    private int countBeforeCheckInvalid = 3; //3 detik

    /// <summary>
    /// Id of the pending LeanTween call for the next tick, kept so pauseUpdatePerSecond can cancel
    /// it.
    /// </summary>
    int IDUpdatePerSec;
    /// <summary>
    /// Id of the pending delayed hide of the balloon text, cancelled when a newer balloon is shown.
    /// </summary>
    int idHideBalloon;

    /// <summary>
    /// World object the balloon follows; updatePosBalloonText hides the balloon once it is null or
    /// destroyed.
    /// </summary>
    Transform balloonTarget;

    /// <summary>
    /// Id of the pending hide for UINotif, so a new or manual hide cancels the older timer.
    /// </summary>
    int idDelayedCall;

    /// <summary>
    /// Indexed by the NgamNonLangID preference (0 or 1) in openFBFanpage, so it needs one entry per
    /// language id.
    /// </summary>
    private List<string> fbLink = new List<string>();

    /// <summary>
    /// Toggle values: 1 means off; any other value is treated as on by the refresh methods below.
    /// </summary>
    [HideInInspector]
    public float musicMute;
    [HideInInspector]
    public float soundMute;
    [HideInInspector]
    public float vibrateMute;
    [HideInInspector]
    public float vfxMute;

    /// <summary>
    /// The tab whose sprite was active when refreshToggleTabSprites last ran; checkToggleCurrentTab
    /// compares clicks against it.
    /// </summary>
    [HideInInspector]
    public GameObject lastBtnTab;

    /// <summary>
    /// Seconds left before the control tips popup opens; 0 means the countdown is idle.
    /// </summary>
    [HideInInspector]
    public int timerTipsControl;

    public GameObject mainCamera;

    public Text textDuit;

    public Text textStars;

    public GameObject goldGetPrefab;

    public GameObject panelUICharUpgrade;
    public GameObject panelUIStageUpgrade;
    public GameObject panelUIRouteUpgrade;
    public GameObject panelUIIAPUpgrade;
    public GameObject panelUIMissionUpgrade;

    public GameObject PrefabUpgContent;

    public GameObject panelUIPlaylistMusic;

    public GameObject panelButtonCapture;

    /// <summary>
    /// Built in init from MainUI children whose names contain "btn_tab"; null until then.
    /// </summary>
    private List<GameObject> tabButtons;

    private GameObject iconGold;
    private GameObject iconGoldBG;

    /// <summary>
    /// Found in Awake; nearly every method here reaches game state and the Database through it.
    /// </summary>
    private MainScript mainScript;

    public Sprite spriteIconCoin;
    public Sprite spriteIconStars;

	//methods
	void Awake() {
		// Requires a MainScript in the scene at Awake time; assigning theUI here makes this
		// component reachable before any Start runs.
		mainScript = FindObjectOfType<MainScript> ();
		mainScript.theUI = this;

        // Both gold icon parts are looked up by child name under MainUI, so renaming "ui_Duit",
        // "img_icon" or "BG" breaks updateUIGold.
        iconGold = MainUI.transform.FindChild("ui_Duit").FindChild("img_icon").gameObject;
        iconGoldBG = MainUI.transform.FindChild("ui_Duit").FindChild("BG").gameObject;
    }

    /// <summary>
    /// Rebuilds the character upgrade list: one PrefabUpgContent row per entry in
    /// Database.arrayGOUpgChar, each pointed at its source object through sourceGO.
    /// </summary>
    public void reloadUpgradeUICharacter() {
        if (panelUICharUpgrade == null) {
            return;
        }
        // Unity's Destroy is deferred to the end of the frame, so childCount stays the same during
        // this loop and every old row is removed; the old rows still count as children until then.
        if (panelUICharUpgrade.transform.childCount > 0) {
            for (int i = 0; i < panelUICharUpgrade.transform.childCount; i++) {
                Destroy(panelUICharUpgrade.transform.GetChild(i).gameObject);
            }
        }

        for (int j = 0; j < mainScript.Database.arrayGOUpgChar.Count; j++) {
            GameObject go = Instantiate(PrefabUpgContent);
            // After reparenting, position, rotation and scale are reset so the row sits at the
            // panel's layout origin with unit scale whatever the prefab's own transform was.
            go.transform.SetParent(panelUICharUpgrade.transform);
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
            go.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            go.GetComponent<UIContentUpgrade>().sourceGO = mainScript.Database.arrayGOUpgChar[j];
        }
    }

    /// <summary>
    /// Rebuilds the stage list and then the route list in the same way as reloadUpgradeUICharacter.
    /// If panelUIStageUpgrade is null it returns before touching the route panel as well.
    /// </summary>
    public void reloadUpgradeUIStage() {
        if (panelUIStageUpgrade == null) {
            return;
        }
        if (panelUIStageUpgrade.transform.childCount > 0) {
            for (int i = 0; i < panelUIStageUpgrade.transform.childCount; i++) {
                Destroy(panelUIStageUpgrade.transform.GetChild(i).gameObject);
            }
        }

        for (int j = 0; j < mainScript.Database.arrayGOUpgStage.Count; j++) {
            GameObject go = Instantiate(PrefabUpgContent);
            go.transform.SetParent(panelUIStageUpgrade.transform);
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
            go.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            go.GetComponent<UIContentUpgrade>().sourceGO = mainScript.Database.arrayGOUpgStage[j];
        }


        if (panelUIRouteUpgrade == null) {
            return;
        }
        if (panelUIRouteUpgrade.transform.childCount > 0) {
            for (int i = 0; i < panelUIRouteUpgrade.transform.childCount; i++) {
                Destroy(panelUIRouteUpgrade.transform.GetChild(i).gameObject);
            }
        }

        for (int j = 0; j < mainScript.Database.arrayGOUpgRoute.Count; j++) {
            GameObject go = Instantiate(PrefabUpgContent);
            go.transform.SetParent(panelUIRouteUpgrade.transform);
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
            go.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            go.GetComponent<UIContentUpgrade>().sourceGO = mainScript.Database.arrayGOUpgRoute[j];
        }
    }

    // Use this for initialization
    void Start () {
        // Two entries so both language ids 0 and 1 have a link for openFBFanpage.
        fbLink.Add("https://www.facebook.com/examplefanpage/");
        fbLink.Add("https://www.facebook.com/examplefanpage/");
        // Without this key the method returns early, which leaves the black screen up.
        if (!PlayerPrefs.HasKey("NgamNonDataOpening")) {
            return;
        } else {
            blackScreen.SetActive(false);
        }
    }

    /// <summary>
    /// Sets up the upgrade rows, fills the fever bar, starts the per-second loop and collects the
    /// tab buttons. Calling it twice would start a second per-second chain, since the first one's
    /// id is overwritten.
    /// </summary>
    public void init() {
        reloadUpgradeUICharacter();
        reloadUpgradeUIStage();

        // reloadUpgradeUIStage has already made the route rows; they are made here only if it
        // left the route panel empty.
        if (panelUIRouteUpgrade != null && panelUIRouteUpgrade.transform.childCount == 0)
        for (int i = 0; i < mainScript.Database.arrayGOUpgRoute.Count; i++) {
            GameObject go = Instantiate(PrefabUpgContent);
            go.transform.SetParent(panelUIRouteUpgrade.transform);
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
            go.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            go.GetComponent<UIContentUpgrade>().sourceGO = mainScript.Database.arrayGOUpgRoute[i];
        }

        // Sets the fever bar from the current MainScript values before the loop starts.
        updateUIFeverTimer();

        // The first tick runs one second after init; each tick then schedules the next one itself.
        IDUpdatePerSec = LeanTween.delayedCall(1, UpdatePerSecond).id;

        // Only direct children of MainUI are scanned, so a tab button nested deeper is not
        // collected.
        tabButtons = new List<GameObject>();
        for (int i = 0; i < MainUI.transform.childCount; i++) {
            if (MainUI.transform.GetChild(i).gameObject.name.Contains("btn_tab")) {
                tabButtons.Add(MainUI.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Clears the shake window; called by UpdatePerSecond once shakeRateCounter has run out.
    /// </summary>
    void countNResetShakeRate() {
        shakeRate = 0;
        shakeRateCounter = 5;
        shakeRateActivated = false;
    }

    /// <summary>
    /// One game second. Steps run in a set order: clock check, arisan timer, mini game timers, the
    /// two Kendang wait timers, the active Kendang timer, shake window, tips countdown, time save,
    /// then scheduling the next call. An early return in the clock check skips everything after it,
    /// including the rescheduling, so the loop stops for good.
    /// </summary>
    public void UpdatePerSecond() {
        //part 1
        if (countBeforeCheckInvalid > 0) {
            countBeforeCheckInvalid -= 1;
        } else {
            // If the system clock now reads earlier than the value stored four ticks ago, a forced
            // popup whose only button quits the game is shown and the loop ends here.
            if (System.DateTime.Now.Ticks < lastTickSaved) {
                UIPopupYesForce.SetActive(true);
                UIPopupYesForce.transform.FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("popupCheatMundurinWaktu");
                UIPopupYesForce.transform.FindChild("btn_ok").FindChild("Text").GetComponent<Text>().text = "Oke";
                UIPopupYesForce.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
                UIPopupYesForce.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {
                    quitGame();
                });
                mainScript.giveBounceEffect(UIPopupYesForce, 1.1f);
                return;
            }

            // Stored only when the check passes, so the next comparison is against the latest good
            // reading.
            lastTickSaved = System.DateTime.Now.Ticks;
            countBeforeCheckInvalid = 3;
        }

        //part 2
        if (mainScript.timerArisan > 0) {
            mainScript.timerArisan -= 1;
            if (mainScript.timerArisan <= 0)
            {
                mainScript.boxArisan.SetActive(true);
            }
        }

        //part 7
        miniGameManager.updateTimerMiniGame1();
        miniGameManager.updateTimerMiniGame2();


        // Decremented on every tick and clamped at 0. The icon shown here can be hidden again a
        // few lines below in the same tick if timerWaitTukangKendang is 0, so the icon stays
        // visible only while the ad wait is over and the Kendang wait is still running.
        mainScript.timerWaitMasKendangAd -= 1;
        if (mainScript.timerWaitMasKendangAd <= 0) {
            btnIconKendang.SetActive(true);
            mainScript.timerWaitMasKendangAd = 0;
        }


        //Timer spawn Mas Kendang
        if (mainScript.timerWaitTukangKendang > 0) {
            mainScript.timerWaitTukangKendang -= 1;
            updateUITimerKendang();

            if (mainScript.timerWaitTukangKendang <= 0) {
                mainScript.startTukangKendang();
            }
        } else {
            btnIconKendang.SetActive(false);
        }

        // Wait timers are saved only while both waits are still running.
        if (mainScript.timerWaitMasKendangAd > 0 && mainScript.timerWaitTukangKendang > 0) {
            mainScript.Database.saveDataWait(); //biar gak sering2 nyave di playerprefs, kita panggil update function ini cuma 1 detik sekali
        }

        //Timer aktif Mas Kendang
        if (mainScript.timerActiveTukangKendang > 0) {
            mainScript.timerActiveTukangKendang -= 1;

            // Example: 3725 seconds left shows as "01:02:05".
            UITimerMain.text = formatToHHMMSS(mainScript.timerActiveTukangKendang);

            if (mainScript.timerActiveTukangKendang <= 0) {
                mainScript.waitNextTukangKendang();

                UITimerMain.gameObject.SetActive(false);

                if (mainScript.masKendangFromAds) {
                    showPopupHasilKendang(false);
                } else {
                    showPopupHasilKendang();
                }
            }
        }

        // Shake window: with shakeRateCounter at 5, ticks count it down to 0 and the following
        // tick calls countNResetShakeRate.
        if (shakeRateActivated) {
            if (shakeRateCounter > 0) {
                shakeRateCounter -= 1;
            } else {
                countNResetShakeRate();
            }
        }


        // fungsiShaking sets the tips timer; once the player has been idle that long, the tips show.
        if (timerTipsControl > 0 && --timerTipsControl <= 0) {
            UIPopupTipsControl.SetActive(true);
        }

        // Saves the time data on every tick, whatever the branches above did.
        mainScript.Database.saveDataTime();

        // The next tick is scheduled only after all of this tick's work, and its id replaces the
        // old one.
        IDUpdatePerSec = LeanTween.delayedCall(1, UpdatePerSecond).id;
    }

    /// <summary>
    /// Cancels only the pending next tick; timers keep their values until resumed.
    /// </summary>
    public void pauseUpdatePerSecond() {
        LeanTween.cancel(IDUpdatePerSec);
    }

    /// <summary>
    /// Runs a tick immediately, which schedules the following one, so the first second after
    /// resuming is counted at once.
    /// </summary>
    public void resumeUpdatePerSecond() {
        UpdatePerSecond();
    }

    /// <summary>
    /// Writes the gold text, then plays a short pulse: the text grows to 1.5× and back and the
    /// background shrinks to 0.9× and back. Existing tweens are cancelled and scales reset first,
    /// so rapid calls restart the pulse instead of stacking scales.
    /// </summary>
    public void updateUIGold() {
        textDuit.text = mainScript.Database.getGoldInString();

        LeanTween.cancel(textDuit.gameObject);
        textDuit.transform.localScale = Vector3.one;
        Vector3 newScale = new Vector3(1.5f, 1.5f, 1.5f);
        LeanTween.scale(textDuit.gameObject, newScale, 0.1f).setLoopPingPong(1);

        LeanTween.cancel(iconGoldBG);
        iconGoldBG.transform.localScale = Vector3.one;
        Vector3 newScale2 = new Vector3(0.9f, 0.9f, 0.9f);
        LeanTween.scale(iconGoldBG, newScale2, 0.1f).setLoopPingPong(1);

        mainScript.giveBounceEffect(iconGold, 1.1f);
    }

    /// <summary>
    /// Orders each spectator's gold text among its siblings by seat depth: index = penumpangMax −
    /// floor(z + 5). With penumpangMax 10 and a seat at z 2.3 the index is 10 − 7 = 3; seats with
    /// smaller z get higher indexes and so draw later, on top.
    /// </summary>
    public void updateSortingGoldGetUI() {
        foreach (var penonton in mainScript.arrayPenonton) {
            penonton.GetComponent<PenontonScript>().textUI.transform.SetSiblingIndex(mainScript.Database.penumpangMax - Mathf.FloorToInt(penonton.GetComponent<PenontonScript>().currentSeat.transform.position.z + 5));
        }
    }

    /// <summary>
    /// Fill is the fraction of fever time left; for example 3 of 10 seconds gives 0.3.
    /// Image.fillAmount clamps the result into 0..1.
    /// </summary>
    public void updateUIFeverTimer() {
        UIFeverTimer.fillAmount = mainScript.feverTimer / mainScript.feverTimerMax;
    }

    // _value = detik
    public string formatToHHMMSS(float _value)
    {
        float howManyBackUp = _value;
        // Example 3725: hours floor(1.03) = 1; minutes floor((3725 − 3600) / 60) = 2; seconds 125
        // − 120 = 5.
        float countHours = Mathf.FloorToInt(howManyBackUp / 3600);
        float minuteOverflow = countHours * 3600;
        float countMinutes = Mathf.FloorToInt((howManyBackUp - minuteOverflow) / 60);
        float secondOverflow = countMinutes * 60;
        float countSeconds = (howManyBackUp - minuteOverflow) - secondOverflow;

        string HH = countHours.ToString();
        string MM = countMinutes.ToString();
        string SS = countSeconds.ToString();
        if (countHours < 10) {
            HH = "0" + countHours.ToString();
        }
        if (countMinutes < 10) {
            MM = "0" + countMinutes.ToString();
        }
        if (countSeconds < 10) {
            SS = "0" + countSeconds.ToString();
        }
        return HH + ":" + MM + ":" + SS;
    }

    /// <summary>
    /// The Unity object check skips everything when the wait text is unassigned or destroyed; the
    /// Kendang content panel is refreshed only while it is showing.
    /// </summary>
    public void updateUITimerKendang()
    {
        if (UITimerWaitKendang) {
            UITimerWaitKendang.text = formatToHHMMSS(mainScript.timerWaitTukangKendang);

            if (UIContentTukangKendang.activeInHierarchy) {
                UIContentTukangKendang.GetComponent<UIContentKendangManager>().updateTimeUI();
            }
        }
    }

    /// <summary>
    /// Refreshes gold, stars, stats, the upgrade rows and the "icon_new" badges on each tab. Does
    /// nothing while a mini game is running.
    /// </summary>
    public void updateUI() {

        if (miniGameManager.isMiniGameMode) {
            return;
        }

        textDuit.text = mainScript.Database.getGoldInString();

        textStars.text = mainScript.Database.stars.ToString();

        // Stats are recalculated before the multiplier and total fare are read below, so those
        // labels show the new values.
        mainScript.Database.updateCharacterStats();

        UpgradeUI.transform.FindChild("BGOpt").FindChild("ui_PlayerMultiplier").FindChild("txt_value").GetComponent<Text>().text = mainScript.Database.characterBonusMultiplier.ToString();

        UpgradeUI.transform.FindChild("BGOpt").FindChild("ui_TotalTarif").FindChild("txt_value").GetComponent<Text>().text = mainScript.Database.getGoldTotalTarif().ToString();

        //jika active baru di iterate
        if (UpgradeUI.activeInHierarchy) {
            // Only the character panel skips children without UIContentUpgrade; the stage and
            // route loops below expect every child to have one.
            for (int j = 0; j < panelUICharUpgrade.transform.childCount; j++) {
                if (panelUICharUpgrade.transform.GetChild(j).GetComponent<UIContentUpgrade>() == null) {
                    continue;
                }
                panelUICharUpgrade.transform.GetChild(j).GetComponent<UIContentUpgrade>().updateMyUI();
            }

            for (int j = 0; j < panelUIStageUpgrade.transform.childCount; j++) {
                panelUIStageUpgrade.transform.GetChild(j).GetComponent<UIContentUpgrade>().updateMyUI();
            }

            for (int j = 0; j < panelUIRouteUpgrade.transform.childCount; j++) {
                panelUIRouteUpgrade.transform.GetChild(j).GetComponent<UIContentUpgrade>().updateMyUI();
            }
        }

        //do not use isActiveInHierarchy cause its disables on init
        tabCharBtn.transform.FindChild("icon_new").gameObject.SetActive(false);
        for (int j = 0; j < mainScript.Database.arrayGOUpgChar.Count; j++) {
            if (mainScript.Database.arrayGOUpgChar[j].GetComponent<UpgradeGOManager>().price + mainScript.Database.arrayGOUpgChar[j].GetComponent<UpgradeGOManager>().priceForUnlocking <= mainScript.Database.gold) {
                tabCharBtn.transform.FindChild("icon_new").gameObject.SetActive(true);
                break;
            }
        }

        //do not use isActiveInHierarchy cause its disables on init
        tabBusBtn.transform.FindChild("icon_new").gameObject.SetActive(false);
        for (int j = 0; j < mainScript.Database.arrayGOUpgStage.Count; j++) {
            if (mainScript.Database.arrayGOUpgStage[j].GetComponent<UpgradeGOManager>().price + mainScript.Database.arrayGOUpgStage[j].GetComponent<UpgradeGOManager>().priceForUnlocking <= mainScript.Database.gold) {
                tabBusBtn.transform.FindChild("icon_new").gameObject.SetActive(true);
                break;
            }
        }

        //do not use isActiveInHierarchy cause its disables on init
        tabRouteBtn.transform.FindChild("icon_new").gameObject.SetActive(false);
        for (int j = 0; j < mainScript.Database.arrayGOUpgRoute.Count; j++) {
            if (mainScript.Database.arrayGOUpgRoute[j].GetComponent<UpgradeGOManager>().price + mainScript.Database.arrayGOUpgRoute[j].GetComponent<UpgradeGOManager>().priceForUnlocking <= mainScript.Database.gold) {
                tabRouteBtn.transform.FindChild("icon_new").gameObject.SetActive(true);
                break;
            }
        }

        //do not use isActiveInHierarchy cause its disables on init
        tabIAPBtn.transform.FindChild("icon_new").gameObject.SetActive(false);
        // The IAP tab badge counts only characters that are still locked and not sold through IAP,
        // and needs gold strictly greater than the price, so gold exactly equal to the price
        // leaves it off.
        for (int j = 0; j < mainScript.mainCharArray.Count; j++) {
            if (!mainScript.mainCharArray[j].GetComponent<CharacterScript>().isUnlocked && !mainScript.mainCharArray[j].GetComponent<CharacterScript>().isIAP) {
                if (mainScript.Database.gold > mainScript.mainCharArray[j].GetComponent<CharacterScript>().price) {
                    tabIAPBtn.transform.FindChild("icon_new").gameObject.SetActive(true);
                    break;
                }
            }
        }

        updateUITimerKendang();
    }

    /// <summary>
    /// Shows or hides the fever popup to match mainScript.feverMode and refreshes the bar either
    /// way.
    /// </summary>
    public void togglePopupFeverUI() {
        if (mainScript.feverMode) {
            UIPopupFeverMode.SetActive(true);
        } else {
            UIPopupFeverMode.SetActive(false);
        }

        updateUIFeverTimer();
    }

    /// <summary>
    /// Opening the playlist closes the upgrade UI, and showUpgradeUI closes the playlist, so the
    /// two panels are never open together through these methods.
    /// </summary>
    public void showPopupUIPlaylistMusic() {
        panelUIPlaylistMusic.SetActive(true);
        MainUI.transform.FindChild("ButtonExtBGM").GetComponent<Image>().sprite = toggleTabActive;
        hideUpgradeUI();
    }

    public void hidePopupUIPlaylistMusic() {
        panelUIPlaylistMusic.SetActive(false);
        MainUI.transform.FindChild("ButtonExtBGM").GetComponent<Image>().sprite = toggleTabNormal;
    }

    public void togglePopupUIPlaylistMusic() {
        if (panelUIPlaylistMusic.activeInHierarchy) {
            hidePopupUIPlaylistMusic();
        } else {
            showPopupUIPlaylistMusic();
        }
    }


    /// <summary>
    /// Each call schedules its own 3.5 second hide, and these hides are not cancelled, so an
    /// earlier call's timer can close a popup opened later.
    /// </summary>
    public void showPopupMasKendangAktif() {
        UIPopupMasKendangAktif.SetActive(true);
        LeanTween.delayedCall(3.5f, () => {
            UIPopupMasKendangAktif.SetActive(false);
        });
    }

    //methods
    public void showUpgradeUI() {
		// SetActive comes before showUpgradeUILastSibling, so that method sees the UI as active
		// and does not call back into showUpgradeUI.
		UpgradeUI.SetActive (true);
		showUpgradeUILastSibling ();
		updateUI ();
		mainCamera.GetComponent<CameraControler> ().zoomToPlayer();

        // While the UI is open and no Kendang period is running, the Kendang figure's first child
        // is hidden and its collider disabled so it cannot be tapped; hideUpgradeUI restores both.
        if (mainScript.tukangKendang.activeInHierarchy && mainScript.timerActiveTukangKendang <= 0) {
            mainScript.tukangKendang.transform.GetChild(0).gameObject.SetActive(false);
            mainScript.tukangKendang.GetComponent<BoxCollider>().enabled = false;
        }

        // The tab background pivot is centred while the UI is open and set to top-centre when it
        // closes.
        MainUI.transform.FindChild("BGTab").GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);

        hidePopupUIPlaylistMusic();
	}

	/// <summary>
	/// refreshToggleTabSprites records the active tab and resets all tab sprites, then lastBtnTab
	/// is cleared at the end, so after closing no tab counts as the current one.
	/// </summary>
	public void hideUpgradeUI() {
        refreshToggleTabSprites();

		UpgradeUI.SetActive (false);

		mainCamera.GetComponent<CameraControler> ().zoomToDefault();

        if (mainScript.tukangKendang.activeInHierarchy && mainScript.timerActiveTukangKendang <= 0) {
            mainScript.tukangKendang.transform.GetChild(0).gameObject.SetActive(true);
            mainScript.tukangKendang.GetComponent<BoxCollider>().enabled = true;
        }

        MainUI.transform.FindChild("BGTab").GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);

        lastBtnTab = null;
    }

	/// <summary>
	/// Plays the button sound and flips the upgrade UI between open and closed.
	/// </summary>
	public void toggleUpgradeUI() {
		mainScript.soundManager.makeButtonSound ();
		if (UpgradeUI.activeInHierarchy == true) {
			hideUpgradeUI();
		} else {
			showUpgradeUI();
		}
	}


	/// <summary>
	/// The last four children of UpgradeUI are the tab panels; whichever is currently last is shown
	/// and the other three hidden, and its name picks the header texts. If the UI is closed,
	/// showUpgradeUI runs first and calls back into this method, so the body then runs twice.
	/// </summary>
	public void showUpgradeUILastSibling() {
		if (UpgradeUI.activeInHierarchy == false) {
			showUpgradeUI ();
		}

        // Relies on the tab panels being the last four children; adding a child after them changes
        // which objects these indexes hit.
        UpgradeUI.transform.GetChild(UpgradeUI.transform.childCount - 4).gameObject.SetActive(false);
        UpgradeUI.transform.GetChild(UpgradeUI.transform.childCount - 3).gameObject.SetActive(false);
        UpgradeUI.transform.GetChild(UpgradeUI.transform.childCount - 2).gameObject.SetActive(false);
        UpgradeUI.transform.GetChild(UpgradeUI.transform.childCount - 1).gameObject.SetActive(true);

		GameObject objLabel = UpgradeUI.transform.FindChild ("BGLabel").gameObject;
		GameObject objDes = UpgradeUI.transform.FindChild ("BGDes").gameObject;
		
        // Both switch panels are hidden first, so only the character tab or the stage tab turns
        // its own one back on.
        UpgradeUI.transform.FindChild ("ui_gantiKarakter").gameObject.SetActive (false);
        UpgradeUI.transform.FindChild("ui_gantiStage").gameObject.SetActive(false);

        if (UpgradeUI.transform.GetChild (UpgradeUI.transform.childCount - 1).name.Contains ("Char")) {
            objLabel.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelChar");
            objDes.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelCharDes");

            UpgradeUI.transform.FindChild("ui_gantiKarakter").gameObject.SetActive(true);
        } else if (UpgradeUI.transform.GetChild (UpgradeUI.transform.childCount - 1).name.Contains ("Stage")) {
            objLabel.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelStage");
            objDes.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelStageDes");

            UpgradeUI.transform.FindChild("ui_gantiStage").gameObject.SetActive(true);
        } else if (UpgradeUI.transform.GetChild(UpgradeUI.transform.childCount - 1).name.Contains("Route")) {
            objLabel.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelPenonton");
            objDes.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelPenontonDes");
        } else if (UpgradeUI.transform.GetChild(UpgradeUI.transform.childCount - 1).name.Contains("IAP")) {
            objLabel.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelIAP");
            objDes.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelIAPDes");
        } else if (UpgradeUI.transform.GetChild(UpgradeUI.transform.childCount - 1).name.Contains("Mission")) {
            objLabel.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelMission");
            objDes.GetComponentInChildren<Text>().text = LEManager.GetLocString("labelMissionDes");
        }

		// The description box starts at 1.2× and eases back to 1×; the cancel stops an earlier
		// bounce from fighting this one.
		LeanTween.cancel (objDes);
		float bounceEffect = 1.2f;
		objDes.transform.localScale = new Vector3 (bounceEffect, bounceEffect, 1);
		LeanTween.scale (objDes, new Vector3 (1, 1, 1), 0.1f).setEase(LeanTweenType.easeOutBack);
	}

    /// <summary>
    /// Character and stage rows are refreshed only while visible, but IAP rows on every call,
    /// visible or not.
    /// </summary>
    public void refreshAllUIContentIAPData() {
        for (int i = 0; i < panelUIIAPUpgrade.transform.childCount; i++) {

            if (panelUIIAPUpgrade.transform.GetChild(i).gameObject.activeInHierarchy) {
                if (panelUIIAPUpgrade.transform.GetChild(i).GetComponent<UIContentCharacter>() != null) {
                    panelUIIAPUpgrade.transform.GetChild(i).GetComponent<UIContentCharacter>().refreshContent();
                }
                if (panelUIIAPUpgrade.transform.GetChild(i).GetComponent<UIContentStage>() != null) {
                    panelUIIAPUpgrade.transform.GetChild(i).GetComponent<UIContentStage>().refreshContent();
                }
            }

            if (panelUIIAPUpgrade.transform.GetChild(i).GetComponent<UIContentIAP>() != null) {
                panelUIIAPUpgrade.transform.GetChild(i).GetComponent<UIContentIAP>().refreshContent();
            }
        }
    }


    public void showPopupLanguage() {
        UIPopupLanguage.SetActive(true);
        mainScript.giveBounceEffect(UIPopupLanguage, 1.1f);
    }


    /// <summary>
    /// The amount shown comes from the caller, 999 when none is given; _isStars picks the star
    /// texts instead of the gold texts.
    /// </summary>
    public void showPopupDuitKurang(long _howMuch = 999, bool _isStars = false) {
		UIPopupDuitKurang.SetActive (true);

        if (_isStars) {
            UIPopupDuitKurang.transform.FindChild("txt_content").GetComponent<Text>().text = 
                LEManager.GetLocString("popupStarsKurangA") + " " + mainScript.Database.formatNumber(_howMuch) + ". \n\n" +
                LEManager.GetLocString("popupStarsKurangB");
        } else {
            UIPopupDuitKurang.transform.FindChild("txt_content").GetComponent<Text>().text = 
                LEManager.GetLocString("popupDuitKurangA") + " " + mainScript.Database.formatNumber(_howMuch) + ". \n\n" +
                LEManager.GetLocString("popupDuitKurangB");
        }

		mainScript.giveBounceEffect (UIPopupDuitKurang, 1.1f);
	}

    /// <summary>
    /// When the wheel preference is the string "0", the wheel opens and the gift badge count is set
    /// to 1; any other value opens the daily reward list and hides the badge.
    /// </summary>
    public void showUIPopupDailyReward() {
        if (PlayerPrefs.GetString("NgamNonDataWheelOfFortune") == "0") {
            UIWheelOfFortune.SetActive(true);
            mainScript.notifGift = 1;
            btnDailyRewards.transform.FindChild("icon_new").FindChild("txt_notif").GetComponent<Text>().text = mainScript.notifGift.ToString();
        } else {
            UIPopupDailyReward.SetActive(true);
            mainScript.giveBounceEffect(UIPopupDailyReward, 1.1f);
            UIPopupDailyReward.GetComponent<PopupDailyReward>().updateUI();
            mainScript.notifGift = 0;
            btnDailyRewards.transform.FindChild("icon_new").gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// The message is the two localized parts with the gold earned while the game was closed placed
    /// between them.
    /// </summary>
    public void showPopupLoadGame() {
		UIPopupLoadGame.SetActive (true);
		UIPopupLoadGame.transform.FindChild ("txt_content").GetComponent<Text> ().text = LEManager.GetLocString("popupLoad") + mainScript.Database.formatNumber(mainScript.goldWhileClosed) + LEManager.GetLocString("popupLoad2");
        mainScript.giveBounceEffect(UIPopupLoadGame, 1.1f);
	}

	public void showPopupIAP () {
		UIPopupIAP.SetActive (true);
		mainScript.giveBounceEffect (UIPopupIAP, 1.1f);

        // The online notice is shown when the Database flag is set or when NgamNonCheckOnline
        // reads 0, which PlayerPrefs.GetInt also returns for a missing key.
        if (mainScript.Database.playerUseLuckyPatcher || PlayerPrefs.GetInt("NgamNonCheckOnline") == 0) {
            UIPopupIAP.transform.FindChild("Atas").FindChild("txt_desOnline").gameObject.SetActive(true);
        } else {
            UIPopupIAP.transform.FindChild("Atas").FindChild("txt_desOnline").gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Shows the speech balloon over _target with the given text, places it at once, and schedules
	/// it to hide after 4 seconds.
	/// </summary>
	public void showBalloonText (Transform _target, string _txt = "halo...") {
		UIBalloonText.SetActive (true);
		balloonTarget = _target;


		updatePosBalloonText ();

		UIBalloonText.transform.FindChild ("txt_content").GetComponent<Text> ().text = _txt;
		mainScript.giveBounceEffect (UIBalloonText, 1.1f);
		// Each call schedules its own hide after 4 seconds and cancels the older pending one, so it
		// cannot close a newer balloon early.
		LeanTween.cancel (idHideBalloon);
		idHideBalloon = LeanTween.delayedCall (4, hideBalloonText).id;
	}

	/// <summary>
	/// Called every frame from Update while the balloon is visible. The background is mirrored to
	/// match the target's side of world x = 0, and the balloon is anchored at the target's viewport
	/// point.
	/// </summary>
	public void updatePosBalloonText() {
        if (balloonTarget == null) {
            hideBalloonText();
            return;
        }

		//flip
		Vector3 localScaleBalloonText = UIBalloonText.transform.FindChild ("bg").GetComponent<RectTransform> ().localScale;
		// Targets left of world x = 0 keep scale 1; targets at x = 0 or right of it mirror the
		// background with −1.
		if (balloonTarget.position.x < 0) {
			//flip x
			localScaleBalloonText.x = 1;
		} else {
			localScaleBalloonText.x = -1;
		}
		UIBalloonText.transform.FindChild ("bg").GetComponent<RectTransform> ().localScale = localScaleBalloonText;

		//update pos
		Vector3 posTarget = Camera.main.WorldToViewportPoint (balloonTarget.position);

        // Only x is clamped to 0.2..0.8 so the balloon stays on screen horizontally; a target at
        // viewport x 0.95 is placed at 0.8. y is left as computed.
        if (posTarget.x < 0.2f) posTarget.x = 0.2f;
        if (posTarget.x > 0.8f) posTarget.x = 0.8f;

        // Setting min and max to the same point pins the balloon to it; the Vector3 becomes a
        // Vector2 here, dropping z.
        UIBalloonText.GetComponent<RectTransform>().anchorMin = posTarget;
        UIBalloonText.GetComponent<RectTransform>().anchorMax = posTarget;
    }

	public void hideBalloonText() {
		mainScript.hideWithBounceEffect (UIBalloonText);
	}

    /// <summary>
    /// _showAdDouble picks between the popup with the ad-double option and the one without; both
    /// get the same text and prize amount.
    /// </summary>
    public void showPopupHasilKendang(bool _showAdDouble = true) {

        GameObject targetUIPopup;

        if (_showAdDouble) {
            targetUIPopup = UIPopupHasilKendang;
        } else {
            targetUIPopup = UIPopupHasilKendangNoAds;
        }

        targetUIPopup.SetActive(true);

        targetUIPopup.transform.FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("MasKendangPopupHasil");
        targetUIPopup.transform.FindChild("txt_content_prize").GetComponentInChildren<Text>().text = mainScript.Database.formatNumber(mainScript.hasilKendangan);

        mainScript.giveBounceEffect(targetUIPopup, 1.1f);
    }

    /// <summary>
    /// The OK listener starts a 60 second Kendang period and progresses mission 3.
    /// RemoveAllListeners removes only listeners added in code, so any listeners set on the button
    /// in the Inspector still run alongside this one.
    /// </summary>
    public void showPopupTutorialKendang() {
        UIPopupYes.SetActive(true);
        UIPopupYes.transform.FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("MasKendangPopup");
        UIPopupYes.transform.FindChild("btn_ok").FindChild("Text").GetComponent<Text>().text = LEManager.GetLocString("btnOkFormal");
        UIPopupYes.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
        UIPopupYes.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {
        mainScript.setupTukangKendang(60, false);
        mainScript.soundManager.makeButtonSound();

        mainScript.theUI.missionManager.progressMissionID(3);
        });

        mainScript.giveBounceEffect(UIPopupYes, 1.1f);
    }


    /// <summary>
    /// Tapping OK restarts the arisan content and resets the arisan timer; the box itself is hidden
    /// by the tap handler in Update.
    /// </summary>
    public void showPopupTutorialArisan() {
        UIPopupTutorialArisan.SetActive(true);

        UIPopupTutorialArisan.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
        UIPopupTutorialArisan.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {
            UIPopupArisan.GetComponent<ArisanScript>().restartGameObject();
            mainScript.resetTimerArisan();

            mainScript.soundManager.makeButtonSound();
        });

        mainScript.giveBounceEffect(UIPopupTutorialArisan, 1.1f);
    }

    /// <summary>
    /// Shows UINotif for _delay seconds, 5 by default. The previous hide is cancelled first so the
    /// new message gets its full time.
    /// </summary>
    public void showNotifGeneric(string _txt, float _delay = 5) {
        LeanTween.cancel(idDelayedCall);
        UINotif.gameObject.SetActive(true);
        UINotif.text = _txt;
        mainScript.giveBounceEffect(UINotif.gameObject, 1.1f);
        idDelayedCall = LeanTween.delayedCall(_delay, () => {
            UINotif.gameObject.SetActive(false);
        }).id;
    }

    public void hideNotifGeneric() {
        LeanTween.cancel(idDelayedCall);
        UINotif.gameObject.SetActive(false);
    }

    /// <summary>
    /// The default button text "Manteb!" works as a marker: when it is passed or left out, the
    /// localized default OK text is used instead. The close button is hidden, so OK is the only way
    /// out.
    /// </summary>
    public void showPopupGeneric(string _txt, string _btntxt = "Manteb!") {
        UIPopupYes.SetActive(true);
        UIPopupYes.transform.FindChild("txt_content").GetComponent<Text>().text = _txt;
        UIPopupYes.transform.FindChild("btn_close").gameObject.SetActive(false);
        if (_btntxt == "Manteb!") {
            _btntxt = LEManager.GetLocString("btnDefaultOk");
        }
        UIPopupYes.transform.FindChild("btn_ok").GetComponentInChildren<Text>().text = _btntxt;
        UIPopupYes.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
        UIPopupYes.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {
            UIPopupYes.SetActive(false);
            mainScript.soundManager.makeButtonSound();
        });
        mainScript.giveBounceEffect(UIPopupYes, 1.1f);
    }

    public void showPopupStats() {
        UIPopupStats.SetActive(true);
        mainScript.giveBounceEffect(UIPopupStats, 1.1f);
    }

    /// <summary>
    /// Refreshes the selection list before the bounce and logs a Firebase Analytics event for the
    /// open.
    /// </summary>
    public void showPopupCharSelect() {
        UIPopupCharacterSelect.SetActive(true);
        UIPopupCharacterSelect.GetComponent<PopupSelectionScript>().updateUI();
        mainScript.giveBounceEffect(UIPopupCharacterSelect, 1.1f);

        #region analytics
        FirebaseAnalytics.LogEvent("click_char_selection");
        #endregion
    }

    public void showPopupStageSelect() {
        UIPopupStageSelect.SetActive(true);
        UIPopupStageSelect.GetComponent<PopupSelectionScript>().updateUI();
        mainScript.giveBounceEffect(UIPopupStageSelect, 1.1f);

        #region analytics
        FirebaseAnalytics.LogEvent("click_stage_selection");
        #endregion
    }

    /// <summary>
    /// Shows the application version from Application.version in the credits.
    /// </summary>
    public void showPopupCredits() {
		UIPopupCredits.SetActive (true);

        UIPopupCredits.transform.FindChild("txt_ver").GetComponent<Text>().text = "ver." + Application.version;

		mainScript.giveBounceEffect (UIPopupCredits, 1.1f);

        #region analytics
        FirebaseAnalytics.LogEvent("click_credits");
        #endregion
    }

	public void showPopupQuit() {
		UIPopupQuit.SetActive (true);
		mainScript.giveBounceEffect (UIPopupQuit, 1.1f);
        // Unity's Caching.CleanCache runs each time the quit popup opens.
        Caching.CleanCache();
    }

    /// <summary>
    /// cloudsave
    /// </summary>

    public void saveDataToCloudManual() {
        // Minutes since DateTime.MinValue on the local clock, stored as a string.
        double tickDB = TimeSpan.FromTicks(DateTime.Now.Ticks).TotalMinutes;
        string newValue = tickDB.ToString();

        // Each field is set if present and added otherwise, so the JSON holds one copy of each
        // key.
        if (mainScript.Database.JSONSaveFile.HasField("TickTime")) {
            mainScript.Database.JSONSaveFile.SetField("TickTime", newValue);
        } else {
            mainScript.Database.JSONSaveFile.AddField("TickTime", newValue);
        }

        if (mainScript.Database.JSONSaveFile.HasField("SaveTime")) {
            mainScript.Database.JSONSaveFile.SetField("SaveTime", DateTime.Now.ToString());
        } else {
            mainScript.Database.JSONSaveFile.AddField("SaveTime", DateTime.Now.ToString());
        }

        if (mainScript.Database.JSONSaveFile.HasField("NgamDDailyCol")) {
            mainScript.Database.JSONSaveFile.SetField("NgamDDailyCol", PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected"));
        } else {
            mainScript.Database.JSONSaveFile.AddField("NgamDDailyCol", PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected"));
        }

        if (mainScript.GetComponent<CloudSaver>().enabled) {
            mainScript.GetComponent<CloudSaver>().SaveGame();
        }
    }

    /// <summary>
    /// Asks for confirmation first. On OK the cloud load runs if CloudSaver is enabled, and a
    /// running tutorial is moved to step 12 and hidden.
    /// </summary>
    public void loadDataFromCloudManual() {
        UIPopupYesNo.SetActive(true);
        mainScript.giveBounceEffect(UIPopupYesNo, 1.1f);

        UIPopupYesNo.transform.FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("popupConfirmSaveCloud");

        UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
        UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {

            if (mainScript.GetComponent<CloudSaver>().enabled) {
                mainScript.GetComponent<CloudSaver>().LoadGame();
            }

            mainScript.soundManager.makeButtonSound();

            UIPopupYesNo.SetActive(false);

            if (mainScript.tutorialScript.gameObject.activeInHierarchy) {
                mainScript.tutorialScript.setTutorialStep(12);
                mainScript.tutorialScript.gameObject.SetActive(false);
            }
        });
    }


    /// <summary>
    /// Same as saveDataToCloudManual.
    /// </summary>
    public void saveDataToCloud() {
        saveDataToCloudManual();
    }

    public void loadDataFromCloud() {
    }

    public void hidePopupQuit() {
		UIPopupQuit.SetActive (false);
	}

	/// <summary>
	/// Refreshes the toggle sprites while the popup is active (see refreshToggleOption), then shows
	/// the Google Play Games name and cloud load button only when signed in.
	/// </summary>
	public void showPopupOption() {
		UIPopupOption.SetActive (true);
        refreshToggleOption();
		mainScript.giveBounceEffect (UIPopupOption, 1.1f);

        if (!PlayGamesPlatform.Instance.IsAuthenticated()) {
            UIPopupOption.transform.FindChild("GoogleContent").FindChild("txt_username").GetComponent<Text>().text = "Not Logged In";
            UIPopupOption.transform.FindChild("GoogleContent").FindChild("btn_loadCloud").gameObject.SetActive(false);
        } else {
            UIPopupOption.transform.FindChild("GoogleContent").FindChild("txt_username").GetComponent<Text>().text = mainScript.Database.GooglePlayerName;
            UIPopupOption.transform.FindChild("GoogleContent").FindChild("btn_loadCloud").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// "indonesia" and "english" set the locale and store 0 or 1 in NgamNonLangID, the index
    /// openFBFanpage uses. Any other id leaves the locale as it was but still runs the refresh.
    /// </summary>
    public void changeLanguage(string _id) {
        if (_id == "indonesia") {
            LEManager.CurrentLocSet = "id";
            PlayerPrefs.SetInt("NgamNonLangID", 0);
        } else if (_id == "english") {
            LEManager.CurrentLocSet = "en-US";
            PlayerPrefs.SetInt("NgamNonLangID", 1);
        }

        #region refreshUI
        for (int j = 0; j < mainScript.Database.arrayGOUpgChar.Count; j++) {
            mainScript.Database.arrayGOUpgChar[j].GetComponent<UpgradeGOManager>().updateLocalized();
        }
        for (int j = 0; j < mainScript.Database.arrayGOUpgStage.Count; j++) {
            mainScript.Database.arrayGOUpgStage[j].GetComponent<UpgradeGOManager>().updateLocalized();
        }
        for (int j = 0; j < mainScript.Database.arrayGOUpgRoute.Count; j++) {
            mainScript.Database.arrayGOUpgRoute[j].GetComponent<UpgradeGOManager>().updateLocalized();
        }

        for (int j = 0; j < panelUIIAPUpgrade.transform.childCount; j++) {
            if (panelUIIAPUpgrade.transform.GetChild(j).GetComponent<UIContentIAP>() != null) {
                panelUIIAPUpgrade.transform.GetChild(j).GetComponent<UIContentIAP>().refreshContent();
            }
        }

        // FindObjectsOfType returns only active objects, so localized textures and objects that
        // are inactive now are not refreshed here.
        LocalizeTexture[] localizeTexArr = FindObjectsOfType<LocalizeTexture>();
        foreach (LocalizeTexture curObj in localizeTexArr) {
            if (curObj.enabled) {
                curObj.refresh();
            }
        }

        LocalizeGOChild[] localizeGOArr = FindObjectsOfType<LocalizeGOChild>();
        foreach (LocalizeGOChild curObj in localizeGOArr) {
            if (curObj.enabled) {
                curObj.refresh();
            }
        }

        for (int i = 0; i < missionManager.arrayMission.Count; i++)
        {
            missionManager.arrayMission[i].GetComponent<MissionToken>().updateLocalized();
        }
        #endregion

        // Closing the upgrade UI and then calling updateUI redraws the labels with the new
        // language.
        hideUpgradeUI();

        missionManager.refreshContentUI();

        mainScript.updateArrayKomentarPenonton();

        updateUI();
    }

    /// <summary>
    /// Google Play Services
    /// </summary>
    public void postScoreToLeaderboard() {
        if (PlayGamesPlatform.Instance.IsAuthenticated()) {
            Social.ReportScore(mainScript.Database.gold, "LEADERBOARD_ID_PLACEHOLDER", (success) => {
                if (success) {
                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
                } else {
                    showPopupGeneric(LEManager.GetLocString("popupFailInternetConnection"), LEManager.GetLocString("btnOkFormal"));
                }
            });
        } else {
            mainScript.gameObject.GetComponent<CloudSaver>().SignInUser();
        }
    }

    /// <summary>
    /// Opens the achievements screen when signed in; otherwise it only starts sign-in.
    /// </summary>
    public void showAchievementsBoard() {
        if (PlayGamesPlatform.Instance.IsAuthenticated()) {
            Social.ShowAchievementsUI();
        } else {
            mainScript.gameObject.GetComponent<CloudSaver>().SignInUser();
        }
    }

    /// <summary>
    /// The first time, while the "icon_new" badge shows, a confirmation appears; its OK hides the
    /// badge and calls this method again, which then takes the else branch and enables the file
    /// browser component on the main camera.
    /// </summary>
    public void openExternalMusicBrowser()
    {
        if (btnExternalMusic.transform.FindChild("icon_new").gameObject.activeInHierarchy)
        {
            UIPopupYesNo.SetActive(true);
            mainScript.giveBounceEffect(UIPopupYesNo, 1.1f);

            UIPopupYesNo.transform.FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("popupChooseMp3");

            UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
            UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() =>
            {
                btnExternalMusic.transform.FindChild("icon_new").gameObject.SetActive(false);
                openExternalMusicBrowser();

                UIPopupYesNo.SetActive(false);
            });

            return;
        }
        else
        {
            testFileBrowser browser = Camera.main.GetComponent<testFileBrowser>();
            browser.enabled = true;
        }
    }

    public void openURL(string _url) {
        Application.OpenURL(_url);
    }

    public void openFBFanpage() {
        // NgamNonLangID must be 0 or 1 to index fbLink; GetInt gives 0 when the key is missing.
        Application.OpenURL(fbLink[PlayerPrefs.GetInt("NgamNonLangID")]);
    }

	/// <summary>
	/// Flips between 1 (muted) and 0. Music and sound go through refreshSoundsOption, which applies
	/// the mute and then updates sprites and saves.
	/// </summary>
	public void toggleMusic() {
		if (musicMute == 1) {
			musicMute = 0;
		} else {
			musicMute = 1;
		}

        refreshSoundsOption();
    }

    public void toggleSound() {
        if (soundMute == 1) {
            soundMute = 0;
        } else {
            soundMute = 1;
        }

        refreshSoundsOption();
    }

    /// <summary>
    /// Vibrate and VFX skip the AudioSource step and go straight to refreshToggleOption.
    /// </summary>
    public void toggleVibrate() {
        if (vibrateMute == 1) {
            vibrateMute = 0;
        } else {
            vibrateMute = 1;
        }

        refreshToggleOption();
    }

    public void toggleVfx() {
        if (vfxMute == 1) {
            vfxMute = 0;
        } else {
            vfxMute = 1;
        }

        refreshToggleOption();
    }

    /// <summary>
    /// Music is the AudioSource on the main camera and sound is the one on the main character; both
    /// must exist when this runs.
    /// </summary>
    public void refreshSoundsOption() {
        AudioSource musicAudio = Camera.main.gameObject.GetComponent<AudioSource>();

        if (musicMute == 1) {
            musicAudio.mute = true;
        } else {
            musicAudio.mute = false;
        }

        AudioSource soundAudio = mainScript.mainChar.gameObject.GetComponent<AudioSource>();

        if (soundMute == 1) {
            soundAudio.mute = true;
        } else {
            soundAudio.mute = false;
        }

        refreshToggleOption();
    }

    /// <summary>
    /// Sets each option sprite (normal means off), applies the VFX switch, and saves all options on
    /// every call.
    /// </summary>
    public void refreshToggleOption() {
		if (musicMute == 1) {
            UIPopupOption.transform.FindChild("btn_music").GetComponent<Image>().sprite = toggleTabNormal;
        } else {
            UIPopupOption.transform.FindChild("btn_music").GetComponent<Image>().sprite = toggleTabActive;
        }

        if (soundMute == 1) {
            UIPopupOption.transform.FindChild("btn_sound").GetComponent<Image>().sprite = toggleTabNormal;
        } else {
            UIPopupOption.transform.FindChild("btn_sound").GetComponent<Image>().sprite = toggleTabActive;
        }

        if (vibrateMute == 1) {
            UIPopupOption.transform.FindChild("btn_vibrate").GetComponent<Image>().sprite = toggleTabNormal;
        } else {
            UIPopupOption.transform.FindChild("btn_vibrate").GetComponent<Image>().sprite = toggleTabActive;
        }

        if (vfxMute == 1) {
            UIPopupOption.transform.FindChild("btn_vfx").GetComponent<Image>().sprite = toggleTabNormal;
            mainScript.GOVfx.SetActive(false);
        } else {
            UIPopupOption.transform.FindChild("btn_vfx").GetComponent<Image>().sprite = toggleTabActive;
            mainScript.GOVfx.SetActive(true);
        }

        // btn_vfx is inactive in the hierarchy whenever UIPopupOption is closed, so calling this
        // with the popup closed leaves GOVfx off whatever vfxMute holds.
        if ( !UIPopupOption.transform.FindChild("btn_vfx").gameObject.activeInHierarchy ) {
            mainScript.GOVfx.SetActive(false);
        }

		mainScript.Database.saveDataOption ();
	}



    /// <summary>
    /// Clicking the tab recorded in lastBtnTab toggles the upgrade UI open or closed.
    /// </summary>
    public void checkToggleCurrentTab(GameObject tabBtn) {
        if (lastBtnTab == tabBtn) {
            toggleUpgradeUI();
        }
    }

    /// <summary>
    /// Records the tab that currently has the active sprite in lastBtnTab and sets every tab back
    /// to normal. Does nothing before init has built tabButtons; destroyed buttons are skipped.
    /// </summary>
    public void refreshToggleTabSprites() {
        if (tabButtons == null) {
            return;
        }
        if (tabButtons.Count > 0) {
            foreach (var curBtn in tabButtons) {
                if (curBtn) {
                    if (curBtn.GetComponent<Image>().sprite == toggleTabActive) {
                        lastBtnTab = curBtn;
                    }
                    curBtn.GetComponent<Image>().sprite = toggleTabNormal;
                }
            }
        }
    }

    public void quitGame() {
        Application.Quit();
    }

    /// <summary>
    /// PlayerPrefs.DeleteAll clears every saved key, options and language included. Upgrades are
    /// then reset, gold is set to 0, stats and UI are refreshed, and gold is written back so its
    /// key exists again.
    /// </summary>
    public void resetAllData() {
        PlayerPrefs.DeleteAll();

        for (int j = 0; j < mainScript.Database.arrayGOUpgChar.Count; j++) {
            mainScript.Database.arrayGOUpgChar[j].GetComponent<UpgradeGOManager>().resetMyData(true);
        }
        for (int j = 0; j < mainScript.Database.arrayGOUpgStage.Count; j++) {
            mainScript.Database.arrayGOUpgStage[j].GetComponent<UpgradeGOManager>().resetMyData(true);
        }
        for (int j = 0; j < mainScript.Database.arrayGOUpgRoute.Count; j++) {
            mainScript.Database.arrayGOUpgRoute[j].GetComponent<UpgradeGOManager>().resetMyData(true);
        }

        mainScript.Database.gold = 0;
        mainScript.Database.updateCharacterStats();
        updateUI();
        mainScript.Database.saveDataGold();
    }

    /// <summary>
    /// Any UI element that accepts raycasts under the point counts, so world taps are ignored
    /// wherever any such element covers the screen.
    /// </summary>
    bool IsPointerOverUIObject(Vector2 position) {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = position;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    GameObject currentActivePopup;
	// Update is called once per frame
	void Update () {

        if (UIBalloonText.activeInHierarchy) {
            updatePosBalloonText();
		}

        if (Input.GetKeyDown(KeyCode.Escape)) {
            mainScript.soundManager.makeButtonSound();

            // An open file browser takes Escape first and nothing else happens that frame.
            if (Camera.main.gameObject.GetComponent<testFileBrowser>().enabled) {
                Camera.main.gameObject.GetComponent<testFileBrowser>().enabled = false;
                return;
            }

            currentActivePopup = null;
            // The loop keeps the last active child, so with several popups open only the one with
            // the highest sibling index closes.
            for (int i = 0; i < PopupUI.transform.childCount; i++) {
                if ( PopupUI.transform.GetChild(i).gameObject.activeInHierarchy ) {
                    currentActivePopup = PopupUI.transform.GetChild(i).gameObject;
                }
            }

            // With no popup open, Escape closes the upgrade UI, then the playlist, then the quit
            // popup, in that order, and otherwise opens the quit popup.
            if (currentActivePopup == null) {
                if (UpgradeUI.activeInHierarchy) {
                    hideUpgradeUI();
                } else if (panelUIPlaylistMusic.activeInHierarchy) {
                    hidePopupUIPlaylistMusic();
                } else if (UIPopupQuit.activeInHierarchy) {
                    hidePopupQuit();
                } else {
                    showPopupQuit();
                }
            } else {
                currentActivePopup.SetActive(false);
            }
        }

        if (Input.touchCount > 0) {
            for (int i = 0; i < Input.touchCount; i++) {
                Touch touch = Input.GetTouch(i);
                // Only the first frame of each touch counts, so holding or dragging does not
                // repeat the action.
                if (touch.phase == TouchPhase.Began) {
                    // The mouse is handled below only when there is no touch, so a tap that also
                    // reports the mouse button reaches a world object once.
                    if (IsPointerOverUIObject(touch.position) == false) {
                        int layerMask = LayerMask.GetMask("Clickable Objects");
                        Ray ray = Camera.main.ScreenPointToRay(touch.position);
                        RaycastHit hit;
                        // Rays reach 100 units. "TukangKendang" and "BoxArisan" must match
                        // exactly, while any name containing "LikeForMoney" needs a
                        // ClickAndGetMoney component.
                        if (Physics.Raycast(ray, out hit, 100.0f, layerMask)) {
                            GameObject go = hit.collider.gameObject;
                            if (go.name == "TukangKendang") {
                                showPopupTutorialKendang();
                            }

                            if (go.name == "BoxArisan") {
                                showPopupTutorialArisan();
                                mainScript.boxArisan.SetActive(false);
                            }

                            if (go.name.Contains("LikeForMoney")) {
                                go.GetComponent<ClickAndGetMoney>().clicked();
                            }
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonDown(0) && Input.touchCount == 0) {
			if (IsPointerOverUIObject(Input.mousePosition) == false) {

				int layerMask = LayerMask.GetMask("Clickable Objects");
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100.0f, layerMask)) {
					GameObject go = hit.collider.gameObject;
					if (go.name == "TukangKendang") {
						showPopupTutorialKendang();
					}

					if (go.name == "BoxArisan") {
						showPopupTutorialArisan();
						mainScript.boxArisan.SetActive(false);
					}

                    if (go.name.Contains("LikeForMoney")) {
                        go.GetComponent<ClickAndGetMoney>().clicked();
                    }
                }
			}
		}
	}

    /// <summary>
    /// The OK button adds the typed name to wwwFormScreenCaptured, the form TakeScreenShotAndShare
    /// creates.
    /// </summary>
    public void showPopupInput() {
        UIPopupInput.SetActive(true);

        mainScript.giveBounceEffect(UIPopupInput, 1.1f);

        UIPopupInput.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
        UIPopupInput.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {
            string newName = UIPopupInput.transform.FindChild("BGContentInput").GetComponent<InputField>().text;
            wwwFormScreenCaptured.AddField("name", newName);

            UIPopupInput.SetActive(false);
        });
    }

    WWWForm wwwFormScreenCaptured;
    bool isTakingScreenshotLoginFB = false;
    /// <summary>
    /// Gold granted for the daily share; set by prepareCapture as total fare × 100.
    /// </summary>
    long bonusShareHarian;


    /// <summary>
    /// Captures the screen to PNG, moves the file into a fixed external folder, and opens the
    /// Android share sheet with it. One second later the daily share bonus is paid once if pending,
    /// and mission 8 is progressed on every share.
    /// </summary>
    private void TakeScreenShotAndShare()
    {
        // A fresh form on every capture drops any name added for an earlier one.
        wwwFormScreenCaptured = new WWWForm();

        Texture2D screenTex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // Reads the full screen from the current render target into an RGB texture; the texture is
        // destroyed once encoded since only the PNG bytes are kept.
        screenTex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTex.Apply();

        byte[] bytes = screenTex.EncodeToPNG();
        Destroy(screenTex);

        //// nama file \\
        string fileName = "Ngamen_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";
        string filename = Path.Combine(Application.persistentDataPath, fileName);
        File.WriteAllBytes(filename, bytes);

        /// Create a directory , so that photo can be viewed in gallery \\\
        string filedir = "/mnt/sdcard/NgamenNonstop/";

        if (!Directory.Exists(filedir)) {
            Directory.CreateDirectory(filedir);
        }

        // Move file path \\
        string filePath = filedir + fileName;
        // Written under persistentDataPath first and then moved, so the external folder holds the
        // finished file.
        File.Move(filename, filePath);

        string yourSubject = "Ngamen Nonstop Ixsario";
        string yourTitle = "Ngamen Nonstop";
        string yourDescription = "download gratis disini: https://download.example/ngamen #NgamenNonstop #Game #Indonesia #GameIndonesia ";

        // Builds an ACTION_SEND intent for an image with subject, title and text extras, using
        // Android Java calls.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), yourSubject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), yourTitle);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), yourDescription);

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", filePath);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

        //check file exist or not \\
        bool ifExist = fileObject.Call<bool>("exists");
        Debug.Log("File exist : " + ifExist);
        // The image stream is attached only when the moved file exists; otherwise the text is
        // shared alone.
        if (ifExist) {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        unityActivity.Call("startActivity", intentObject);

        LeanTween.delayedCall(1, () => {
            // "1" marks a pending bonus, set when the player accepts the offer in prepareCapture;
            // changing it to "2" before paying makes the bonus pay once.
            if (PlayerPrefs.GetString("NgamNonDataDailyReward") == "1") {
                PlayerPrefs.SetString("NgamNonDataDailyReward", "2");
                mainScript.Database.gold += bonusShareHarian;
                mainScript.theUI.updateUIGold();
                mainScript.theUI.showPopupGeneric(LEManager.GetLocString("popupThanksShare") + mainScript.Database.formatNumber(bonusShareHarian), "Manteb!");
            }
        });
        mainScript.theUI.missionManager.progressMissionID(8);
    }

    /// <summary>
    /// Opens the music browser directly when write access is granted; otherwise shows the
    /// permission popup, whose OK sends the request and closes the popup at once. The answer
    /// arrives later through the two callbacks: granted opens the browser, denied shows a notice.
    /// </summary>
    public void requestPermissionBeforeFileBrowser() {
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)) {
            openExternalMusicBrowser();
        } else {
            UIPopupPermission.SetActive(true);

            UIPopupPermission.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
            UIPopupPermission.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {

                UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
                    () => {
                        openExternalMusicBrowser();
                    },
                    () => {
                        showPopupGeneric(LEManager.GetLocString("popupAccessDenied"), LEManager.GetLocString("btnOkFormal"));
                    });

                UIPopupPermission.SetActive(false);
            });

            mainScript.giveBounceEffect(UIPopupPermission, 1.1f);
        }
    }

    /// <summary>
    /// Same permission flow as for the file browser, continuing into prepareCapture when access is
    /// granted.
    /// </summary>
    public void requestPermissionBeforeCapture() {
        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)) {
            prepareCapture();
        } else {
            UIPopupPermission.SetActive(true);

            UIPopupPermission.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
            UIPopupPermission.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {

                UniAndroidPermission.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE,
                    () => {
                        prepareCapture();
                    },
                    () => {
                        showPopupGeneric(LEManager.GetLocString("popupAccessDenied"), LEManager.GetLocString("btnOkFormal"));
                    });

                UIPopupPermission.SetActive(false);
            });

            mainScript.giveBounceEffect(UIPopupPermission, 1.1f);
        }
    }

    /// <summary>
    /// Works out the bonus first, for example a total fare of 250 gives 25000. While the capture
    /// badge shows, a bonus offer appears; its OK hides the badge, calls this again (now taking the
    /// else branch) and marks the bonus as pending. Otherwise the upgrade UI closes and the capture
    /// button panel appears.
    /// </summary>
    public void prepareCapture() {
        bonusShareHarian = mainScript.Database.getGoldTotalTarif() * 100;

        if (MainUICaptureButton.transform.FindChild("icon_new").gameObject.activeInHierarchy) {
            UIPopupYesNo.SetActive(true);
            mainScript.giveBounceEffect(UIPopupYesNo, 1.1f);

            UIPopupYesNo.transform.FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("popupShareBonus") + mainScript.Database.formatNumber(bonusShareHarian);

            UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
            UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {
                MainUICaptureButton.transform.FindChild("icon_new").gameObject.SetActive(false);
                mainScript.soundManager.makeButtonSound();
                prepareCapture();
                PlayerPrefs.SetString("NgamNonDataDailyReward", "1");

                UIPopupYesNo.SetActive(false);
            });
            return;
        } else {
            hideUpgradeUI();
            panelButtonCapture.SetActive(true);
        }
    }

    /// <summary>
    /// The capture panel is hidden and the shot taken 0.1 seconds later, so the panel does not
    /// appear in the image.
    /// </summary>
    public void clickCapture() {
        panelButtonCapture.SetActive(false);
        LeanTween.delayedCall(0.1f, TakeScreenShotAndShare);
    }

    /// <summary>
    /// Shows the big popup with a loading text right away; the coroutine replaces that text when
    /// the download finishes or fails.
    /// </summary>
    public void checkInfoTerbaru() {
        StartCoroutine(CheckInfoFunction());
        UIPopupYesBig.SetActive(true);
        UIPopupYesBig.transform.FindChild("BGContent").FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("textLoading");
        UIPopupYesBig.transform.FindChild("btn_ok").FindChild("Text").GetComponent<Text>().text = LEManager.GetLocString("btnClose");
        UIPopupYesBig.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
        UIPopupYesBig.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() => {
            UIPopupYesBig.SetActive(false);
        });
        mainScript.giveBounceEffect(UIPopupYesBig, 1.1f);
    }

    /// <summary>
    /// Fetches a plain text file with WWW and shows its content as is, or a fixed failure text when
    /// w.error is set.
    /// </summary>
    IEnumerator CheckInfoFunction() {
        WWW w = new WWW("http://ixsario.example/NgamenNonstop/news.txt");
        yield return w;
        if (w.error != null) {
            Debug.Log("Error .. " + w.error);
            UIPopupYesBig.transform.FindChild("BGContent").FindChild("txt_content").GetComponent<Text>().text = "gagal memuat data";
        }

        else {
            Debug.Log("Found ... ==>" + w.text + "<==");
            UIPopupYesBig.transform.FindChild("BGContent").FindChild("txt_content").GetComponent<Text>().text = w.text;
        }
    }
}
