using UnityEngine;

/// <summary>
/// The music file browser on the main camera, off until UIManager switches it on: it then loads the
/// playlist from the music folder behind the loading popup and switches itself off.
/// </summary>
public class testFileBrowser : MonoBehaviour {
	void OnEnable(){
		FindObjectOfType<MainScript> ().theUI.UIPopupLoading.SetActive (true);
		FindObjectOfType<ExternalMusicManager> ().ReloadSounds ();
		enabled = false;
	}
}
