/*
 * Saves the chosen language as 0 or 1, sets the matching locale set and loads the opening scene;
 * any other id only loads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PopupLanguageAwal : MonoBehaviour {
	public void changeLanguage(string _id){
		if (_id == "indonesia") {
			LocalizationEditor.LEManager.CurrentLocSet = "id";
			PlayerPrefs.SetInt ("NgamNonLangID", 0);
		} else if(_id == "english") {
			LocalizationEditor.LEManager.CurrentLocSet = "en-US";
			PlayerPrefs.SetInt ("NgamNonLangID", 1);
		}
		SceneManager.LoadScene ("scn_opening");
		gameObject.SetActive (false);
	}
}
