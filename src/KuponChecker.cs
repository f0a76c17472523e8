/*
 * Handles codes typed into a text field. Check first matches a fixed set of local command strings,
 * each of which changes game state or settings and closes the panel. Any other input starts
 * CheckInfoFunction, which downloads a "code;prize" line and compares the input against it and
 * against a token that CheckKeyCheat fetched once in Start. A matching server code pays out gold
 * once per stored code, tracked in PlayerPrefs. Each branch of the server check hides the loading
 * popup and deactivates this panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class KuponChecker : MonoBehaviour {

	public GameObject inputText;

	MainScript mainScript;
	/// <summary>
	/// The token stays null until the download in CheckKeyCheat succeeds, and while it is null or
	/// empty both token comparisons are skipped.
	/// </summary>
	string cheatTokenString = null;

	void Awake()
	{
		mainScript=FindObjectOfType<MainScript>();
	}

	void Start()
	{
		StartCoroutine (CheckKeyCheat ());
	}

	string codeFromServer = null;
	long prize;
	string kodeDariInput;

	public void Check()
	{
		// The text is read straight from the Text component, and every comparison below is exact
		// and case-sensitive.
		kodeDariInput = inputText.GetComponent<Text>().text;

		//hard coded cheat
		if(kodeDariInput=="clearalldata")
		{
			mainScript.theUI.resetAllData();

			mainScript.theUI.showPopupQuit();
			this.gameObject.SetActive(false);
			return;
		}
		else if(kodeDariInput=="hidepaket01")
		{
			mainScript.theUI.btnIconPaketRamadan.SetActive(false);
			PlayerPrefs.SetInt("NgamNonDataIAPRamadan",1);
			this.gameObject.SetActive(false);
			return;
		}
		else if(kodeDariInput=="clearwarungdata")
		{
			mainScript.mainStageArray[1].GetComponent<BusScript>().isUnlocked=false;
			mainScript.theUI.showPopupGeneric("stage warung locked","Manteb!");
			this.gameObject.SetActive(false);
			return;
		}
		else if(kodeDariInput=="cleararidata")
		{
			mainScript.mainCharArray[2].GetComponent<CharacterScript>().isUnlocked=false;
			mainScript.theUI.showPopupGeneric("karakter ari locked","Manteb!");
			this.gameObject.SetActive(false);
			return;
		}
		else if(kodeDariInput=="wheeloffortune")
		{
			mainScript.theUI.UIWheelOfFortune.SetActive(true);
			this.gameObject.SetActive(false);
			return;
		}
		else if(kodeDariInput=="showdebugger" || kodeDariInput=="toggledebugger")
		{
			// This toggles the debugger, so "showdebugger" also hides it when it is already
			// active.
			if(mainScript.debuggerGO.activeInHierarchy)
			{
				mainScript.debuggerGO.SetActive(false);
				mainScript.theUI.showPopupGeneric("debugger disabled","Manteb!");
			}
			else
			{
				mainScript.debuggerGO.SetActive(true);
				mainScript.theUI.showPopupGeneric("debugger active","Manteb!");
			}
			this.gameObject.SetActive(false);
			return;
		}
		else if(kodeDariInput=="english")
		{
			LocalizationEditor.LEManager.CurrentLocSet="en-US";
			mainScript.theUI.missionManager.refreshContentUI();
			mainScript.theUI.showPopupGeneric("bahasa diset ke bahasa inggris","Manteb!");
			this.gameObject.SetActive(false);
			return;
		}
		else if(kodeDariInput=="indonesia")
		{
			LocalizationEditor.LEManager.CurrentLocSet="id";
			mainScript.theUI.missionManager.refreshContentUI();
			mainScript.theUI.showPopupGeneric("bahasa diset ke bahasa indonesia","Manteb!");
			this.gameObject.SetActive(false);
			return;
		}
		else if(kodeDariInput.StartsWith("turnbacktime"))
		{
			int jmlH;
			// The suffix after the 12-character prefix is parsed, and a missing or non-numeric
			// suffix leaves jmlH at 0. For example, "turnbacktime3" with 10 days collected stores
			// 7, and the result is clamped to 0..30.
			int.TryParse(kodeDariInput.Substring(12), out jmlH);

			int rewardDaysCollected=PlayerPrefs.GetInt("NgamNonDataDailyLongRewardCollected");

			PlayerPrefs.SetInt("NgamNonDataDailyLongRewardCollected",Mathf.Clamp(rewardDaysCollected-jmlH,0,30));
			mainScript.theUI.showPopupGeneric("data daily reward mundur "+jmlH.ToString()+" hari","Manteb!");
			this.gameObject.SetActive(false);
			return;
		}

		//reach server here
		StartCoroutine (CheckInfoFunction ());

		// The popup stays up while the request runs, and the 8-second delayed call hides it even
		// if the request never answers.
		mainScript.theUI.UIPopupLoading.SetActive(true);
		mainScript.theUI.UIPopupLoading.transform.FindChild("txt_content").GetComponent<Text>().text=
			LocalizationEditor.LEManager.GetLocString("textLoadingConfirmCoupon");

		mainScript.giveBounceEffect(mainScript.theUI.UIPopupLoading,1.1f);
		LeanTween.delayedCall (8f, () => {
			mainScript.theUI.UIPopupLoading.SetActive(false);
		});
	}

	IEnumerator CheckInfoFunction() 
	{
		WWW w = new WWW("http://gamehost.example/NgamenNonstop/activeCoupon.txt");
		yield return w;
		if (w.error != null)
		{
			Debug.Log("Error .. " + w.error);
			fungsiKoneksiGagal ();
		}
		else
		{
			Debug.Log("Found ... ==>" + w.text +"<==");
			string dataget = w.text;

			// At least two ';'-separated fields are expected: the code, then the prize as a 64-bit
			// integer. Any further fields are ignored.
			string[] parsedData = dataget.Split(new char[] {';'});

			codeFromServer = parsedData[0];
			prize = System.Convert.ToInt64(parsedData[1]);

			bool hasToken = !string.IsNullOrEmpty(cheatTokenString);

			// This matches input equal to the server code followed by the token.
			if(hasToken && kodeDariInput==codeFromServer+cheatTokenString)
			{
				mainScript.kucingKeberuntungan.SetActive(true);
				mainScript.Database.saveDataIAP();
				mainScript.theUI.showNotifGeneric("sukses",5f);
				mainScript.theUI.UIPopupLoading.SetActive(false);
				this.gameObject.SetActive(false);
			}

			else if(hasToken && kodeDariInput==cheatTokenString+cheatTokenString+cheatTokenString)
			{
				mainScript.addStars(1000);
				mainScript.Database.saveDataGold();
				mainScript.theUI.showNotifGeneric("sukses",5f);
				mainScript.theUI.UIPopupLoading.SetActive(false);
				this.gameObject.SetActive(false);
			}

			else if(kodeDariInput==codeFromServer)
			{
				//cek sudah pernah dipakai
				if(PlayerPrefs.HasKey("NgamNonDataKupon"))
				{
					if(PlayerPrefs.GetString("NgamNonDataKupon")==kodeDariInput)
					{
						fungsiSudahPernahRedeem();
						yield break;
					}
				}

				fungsiGiveReward();

				//try consume
				inputText.GetComponent<Text>().text=string.Empty;

				//save it
				PlayerPrefs.SetString("NgamNonDataKupon",kodeDariInput);

				//firebase event
				FirebaseAnalytics.LogEvent("sukses_klaim_kupon","kode",kodeDariInput);
			}

			else
			{
				fungsiKuponTidakCocok();
			}
		}
	}

	void fungsiGiveReward()
	{
		mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("textConfirmCouponSuccess")+" "+ mainScript.Database.formatNumber(prize)+"!","Manteb!");
		// The prize is shown as the full long but passed to addGold narrowed to int.
		mainScript.addGold((int)prize);

		mainScript.theUI.UIPopupLoading.SetActive(false);
		this.gameObject.SetActive(false);
	}

	void fungsiKoneksiGagal()
	{
		mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("popupFailInternetConnection"),"Ok");
		mainScript.theUI.UIPopupLoading.SetActive(false);
		this.gameObject.SetActive(false);
	}

	void fungsiKuponTidakCocok()
	{
		mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("textConfirmCouponFail"),"Ok");
		mainScript.theUI.UIPopupLoading.SetActive(false);
		this.gameObject.SetActive(false);
	}

	void fungsiSudahPernahRedeem()
	{
		mainScript.theUI.showPopupGeneric(LocalizationEditor.LEManager.GetLocString("textConfirmCouponClaimed"),"Ok");
		mainScript.theUI.UIPopupLoading.SetActive(false);
		this.gameObject.SetActive(false);
	}

	IEnumerator CheckKeyCheat() 
	{
		WWW w = new WWW("http://gamehost.example/other/token.txt");

		yield return w;

		if (w.error == null)
		{
			// The whole response body becomes the token as-is, including any trailing whitespace
			// or newline.
			cheatTokenString=w.text;
		}
	}
}
