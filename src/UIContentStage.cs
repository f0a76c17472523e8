/*
 * Builds one stage entry in the stage list. refreshContent picks one of three states: current
 * stage with the button hidden, unlocked stage with "Pasang" leading to a change confirmation, or
 * locked stage with "Beli" and its price. The yes/no popup's OK then writes Database.stageID and
 * refreshes the stage and the IAP shop entries.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIContentStage : MonoBehaviour {

	public int myID;

	private Text txt_name;
	private Text txt_des;
	private Button btn_upgrade;

	
	private MainScript mainScript;
	// Use this for initialization
	void Awake() {
		mainScript = (MainScript)GameObject.FindObjectOfType(typeof(MainScript));
		
		txt_name = transform.FindChild ("txt_name").GetComponent<Text>();
		
		txt_des = transform.FindChild ("txt_des").GetComponent<Text>();
		btn_upgrade = transform.FindChild ("btn_upgrade").GetComponent<Button>();

		// Unlike UIContentIAP, the content is filled in Awake. This relies on MainScript's
		// Database and mainStageArray already being set up at that point.
		refreshContent ();
	}


	public void refreshContent(){
		// The new-item marker starts hidden and is shown only for a locked stage the player can
		// afford.
		transform.FindChild ("icon_new").gameObject.SetActive (false);

		if (mainScript.Database.stageID == myID) {
			txt_des.text = "Sedang manggung disini";
			btn_upgrade.gameObject.SetActive (false);
		} else {
			txt_des.text = "Klik tombol untuk pindah panggung";
			btn_upgrade.gameObject.SetActive (true);
			// refreshContent can run many times, so old listeners are removed to stop one click
			// from running several actions.
			btn_upgrade.onClick.RemoveAllListeners();

			if (mainScript.mainStageArray [myID].GetComponent<BusScript> ().isUnlocked) {
				btn_upgrade.transform.FindChild ("Text").GetComponent<Text> ().text = "Pasang";
				btn_upgrade.transform.FindChild ("icon").gameObject.SetActive (false);
				btn_upgrade.transform.FindChild ("txt_price").gameObject.SetActive (false);

				
				btn_upgrade.onClick.AddListener(() =>
				                                {
					confirmChangeStage();
				}
				);
			}
			else{
				long price = mainScript.mainStageArray [myID].GetComponent<BusScript> ().price;
				// The comparison is strict: with a price of 1000, gold of 1000 shows no marker and
				// gold of 1001 does.
				if(mainScript.Database.gold > price){
					transform.FindChild ("icon_new").gameObject.SetActive (true);
				}
				btn_upgrade.transform.FindChild ("icon").gameObject.SetActive (true);
				btn_upgrade.transform.FindChild ("txt_price").gameObject.SetActive (true);

				btn_upgrade.transform.FindChild ("Text").GetComponent<Text> ().text = "Beli";
				btn_upgrade.transform.FindChild ("txt_price").GetComponent<Text> ().text = mainScript.Database.formatNumber(price);
				// For a locked stage the click only closes the upgrade UI; no gold is spent and
				// nothing is unlocked here.
				btn_upgrade.onClick.AddListener(() =>
				                                {
					mainScript.theUI.hideUpgradeUI();
				}
				);
			}


		}


	}


	private void confirmChangeStage(){


		mainScript.theUI.UIPopupYesNo.SetActive(true);
		mainScript.giveBounceEffect(mainScript.theUI.UIPopupYesNo, 1.1f);
		mainScript.theUI.UIPopupYesNo.transform.FindChild ("txt_content").GetComponent<Text> ().text = "Ganti dengan panggung ini?";
		
		mainScript.theUI.UIPopupYesNo.transform.FindChild ("btn_ok").GetComponent<Button> ().onClick.RemoveAllListeners ();
		mainScript.theUI.UIPopupYesNo.transform.FindChild ("btn_ok").GetComponent<Button> ().onClick.AddListener (() => {
			mainScript.soundManager.makeButtonSound ();
		
			// Only the stage and the IAP entries are refreshed here; this entry's own
			// refreshContent is not called.
			mainScript.Database.stageID = myID;
			mainScript.refreshCurrentStage();


			mainScript.theUI.refreshAllUIContentIAPData();
			mainScript.theUI.hideUpgradeUI();
			
			mainScript.theUI.UIPopupYesNo.SetActive(false);
		});


	}
	
}
