using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The opening scene a new player is sent to: the language is chosen first, and the opening's last
/// button leads back to the main scene with the tutorial on.
/// </summary>
public class OpeningScene : MonoBehaviour {
	public GameObject popupLanguageAwal;

	void Start(){
		popupLanguageAwal.SetActive (!PlayerPrefs.HasKey ("NgamNonLangID"));
	}

	public void finishOpening(){
		PlayerPrefs.SetString ("NgamNonDataOpening", "1");
		SceneManager.LoadScene ("MainScene");
	}
}
