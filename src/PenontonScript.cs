/*
 * Runs one seated character from spawn to payout. init claims its seat, registers it with
 * MainScript, works out its gold from the upgrade levels, shows a floating gold label and starts a
 * timer of durasiNaik seconds. While it waits, addKepuasan adds fractional bonus gold, and the
 * timer can be paused or resumed through its stored id. When the timer fires, fungsiSelesai frees
 * the seat, pays the base gold plus the floored bonus, and flies the label to the gold counter. It
 * may also drop a prefabLike object, and it schedules a replacement with the same myID before
 * destroying itself.
 */
using UnityEngine;

public class PenontonScript : MonoBehaviour {
	public int myID;
	public int goldValueDefault;							//tambah ke database gold Penonton
	/// <summary>
	/// Base gold captured in init before any upgrade bonus, so updateGoldValueDefault can recompute
	/// from it without stacking bonuses on earlier results.
	/// </summary>
	private int goldValueDefaultAwal;
	public int kepuasanBonus;

    //textbox
    [HideInInspector]
	public GameObject textUI;								//reference ke textbox
	public int durasiNaik = 5;
	public float kepuasanBonusTemp;

	public GameObject GOHairA;
	public GameObject GOHairB;

	public GameObject GOPropHideUnhide;

	public SkinnedMeshRenderer myBody;							//reference ke skinned mesh renderer buat ganti texture(body)
	public SkinnedMeshRenderer myFace;							//reference ke skinned mesh renderer buat ganti texture(face)
	public SkinnedMeshRenderer myHair;							//reference ke skinned mesh renderer buat ganti texture(hair)
	public SkinnedMeshRenderer myProps;							//reference ke skinned mesh renderer buat ganti texture(props)

	public System.Collections.Generic.List<Texture> bodyTexturesArray = new System.Collections.Generic.List<Texture>();			//list texture(body)
	public System.Collections.Generic.List<Texture> faceTexturesArray = new System.Collections.Generic.List<Texture>();			//list texture(face)
	public System.Collections.Generic.List<Texture> hairTexturesArray = new System.Collections.Generic.List<Texture>();			//list texture(hair)
	public System.Collections.Generic.List<Texture> propsTexturesArray = new System.Collections.Generic.List<Texture>();			//list texture(props)

	[HideInInspector]
	public GameObject currentSeat;							//parent dari seat yang didudukin

	private MainScript mainScript;							//reference main script

	void Start(){
	}

	/// <summary>
	/// Requires currentSeat. The seat is marked taken and the object added to arrayPenonton before
	/// the active check, so if MainScript's object is inactive this stays registered but gets no
	/// timer, gold value, label or texture.
	/// </summary>
	public void init(){
		currentSeat.gameObject.GetComponent<SeatScript>().isTaken = true;

		mainScript = GameObject.FindObjectOfType<MainScript>();
		mainScript.arrayPenonton.Add(this.gameObject);
		if(!mainScript.gameObject.activeInHierarchy){
			return;
		}
        // The id is kept so pauseWaiting, resumeWaiting and the removal paths can pause, resume or
        // cancel this exact call.
        idDelayedCall = LeanTween.delayedCall(durasiNaik,fungsiSelesai).id;

		goldValueDefaultAwal = goldValueDefault;
		updateGoldValueDefault();
		showGoldGetUI();

		if(GetComponentInChildren<Animator>() != null){
			Animator animator = GetComponentInChildren<Animator>();
			//set sama animasinya penonton sebelumnya
			foreach(GameObject _go in mainScript.arrayPenonton){
				if(_go.name == this.gameObject.name){
					if(_go != this.gameObject){
						animator.Play(_go.GetComponentInChildren<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name, 0, _go.GetComponentInChildren<Animator>().GetTime());
						break;
					}
				}
			}
		}

		// The highest look index is the route level minus one, clamped to the last body texture:
		// with 5 textures, level 3 gives 2 and level 7 gives 4.
		if (bodyTexturesArray.Count > 1) {
			int tempC = mainScript.Database.arrayGOUpgRoute [myID].GetComponent<UpgradeGOManager> ().level - 1;
			if (tempC > bodyTexturesArray.Count - 1) {
				tempC = bodyTexturesArray.Count - 1;
			}

			// Random.value lies in [0, 1], so rounding gives 0 to tempC with the ends at half
			// weight: for tempC 2, 0 and 2 each come up a quarter of the time and 1 half.
			int tempID = Mathf.RoundToInt (Random.value * tempC);
			if (GOHairB != null) {
				// Indexes 3 and up switch to the second hair model and point myHair at its
				// renderer, so changeTexture paints the visible hair.
				if (tempID >= 3) {
					GOHairA.SetActive (false);
					GOHairB.SetActive (true);
					myHair = GOHairB.GetComponent<SkinnedMeshRenderer> ();
				} else {
					GOHairA.SetActive (true);
					GOHairB.SetActive (false);
					myHair = GOHairA.GetComponent<SkinnedMeshRenderer> ();
				}
			}
			changeTexture (tempID);
		}
	}

