/*
 * Fills one character card, identified by myID, with a status message and a single button whose
 * role depends on that character's state. Awake caches the card's child texts and button, then
 * refreshContent picks one of three cases. The active character gets no button, an unlocked one
 * gets a button that opens a yes/no popup to switch to it, and a locked one gets a button showing
 * the formatted price that calls hideUpgradeUI. Confirming the popup switches the character, plays
 * sounds and refreshes the shared UI.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIContentCharacter : MonoBehaviour {
	public int myID;
	Text txt_name;
	Text txt_des;
	Button btn_upgrade;
	MainScript mainScript;
	// Use this for initialization
	void Awake () {
		
		mainScript=FindObjectOfType<MainScript>();
		txt_name=transform.FindChild("txt_name").GetComponent<Text>();
		txt_des=transform.FindChild("txt_des").GetComponent<Text>();
		btn_upgrade=transform.FindChild("btn_upgrade").GetComponent<Button>();
		refreshContent();
	}
	public void refreshContent(){
		// Cleared on each refresh so the marker stays on only when the locked-and-affordable case
		// sets it again.
		transform.FindChild("icon_new").gameObject.SetActive(false);
		if(mainScript.Database.characterID==myID){
			txt_des.text="Karakter sedang aktif";
			btn_upgrade.gameObject.SetActive(false);
		}else{
			txt_des.text="Klik tombol untuk memakai karakter ini";
			btn_upgrade.gameObject.SetActive(true);
			//btn action
			btn_upgrade.onClick.RemoveAllListeners();
			if(mainScript.mainCharArray[myID].GetComponent<CharacterScript>().isUnlocked==true){
				btn_upgrade.transform.FindChild("Text").GetComponent<Text>().text="Pasang";
				btn_upgrade.transform.FindChild("icon").gameObject.SetActive(false);
				btn_upgrade.transform.FindChild("txt_price").gameObject.SetActive(false);
				
				btn_upgrade.onClick.AddListener(()=>{
					confirmChangeCharacter();
				});
			}else{
				//price
				long price=mainScript.mainCharArray[myID].GetComponent<CharacterScript>().price;
				//check status
				if(mainScript.Database.gold>price){
					transform.FindChild("icon_new").gameObject.SetActive(true);
				}
				btn_upgrade.transform.FindChild("icon").gameObject.SetActive(true);
				btn_upgrade.transform.FindChild("txt_price").gameObject.SetActive(true);
				btn_upgrade.transform.FindChild("Text").GetComponent<Text>().text="Beli";
				btn_upgrade.transform.FindChild("txt_price").GetComponent<Text>().text=mainScript.Database.formatNumber(price);
				btn_upgrade.onClick.AddListener(()=>{
					mainScript.theUI.hideUpgradeUI();
				});
			}
		}
	}
	void confirmChangeCharacter(){
		mainScript.theUI.UIPopupYesNo.SetActive(true);
		mainScript.giveBounceEffect(mainScript.theUI.UIPopupYesNo,1.1f);
		mainScript.theUI.UIPopupYesNo.transform.FindChild("txt_content").GetComponent<Text>().text="Ganti dengan karakter ini?";
		// The popup is shared, so its old handler is dropped and the OK button applies only this
		// card's myID.
		mainScript.theUI.UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
		mainScript.theUI.UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(()=>{
			mainScript.soundManager.makeButtonSound();
			mainScript.fungsiGantiKarakter(myID);
			mainScript.soundManager.MakeSound(mainScript.soundManager.upgradeSound);
			
			mainScript.theUI.refreshAllUIContentIAPData();
			mainScript.theUI.hideUpgradeUI();
			mainScript.theUI.UIPopupYesNo.SetActive(false);
		});
	}
}
