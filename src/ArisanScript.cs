/*
 * Runs a timed shake-to-open reward popup. restartGameObject resets the counters, shows the popup
 * and starts a once-per-second countdown through LeanTween. Each countShake call fills a progress
 * bar. Reaching shakeCountMax opens the box and calls finishShaking; reaching zero seconds first
 * calls finishFailed instead. finishShaking adds a random gold amount, plays effects, saves, and
 * sets up the ad button, which shows a rewarded video that pays the same amount again, or pays
 * three times more directly when the PlayerPrefs flag NgamNonDataArisanJitu is 1.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine.Events;
using Firebase.Analytics;

public class ArisanScript : MonoBehaviour {
	/// <summary>
	/// Seconds left to finish shaking; a value of zero or less stops the countdown loop.
	/// </summary>
	public int countDown;
	public int shakeCount;
	public int shakeCountMax;
	public Animator myBoxAnimator;
	public GameObject particleEfek;
	public GameObject bgEfek;
	public AudioClip arisanGetSound;
	GameObject btnOk;
	GameObject btnIklan;

	[HideInInspector]
	public GameObject myBoxArisanGO;
	private MainScript mainScript;
	/// <summary>
	/// Set on success so shakes that come after the maximum cannot pay the reward a second time.
	/// </summary>
	private bool finished;
	private int currentLimit;
	/// <summary>
	/// Kept after finishShaking so the button callbacks can pay a multiple of the same roll later.
	/// </summary>
	private int randomPrice;

	void Awake() {
		mainScript = FindObjectOfType<MainScript>();
		myBoxArisanGO = mainScript.boxArisan;

		// Both children must exist, or the .gameObject access throws and the script never
		// initialises.
		btnOk = transform.FindChild("btn_ok").gameObject;
		btnIklan = transform.FindChild("btn_iklan").gameObject;
	}

	public void restartGameObject() {
		finished = false;
		countDown = 10;
		shakeCount = 0;
		shakeCountMax = 20;
		
		gameObject.SetActive(true);
		btnOk.SetActive(false);
		btnIklan.SetActive(false);

		transform.FindChild("PanelContent").FindChild("txt_countdown").gameObject.SetActive(true);
		transform.FindChild("PanelContent").FindChild("txt_content").GetComponent<Text>().text = LocalizationEditor.LEManager.GetLocString("popupArisanKocok");
		transform.FindChild("PanelContent").FindChild("txt_content_prize").gameObject.SetActive(false);
		
		myBoxAnimator.SetTrigger("Shake");
		
		particleEfek.SetActive(false);
		bgEfek.SetActive(false);
		
		// The first call decrements at once, so the timer shows 9 and then reschedules itself
		// every second.
		updateEachSecond();
		updateBarProgress();
	}

	public void countShake() {
		shakeCount++;
		updateBarProgress();
		if (shakeCount >= shakeCountMax) {
			if (!finished) {
				finished = true;
				// Clamped so the bar fill stays at exactly 1.
				shakeCount = shakeCountMax;
				myBoxAnimator.SetTrigger("Open");
				finishShaking();
			}
		}
	}

	private void updateBarProgress() {
		// The float cast avoids integer division: 5 shakes of 20 give 0.25, not 0.
		transform.FindChild("PanelContent").FindChild("img_progress").FindChild("img_value").GetComponent<Image>().fillAmount = ((float)shakeCount / shakeCountMax);
	}

	public void finishShaking() {
		// With the countdown at zero, any pending updateEachSecond call returns without calling
		// finishFailed.
		countDown = 0;
		transform.FindChild("PanelContent").FindChild("txt_countdown").gameObject.SetActive(false);
		particleEfek.SetActive(true);
		bgEfek.SetActive(true);
		foreach(Renderer r in particleEfek.GetComponentsInChildren<Renderer>()) {
			// The layer check keeps sortingOrder from climbing by 10 on every win.
			if (r.sortingLayerName != "UILayer") {
				r.sortingLayerName = "UILayer";
				r.sortingOrder = r.sortingOrder+10;
			}
		}
		// Cancels the pending countdown call so the loop cannot fire after a win.
		LeanTween.cancel(gameObject);
		
		randomPrice = getRandomPrice();

		mainScript.Database.gold += randomPrice;
		mainScript.theUI.updateUIGold();
		
		transform.FindChild("PanelContent").FindChild("txt_content").GetComponent<Text>().text = LocalizationEditor.LEManager.GetLocString("popupArisanKocokReward");
		
		transform.FindChild("PanelContent").FindChild("txt_content_prize").gameObject.SetActive(true);
		transform.FindChild("PanelContent").FindChild("txt_content_prize").GetComponentInChildren<Text>().text = mainScript.Database.formatNumber(randomPrice);

		btnOk.SetActive(true);
		btnIklan.SetActive(true);
		// Clearing first stops listeners from stacking up across rounds.
		btnIklan.GetComponent<Button>().onClick.RemoveAllListeners();
		btnIklan.GetComponent<Button>().onClick.AddListener(() => {
			// The limit is read at click time, so each click spends one from the stored value.
			PlayerPrefs.SetInt("NgamNonVideoAdsLimit", PlayerPrefs.GetInt("NgamNonVideoAdsLimit") - 1);
			ShowRewardedAd();
			FirebaseAnalytics.LogEvent("click_iklan_arisandouble");
		});
		
		if (mainScript.theUI.vibrateMute == 0f) {
			Vibration.Vibrate(2000);
		}
		mainScript.soundManager.MakeSound(arisanGetSound);

		mainScript.theUI.missionManager.progressMissionID(2);
		mainScript.theUI.saveDataToCloud();

		// On first use the limit defaults to one ad.
		if (!PlayerPrefs.HasKey("NgamNonVideoAdsLimit")) {
			PlayerPrefs.SetInt("NgamNonVideoAdsLimit", 1);
		}
		
		currentLimit = PlayerPrefs.GetInt("NgamNonVideoAdsLimit");
		
		if (currentLimit <= 0) {
			btnIklan.GetComponent<Button>().interactable = false;
			btnIklan.transform.FindChild("txt").GetComponent<Text>().text = LocalizationEditor.LEManager.GetLocString("labelNoAds");
			btnIklan.transform.FindChild("txt_bonus").GetComponent<Text>().text = string.Empty;
		} else {
			btnIklan.GetComponent<Button>().interactable = true;
			btnIklan.transform.FindChild("txt").GetComponent<Text>().text = LocalizationEditor.LEManager.GetLocString("labelViewAds")+" ("+currentLimit+")";
			btnIklan.transform.FindChild("txt_bonus").GetComponent<Text>().text = "BONUS 2X";
		}
		
		// This path ignores the ad limit, hides OK, centres the button and replaces the ad
		// listener.
		if (PlayerPrefs.GetInt("NgamNonDataArisanJitu") == 1) {
			btnOk.SetActive(false);
			btnIklan.GetComponent<Button>().interactable = true;
			btnIklan.transform.FindChild("txt").GetComponent<Text>().text = "Arisan Jitu";
			btnIklan.transform.FindChild("txt_bonus").GetComponent<Text>().text = "BONUS 4X";
			Vector3 v = btnIklan.GetComponent<RectTransform>().localPosition;
			v.x = 0;
			btnIklan.GetComponent<RectTransform>().localPosition = v;

			btnIklan.GetComponent<Button>().onClick.RemoveAllListeners();
			btnIklan.GetComponent<Button>().onClick.AddListener(() => {
				// Three more on top of the base payout makes four in total: a 5000 roll adds 15000
				// here, and 20000 is shown.
				mainScript.Database.gold += randomPrice*3;
				mainScript.theUI.updateUIGold();
				mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupHaveArisanJitu")+" "+mainScript.Database.formatNumber(randomPrice*4), "Manteb!");
				gameObject.SetActive(false);
			});
		}
	}

	public void finishFailed() {
		this.gameObject.SetActive(false);
		LeanTween.cancel(gameObject);
		mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupFailArisan"), LocalizationEditor.LEManager.GetLocString("btnOkFormal"));
	}

	int getRandomPrice() {
		// Random.value lies in [0,1], so the ceiling gives 0 to 10; 0.37 gives 4000, which a
		// multiplier of 1.5 turns into 6000.
		int price = 1000*Mathf.CeilToInt(10f*Random.value);
		price = Mathf.FloorToInt(price*mainScript.Database.characterBonusMultiplier);
		return price;
	}

	void updateMyUI() {
		transform.FindChild("PanelContent").FindChild("txt_countdown").GetComponent<Text>().text = mainScript.theUI.formatToHHMMSS(countDown);
		mainScript.giveBounceEffect(transform.FindChild("PanelContent").FindChild("txt_countdown").gameObject, 1.1f);
	}

	void updateEachSecond() {
		// The loop ends when the popup is hidden, for example after success or an ad.
		if (!this.gameObject.activeInHierarchy) {
			return;
		}
		
		if (countDown <= 0) { return; }
		if (countDown > 0) {
			countDown--;
			updateMyUI();
			// The timer reached zero before enough shakes, so the round fails.
			if (countDown <= 0) {
				finishFailed();
			}
		}
		
		LeanTween.delayedCall(1, () => updateEachSecond());
	}

	public void ShowRewardedAd() {
		// The popup closes even if no ad is ready.
		gameObject.SetActive(false);
		if (Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		} else {
			mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupFailShowingAd"), LocalizationEditor.LEManager.GetLocString("btnOkFormal"));
		}
	}
	
	private void HandleShowResult (ShowResult result)
	{
		// Only a finished ad pays; a skipped one gives nothing and shows no message.
		switch (result) {
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			setReward();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupFailShowingAd"), LocalizationEditor.LEManager.GetLocString("btnOkFormal"));
			break;
		}
    }

	void setReward() {
		// Adds the base roll again, so the amount shown is twice the original.
		mainScript.Database.gold += randomPrice;
		mainScript.theUI.updateUIGold();
		mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupAdArisanSuccess")+" "+mainScript.Database.formatNumber(randomPrice*2), "Manteb!");
	}
}
