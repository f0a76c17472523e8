/*
 * Shows a floating comment near the driver with a matching sound, and chooses the driver's next
 * dance number. showTextKomentarUI spawns a copy of the UI gold prefab and tweens it. After 1.5 s
 * it destroys the copy, picks a new randomNum for the dance animator and resets that animator to
 * idle.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SupirScript : MonoBehaviour {

	public Animator myAnimator;
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so this is 0, 1 or 2.
	/// </summary>
	[HideInInspector]public int randomNum;

	private MainScript mainScript;

	public GameObject textKomentarPrefab;

	public List<AudioClip> arraySoundSopir = new List<AudioClip> ();
	private List<string> arrayKomentarSopir = new List<string>();
	public List<GameObject> myAniGO = new List<GameObject>();

	void Awake(){

		mainScript = FindObjectOfType<MainScript>();

		arrayKomentarSopir.Add ("Goyang mang..!!");
		arrayKomentarSopir.Add ("Ihirr!!");
		arrayKomentarSopir.Add ("Mantab..!!");
		arrayKomentarSopir.Add ("Woyo..woyo..");
		arrayKomentarSopir.Add ("Ahaaayyyy.....");
		arrayKomentarSopir.Add ("Jegerrr!!!!");
	}

	public void showTextKomentarUI(){

		if (mainScript.Database.stageID == 0) {
			myAnimator.SetTrigger ("Waving");
		}

		//komentar sopir

		GameObject textUI = Instantiate (mainScript.theUI.goldGetPrefab);
		textUI.transform.SetParent(mainScript.theUI.MainUI.transform);
		textUI.transform.localScale = new Vector3(2,2,2);
		// The popup starts 2 units left of and 4 units above the driver, then moves a further 1
		// left and 0.7 up over 0.6 s.
		Vector3 sopirPos = this.transform.position;
		sopirPos.x -= 2;
		sopirPos.y += 4;
		textUI.GetComponent<RectTransform>().position = sopirPos;

		Vector3 komentarPos = sopirPos;
		komentarPos.y += 0.7f;
		komentarPos.x -= 1;

		LeanTween.move(textUI, komentarPos, 0.6f);

		LeanTween.delayedCall (1.5f, () => {
			Destroy(textUI); 
			randomNum = Random.Range(0, 3);
			myAnimator.SetInteger ("Dancing", -1);
			myAnimator.SetTrigger ("Idle");
		});
		textUI.transform.FindChild ("txt_value").GetComponent<RectTransform> ().sizeDelta *= 2;
		textUI.transform.FindChild ("txt_value").GetComponent<Text> ().color = Color.white;
		// The same index selects the sound, so arraySoundSopir needs at least six entries; a null
		// entry plays nothing.
		int rand = Random.Range (0, arrayKomentarSopir.Count);
		textUI.transform.FindChild ("txt_value").GetComponent<Text> ().text = arrayKomentarSopir[rand];
		textUI.transform.FindChild ("img_icon").gameObject.SetActive (false);
		if(arraySoundSopir[rand] != null)
			mainScript.soundManager.MakeSound(arraySoundSopir[rand]);
	}
}
