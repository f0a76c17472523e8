/*
 * Shows the app version, picks the localization set from the saved language ID, and starts async
 * loading of MainScene through SceneLoader, copying its progress into the loading bar each frame.
 * In parallel it downloads two fan-comment text files and caches their contents in PlayerPrefs for
 * later scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
	public Image loadingBar;
	public Text textVer;

	private SceneLoader sceneLoader;

	void Start ()
	{

		textVer.text="ver."+Application.version;

		// A saved ID of 0 selects "id", any other value selects "en-US", and no saved ID falls
		// back to "id".
		if(PlayerPrefs.HasKey("NgamNonLangID"))
		{
			if(PlayerPrefs.GetInt("NgamNonLangID")==0)
			{
				LocalizationEditor.LEManager.CurrentLocSet="id";
			}
			else
			{
				LocalizationEditor.LEManager.CurrentLocSet="en-US";
			}
		}
		else
		{
			LocalizationEditor.LEManager.CurrentLocSet="id";
		}

		sceneLoader = GetComponent<SceneLoader>();
		//Start the level loading process
		sceneLoader.loadLevel("MainScene");

		//load komentar fans
		StartCoroutine (loadDataKomentarFansID ());
		StartCoroutine (loadDataKomentarFansEN ());
	}

	/// <summary>
	/// Start has already assigned sceneLoader, since it runs before the first Update, so progress
	/// can be read every frame.
	/// </summary>
	void Update ()
	{
		//Set the fillAmount of our loading bar to the actual loading progress
		loadingBar.fillAmount = sceneLoader.loadingProgress;
	}

	IEnumerator loadDataKomentarFansID() 
	{
		WWW w = new WWW("http://gamehost.example/NgamenNonstop/dataKomentarFansID.txt");
		yield return w;
		if (w.error != null)
		{
			print("load dataKomentarFansID.txt gagal");
			// NgamNonCheckOnline records only the outcome of the Indonesian file download; the
			// English download leaves it unchanged.
			PlayerPrefs.SetInt("NgamNonCheckOnline",0);
		}
		else
		{
			print("load dataKomentarFansID.txt berhasil");

			PlayerPrefs.SetString("NgamNonArrKomID",w.text);
			PlayerPrefs.SetInt("NgamNonCheckOnline",1);
		}
	}

	IEnumerator loadDataKomentarFansEN() 
	{
		WWW w = new WWW("http://gamehost.example/NgamenNonstop/dataKomentarFansEN.txt");
		yield return w;
		if (w.error != null)
		{
			print("load dataKomentarFansEN.txt gagal");
		}
		else
		{
			print("load dataKomentarFansEN.txt berhasil");

			// On failure, whatever English text was cached before is kept.
			PlayerPrefs.SetString("NgamNonArrKomEN",w.text);
		}
	}
}