    int idDelayedCall;
    public void pauseWaiting()
    {
        LeanTween.pause(idDelayedCall);
    }

    public void resumeWaiting()
    {
        LeanTween.resume(idDelayedCall);
    }

    public void showUpgradeEffect()
    {
        GameObject efek = Instantiate(mainScript.effectAudUpgrade);
        efek.transform.position = this.transform.position;
		efek.transform.localScale = Vector3.one;
        efek.transform.SetParent(this.transform);
        LeanTween.delayedCall(3f, () =>
        {
            Destroy(efek);
        });
    }

	/// <summary>
	/// One index serves every list, so each non-null renderer's list needs more than _ID entries.
	/// Writing material.mainTexture gives that renderer its own material instance, so other copies
	/// of the prefab keep theirs.
	/// </summary>
	private void changeTexture(int _ID){
		if(myBody != null){
			if(bodyTexturesArray[_ID] != null){
				myBody.material.mainTexture = bodyTexturesArray[_ID];
			}
		}
		if(myFace != null){
			if(faceTexturesArray[_ID] != null){
				myFace.material.mainTexture = faceTexturesArray[_ID];
			}
		}
		if(myHair != null){
			if(hairTexturesArray[_ID] != null){
				myHair.material.mainTexture = hairTexturesArray[_ID];
			}
		}
		if(myProps != null)
		{
			if(propsTexturesArray[_ID] != null)
			{
				myProps.material.mainTexture = propsTexturesArray[_ID];
			}
		}

		if (GOPropHideUnhide) {
			for (int i = 0; i < GOPropHideUnhide.transform.childCount; i++) {
				if (i == _ID) {
					GOPropHideUnhide.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					GOPropHideUnhide.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// To the base it adds, for each stage upgrade with level above zero and for this myID's route
	/// upgrade, floor(value × (sublevel − 1 + sublevelMax × (level − 1))). For value 2, sublevel 3,
	/// sublevelMax 10 and level 2 that is 2 × 12 = 24.
	/// </summary>
	public void updateGoldValueDefault()//ini dulu yg keluar biar mainscript gk mesti nungguin 1 detik lagi pas awal awal
	{
		int totalFloor = 0;

		//stage upgrade
		for (int i = 0; i < mainScript.Database.arrayGOUpgStage.Count; i++) {
			if (mainScript.Database.arrayGOUpgStage [i].GetComponent<UpgradeGOManager> ().level > 0) {
				totalFloor += Mathf.FloorToInt (mainScript.Database.arrayGOUpgStage [i].GetComponent<UpgradeGOManager> ().value
				* (mainScript.Database.arrayGOUpgStage [i].GetComponent<UpgradeGOManager> ().sublevel - 1 
					+ mainScript.Database.arrayGOUpgStage [i].GetComponent<UpgradeGOManager> ().sublevelMax * (mainScript.Database.arrayGOUpgStage [i].GetComponent<UpgradeGOManager> ().level - 1)
				));
			}
		}

		//route upgrade
		if (mainScript.Database.arrayGOUpgRoute [myID].GetComponent<UpgradeGOManager> ().level > 0) {
			totalFloor += Mathf.FloorToInt (mainScript.Database.arrayGOUpgRoute [myID].GetComponent<UpgradeGOManager> ().value
			* (mainScript.Database.arrayGOUpgRoute [myID].GetComponent<UpgradeGOManager> ().sublevel - 1 
				+ mainScript.Database.arrayGOUpgRoute [myID].GetComponent<UpgradeGOManager> ().sublevelMax * (mainScript.Database.arrayGOUpgRoute [myID].GetComponent<UpgradeGOManager> ().level - 1)
			)
			);
		}

		goldValueDefault = goldValueDefaultAwal + totalFloor;
	}

	public void addKepuasan(float _value)
	{
		kepuasanBonusTemp += _value;
		updateGoldGetUI();
		showMultiplierGoldGetUI (_value);
	}

	public void showGoldGetUI() {
		// The label is first placed 2.5 units above the seat. Its text, final position and sorting
		// follow 0.01 s later and are skipped if MainScript is no longer active and enabled.
		textUI = Instantiate (mainScript.theUI.goldGetPrefab) as GameObject;			//gold get prefab
		textUI.transform.SetParent (mainScript.theUI.MainUI.transform);			//set parent dengan UI
		textUI.transform.localScale = new Vector3 (2f, 2f, 2f);
		Vector3 posTaruh = currentSeat.transform.position;
		posTaruh.y += 2.5f;
		textUI.GetComponent<RectTransform> ().position = posTaruh;			//buat nempelin GO ke posisi

		LeanTween.delayedCall (0.01f, () => {
			if(!mainScript.isActiveAndEnabled){
				return;
			}
			updateGoldGetUI();
			mainScript.theUI.updateSortingGoldGetUI();
			return;
		});
	}

	private void updateGoldGetUI()//ngupdate gold yg keluar di UI
	{
		if(mainScript.theUI.miniGameManager.isMiniGameMode == true)
		{
			// In mini game mode the spectator leaves: its seat, list entry, label and timer go too.
			currentSeat.gameObject.GetComponent<SeatScript>().isTaken = false;
			mainScript.arrayPenonton.Remove(this.gameObject);
			Destroy(textUI);
			LeanTween.cancel (idDelayedCall);
			Destroy(this.gameObject, 0.01f);
			return;
		}
		textUI.transform.FindChild ("txt_value").GetComponent<UnityEngine.UI.Text> ().text = mainScript.Database.formatNumber (goldValueDefault + Mathf.FloorToInt(kepuasanBonusTemp));
		// Cancelling running tweens on the text first keeps repeated updates from stacking pulses.
		// The scale then resets to 0.5 and ping-pongs once to 1.1 over 0.1 s.
		LeanTween.cancel(textUI.transform.FindChild ("txt_value").gameObject);
		float angkaBogor = 0.5f;
		textUI.transform.FindChild ("txt_value").localScale = new Vector3 (angkaBogor, angkaBogor, angkaBogor);
		float angkaBogor2 = angkaBogor + 0.6f;
		Vector3 angkaBogor3 = new Vector3 (angkaBogor2, angkaBogor2, angkaBogor2);
		LeanTween.init( 10000 );
		LeanTween.scale (textUI.transform.FindChild ("txt_value").gameObject, angkaBogor3, 0.1f).setLoopPingPong (1);
		Vector3 posTaruh = currentSeat.transform.position;
		// Seats with larger z lift the label higher: z 10 gives 3.5 units instead of 2.5. On stage
		// 0 it moves 1.5 right for characters left of x 0 and 0.8 left otherwise.
		posTaruh.y += 2.5f + (posTaruh.z / 10);
		posTaruh.z += 0.5f;
		if (mainScript.Database.stageID == 0) {
			if (transform.position.x < 0) {
				posTaruh.x += 1.5f;
			} else {
				posTaruh.x -= 0.8f;
			}
		}
		textUI.GetComponent<RectTransform> ().position = posTaruh;			//buat nempelin GO ke posisi
	}

	private void removeGoldGetUI() {
		// The caller has already added the gold. The label shrinks to 0.2 while flying for one
		// second to just left of the gold counter, and the counter refreshes only when it arrives.
		Vector3 posisiTarget = mainScript.theUI.textDuit.transform.position;
		posisiTarget.x -= 0.08f;
		float seng = 1f;
		LeanTween.scale (textUI, new Vector3(0.2f,0.2f,0.2f), seng).setEase(LeanTweenType.easeOutSine);
		LeanTween.move (textUI, posisiTarget, seng).setEase(LeanTweenType.easeOutSine).setOnComplete (() =>
		{
			Destroy (textUI);
			mainScript.theUI.updateUIGold();//kalo udah dimasukin ke gold, baru ngupdate goldnya di UI
		});
	}

	/// <summary>
	/// Creates a green, half-transparent "+value" copy of the gold prefab inside textUI with its
	/// icon hidden. Its x offset, −0.6 + 0.6 × Random.value, falls between −0.6 and 0.
	/// </summary>
	public void showMultiplierGoldGetUI(float _value){
		GameObject textUIMul = Instantiate (mainScript.theUI.goldGetPrefab) as GameObject;			//gold get prefab
		textUIMul.transform.FindChild ("img_icon").gameObject.SetActive (false);
		textUIMul.transform.SetParent (textUI.transform);			//set parent dengan UI
		textUIMul.transform.SetAsFirstSibling ();
		textUIMul.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		Vector3 posTaruh = textUI.transform.position;
		posTaruh.x += - 0.6f + 1.2f * Random.value/2;
		posTaruh.y -= 0.5f;
		textUIMul.GetComponent<RectTransform> ().position = posTaruh;			//buat nempelin GO ke posisi
		textUIMul.transform.FindChild ("txt_value").GetComponent<UnityEngine.UI.Text> ().text ="+"+ _value;
		Color tempColor = Color.green;
		tempColor.a = 0.5f;
		textUIMul.transform.FindChild ("txt_value").GetComponent<UnityEngine.UI.Text> ().color = tempColor;
		Vector3 posTaruh2 = posTaruh;
		posTaruh2.y += 0.3f;
		LeanTween.init( 10000 );
		LeanTween.move (textUIMul, posTaruh2, 0.45f).setOnComplete (() => {
			Destroy(textUIMul);
		});
	}

	/// <summary>
	/// Returns early if the object is inactive. The label starts its flight before the two addGold
	/// calls; a new character for myID is requested after 1 to 2 seconds, and there is a 20% chance
	/// of showLikeForMoney.
	/// </summary>
	public void fungsiSelesai() {
		if(!this.gameObject.activeInHierarchy)
		{
			return;
		}
		currentSeat.gameObject.GetComponent<SeatScript>().isTaken = false;

		mainScript.arrayPenonton.Remove(this.gameObject);
		mainScript.addGold (goldValueDefault);
		removeGoldGetUI ();
		kepuasanBonus = Mathf.FloorToInt (kepuasanBonusTemp);
		mainScript.addGold (kepuasanBonus);

		{
			LeanTween.delayedCall (1f + Random.value, () =>
			{
				mainScript.addPenonton(myID);
			});
		}
		if (Random.value <= 0.2f) {
			showLikeForMoney ();
		}
		Destroy (this.gameObject,0.01f);
	}
	/// <summary>
	/// Pays the same two amounts at once, with no label flight, replacement or drop. Cancelling the
	/// timer stops fungsiSelesai from firing later. With false, the entry stays in arrayPenonton
	/// for the caller to handle.
	/// </summary>
	public void fungsiSelesaiForceRemove(bool removeFromArray = true) {
		if(!this.gameObject.activeInHierarchy)
		{
			return;
		}
		currentSeat.gameObject.GetComponent<SeatScript>().isTaken = false;

		if(removeFromArray){
			mainScript.arrayPenonton.Remove(this.gameObject);
		}
		mainScript.addGold (goldValueDefault);
		kepuasanBonus = Mathf.FloorToInt (kepuasanBonusTemp);
		mainScript.addGold (kepuasanBonus);

		Destroy(textUI);
		LeanTween.cancel (idDelayedCall);
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Nothing spawns while the tutorial object is active or once ten objects are already tracked
	/// in arrayLikeForMoney.
	/// </summary>
	public void showLikeForMoney()
	{
		if (mainScript.tutorialScript.gameObject.activeInHierarchy) {
			return;
		}
		if(mainScript.arrayLikeForMoney.Count >= 10)
		{
			return;
		}
		//spawn uang
		GameObject tempPrefab = Instantiate (mainScript.prefabLike) as GameObject;
		tempPrefab.transform.position = this.transform.position;
		tempPrefab.transform.SetParent (mainScript.gameObject.transform);
		tempPrefab.GetComponentInChildren<MeshRenderer> ().sortingLayerName = "Default";
		mainScript.arrayLikeForMoney.Add (tempPrefab);
		Vector3 tempTarget = mainScript.mainChar.transform.position;
		tempTarget.x += -1.5f + Random.value * 3f;
		tempTarget.z -= 1.2f + Random.value * 2f;

		Vector3 tPos1 = tempPrefab.transform.position;
		Vector3 tPos2 = new Vector3( tempPrefab.transform.position.x, tempPrefab.transform.position.y + 3, tempPrefab.transform.position.z);
		// Moves along a four-point LeanTween bezier path over one second with sine ease-in. It
		// rises 3 units, and its third point sits only a frame-time fraction past the raised point
		// before the path ends near mainChar.
		LeanTween.move (tempPrefab, new Vector3[] { 
			tPos1,
			tPos2,
			Vector3.Lerp(tPos2, tempTarget, Time.deltaTime),
			tempTarget
		}, 1f).setEase (LeanTweenType.easeInSine);
	}
}
