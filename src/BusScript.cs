/*
 * Dresses one vehicle interior model from the upgrade levels kept on MainScript's
 * Database.arrayGOUpgStage entries. myID picks one of four layouts (0–3), and each layout maps
 * those upgrade slots to parts in its own way. A part is changed either by swapping the texture on
 * its first active MeshRenderer or by turning on one child per level. updateTextureLevel applies
 * the levels and flashes each part whose slot has justUpgraded set, using a white overlay material
 * driven by fadeWhiteTexture and FadeOut; it then clears every justUpgraded flag.
 * updateTextureFeverMode sets fixed fever textures and, for layouts 0–2, starts a LeanTween loop
 * that cycles three texture sets every 0.3 s for as long as mainScript.feverMode stays true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BusScript : MonoBehaviour {

	public bool isPrize;
	public bool isStarsPrize;
	public bool isIAP;
	public bool showPromoPrice;
	public long price;
	public bool isUnlocked;
	/// <summary>
	/// Chooses the layout branch in updateTextureLevel and updateTextureFeverMode. Only 0–3 are
	/// handled; any other value changes no part, but updateTextureLevel still clears the
	/// justUpgraded flags.
	/// </summary>
	public int myID;

	public Vector3 posChar;
	public Vector3 posMasKendang;
	public Vector3 posSupir;
	public Vector3 posArisan;
	public Vector3 posZoomPlayer;

	public GameObject GOTV;
	public GameObject frontWindow;
    /// <summary>
    /// The role of each part depends on myID. GOKorden2, for example, holds the level 4–5 curtain
    /// in layout 0, per-level children in layouts 1 and 2, and the bush texture in layout 2's fever
    /// loop.
    /// </summary>
    public GameObject GOKursi, GOKorden, GOKorden2, GOLantaiA, GOLantaiB, GOIntAWall, GOIntBRoof, 
	GOIntCWindow, GOIntDDoorStair, GOPendingin, GOLampu, GODekor, GODekorB, GODekorC, GODekorD, GOMeja, GOTanah;

	/// <summary>
	/// Per-level textures are chosen by upgrade level, Lv1 for level 1 and so on. Layouts 1–3 only
	/// read levels 1–3 from these sets.
	/// </summary>
	public Texture TKursiLv1, TKursiLv2, TKursiLv3, TKursiLv4, TKursiLv5;
	public Texture TKordenLv1, TKordenLv2, TKordenLv3, TKordenLv4, TKordenLv5;
	public Texture TDekorLv1, TDekorLv2, TDekorLv3, TDekorLv4, TDekorLv5;
	public Texture TDekorBLv1, TDekorBLv2, TDekorBLv3, TDekorBLv4, TDekorBLv5;
	public Texture TDekorCLv1, TDekorCLv2, TDekorCLv3, TDekorCLv4, TDekorCLv5;
	public Texture TDekorDLv1, TDekorDLv2, TDekorDLv3, TDekorDLv4, TDekorDLv5;
	public Texture TLantaiALv1, TLantaiALv2, TLantaiALv3, TLantaiALv4, TLantaiALv5;
	public Texture TLantaiBLv1, TLantaiBLv2, TLantaiBLv3, TLantaiBLv4, TLantaiBLv5;
	public Texture TIntAWallLv1, TIntAWallLv2, TIntAWallLv3, TIntAWallLv4, TIntAWallLv5;
	public Texture TIntBRoofLv1, TIntBRoofLv2, TIntBRoofLv3, TIntBRoofLv4, TIntBRoofLv5;
	public Texture TIntCWindowLv1, TIntCWindowLv2, TIntCWindowLv3, TIntCWindowLv4, TIntCWindowLv5;
	public Texture TIntDDoorStairLv1, TIntDDoorStairLv2, TIntDDoorStairLv3, TIntDDoorStairLv4, TIntDDoorStairLv5;
	/// <summary>
	/// Only layout 2 reads these, and only for levels 1–3.
	/// </summary>
	public Texture TTanahLv1, TTanahLv2, TTanahLv3;

	/// <summary>
	/// The numbered fever textures are picked together by tempTextureID (1, 2, 3 for index 0, 1,
	/// 2). The unnumbered ones are set once, when fever mode begins.
	/// </summary>
	public Texture TKursiFever, TKordenFever;
	public Texture TLantaiAFever1, TLantaiAFever2, TLantaiAFever3;
	public Texture TLantaiBFever;
	public Texture TIntAWallFever, TIntBRoofFever, TIntCWindowFever, TIntDDoorStairFever;
	public Texture TPanggungFever1, TPanggungFever2, TPanggungFever3;
	public Texture TDekorFever1, TDekorFever2, TDekorFever3;
	public Texture TDekorDFever1, TDekorDFever2, TDekorDFever3;
	public Texture TBushFever1, TBushFever2, TBushFever3;
	public Texture TTanahFever1, TTanahFever2, TTanahFever3;

    /// <summary>
    /// Set in Awake. Every public method dereferences it, so none of them can run before Awake or
    /// without a MainScript in the scene.
    /// </summary>
    MainScript mainScript;
	/// <summary>
	/// loopTime counts how many extra restarts of the white fade are still owed. tempTextureID is
	/// the 0–2 index shared by both fever loops, and it is not reset between fever sessions.
	/// </summary>
	int loopTime, tempTextureID;
	/// <summary>
	/// Objects that were given the overlay during the current flash window. The delayed cleanup in
	/// fadeWhiteTexture strips the overlay from each of them and then empties the list.
	/// </summary>
	List<GameObject> objectToFade = new List<GameObject>();

    private void Awake()
    {
        // FindObjectOfType returns the first active MainScript it finds, or null if there is none.
        mainScript = FindObjectOfType<MainScript>();
    }

    /// <summary>
    /// Flashes a part white. It appends mainScript.whiteMaterial as an extra material slot, fades
    /// that material's alpha with FadeOut, and removes the slot after 3.1 s. Nothing happens while
    /// fever mode is on.
    /// </summary>
    public void fadeWhiteTexture(GameObject _what){
		if (mainScript.feverMode) {
			return;
		}
		// Removing before adding keeps each object in the list only once, so the cleanup visits it
		// only once.
		if (objectToFade.Contains(_what)) {
			objectToFade.Remove(_what);
		}
		objectToFade.Add(_what);

		// Resets the shared material to opaque. The new flash then starts fully visible even if an
		// earlier FadeOut left alpha at 0.
		mainScript.whiteMaterial.color = Color.white;
		MeshRenderer myMesh = new MeshRenderer ();
		// GetComponentInChildren without includeInactive skips inactive objects. If nothing is
		// found, each active direct child is tried in order, and the first renderer found is used.
		if (_what.GetComponentInChildren<MeshRenderer> () != null) {
			myMesh = _what.GetComponentInChildren<MeshRenderer> ();
		} else {
			print ("ga ketemu child mesh");
			for (int i = 0; i < _what.transform.childCount; i++) {
				if (_what.transform.GetChild (i).gameObject.activeInHierarchy) {
					if (_what.transform.GetChild (i).GetComponentInChildren<MeshRenderer> () != null) {
						myMesh = _what.transform.GetChild (i).GetComponentInChildren<MeshRenderer> ();
						print ("child mesh " + myMesh);
						break;
					}
				}
			}
		}
		if (myMesh != null) {
			List<Material> tempListMat = myMesh.materials.ToList ();
			// The overlay is added only when the mesh has at most one material. A second call
			// inside the same window therefore does not stack another overlay, because the count
			// is already 2. A mesh with two or more materials of its own gets no overlay.
			if (tempListMat.Count <= 1) {
				tempListMat.Add (mainScript.whiteMaterial);
				myMesh.materials = tempListMat.ToArray ();
			}
			// Each call owes two extra restarts and starts its own coroutine. If a slot flashes
			// four parts in one frame, loopTime grows by 8 and four coroutines run. They share the
			// counter and all write the same material colour.
			loopTime += 2;
			StartCoroutine (FadeOut (1));
			// Each call schedules its own cleanup. The first one to fire handles every listed
			// object and clears the list, so later ones see only objects added after that.
			LeanTween.delayedCall (3.1f, ()=>{
				for(int i = 0; i < objectToFade.Count; i++){
					MeshRenderer yourMesh = new MeshRenderer();
					// Cleanup uses only the direct child lookup, not the fallback search over
					// children used above.
					if(objectToFade[i].GetComponentInChildren<MeshRenderer>() != null){
						yourMesh = objectToFade[i].GetComponentInChildren<MeshRenderer>();
					}
					if(yourMesh != null && yourMesh.materials.Length > 0){
						List<Material> tempListMat2 = yourMesh.materials.ToList();
						// Only the white overlay, the last slot, is dropped (its copy keeps its
						// name); a mesh's own extra slots stay.
						if(tempListMat2.Count > 1 && tempListMat2[tempListMat2.Count-1].name.StartsWith(mainScript.whiteMaterial.name)){
							tempListMat2.RemoveAt(tempListMat2.Count-1);
						}
						yourMesh.materials = tempListMat2.ToArray();
					}
				}
				objectToFade.Clear();
			});
		}
	}
	/// <summary>
	/// timer is the number of seconds the alpha takes to fall from 1 to 0. With loopTime 2 and
	/// timer 1, three fades of about 0.9 s, 0.9 s and 1 s run back to back. That is about 2.8 s,
	/// just inside the 3.1 s cleanup delay.
	/// </summary>
	IEnumerator FadeOut(float timer){
		Color temp = Color.white;
		while(temp.a > 0){
			// At 60 fps with timer 1, alpha drops about 0.0167 per frame, so it takes about 54
			// frames to go below 0.1.
			temp.a -= Time.deltaTime / timer;
			mainScript.whiteMaterial.color = temp;
			if(loopTime > 0){
				// Restarts at 0.1 rather than 0, so a chain of fades never quite reaches invisible
				// until the last one.
				if(temp.a < 0.1f){
					temp = Color.white;
					loopTime--;
				}
			}
			yield return null;
		}
		// The last decrement can take alpha below zero, so it is clamped to 0. The overlay then
		// stays transparent until the cleanup removes it.
		temp.a = 0f;
		mainScript.whiteMaterial.color = temp;
	}
	/// <summary>
	/// A null texture leaves the current texture in place, so unassigned inspector slots keep
	/// whatever the model already shows. Only the first MeshRenderer found under the object is
	/// changed; a part that is hidden, and so has no active renderer, is left as it is.
	/// </summary>
	void changeTexture(GameObject _what, Texture _texture){
		if (_texture == null || _what.GetComponentInChildren<MeshRenderer> () == null) {
			return;
		}
		// Writing to .material gives this renderer its own material instance, so other objects
		// that use the same material asset keep their texture.
		_what.GetComponentInChildren<MeshRenderer> ().material.mainTexture = _texture;
	}

	/// <summary>
	/// Must run after upgrade levels change. Each layout reads a fixed range of slots: 0–6 for
	/// layout 0, 0–8 for layouts 1 and 2, and 0–7 for layout 3. arrayGOUpgStage needs at least that
	/// many entries, each with an UpgradeGOManager.
	/// </summary>
	public void updateTextureLevel(){
		// Runs first so the TV follows the saved value on every refresh, whatever the layout.
		checkTVAvailable ();
		if (myID == 0) {
			frontWindow.SetActive (true);
			UpgradeGOManager tempUpg = mainScript.Database.arrayGOUpgStage [0].GetComponent<UpgradeGOManager> ();
			// A level outside 1–5 matches no branch, so the current texture stays in place.
			if (tempUpg.level == 1) {
				changeTexture (GOKursi, TKursiLv1);
			} else if (tempUpg.level == 2) {
				changeTexture (GOKursi, TKursiLv2);
			} else if (tempUpg.level == 3) {
				changeTexture (GOKursi, TKursiLv3);
			} else if (tempUpg.level == 4) {
				changeTexture (GOKursi, TKursiLv4);
			} else if (tempUpg.level == 5) {
				changeTexture (GOKursi, TKursiLv5);
			}
			if (tempUpg.justUpgraded) {
				fadeWhiteTexture (GOKursi);
			}

			UpgradeGOManager tempUpg2 = mainScript.Database.arrayGOUpgStage [1].GetComponent<UpgradeGOManager> ();
			// Level 0 hides both curtains, levels 1–3 use GOKorden and levels 4–5 use GOKorden2.
			// For example, level 4 turns GOKorden off and GOKorden2 on, then gives GOKorden2
			// TKordenLv4.
			if (tempUpg2.level <= 0) {
				GOKorden.SetActive (false);
				GOKorden2.SetActive (false);
			} else if (tempUpg2.level <= 3) {
				GOKorden.SetActive (true);
				GOKorden2.SetActive (false);
			} else {
				GOKorden.SetActive (false);
				GOKorden2.SetActive (true);
			}

			if (tempUpg2.level == 1) {
				changeTexture (GOKorden, TKordenLv1);
			} else if (tempUpg2.level == 2) {
				changeTexture (GOKorden, TKordenLv2);
			} else if (tempUpg2.level == 3) {
				changeTexture (GOKorden, TKordenLv3);
			} else if (tempUpg2.level == 4) {
				changeTexture (GOKorden2, TKordenLv4);
			} else if (tempUpg2.level == 5) {
				changeTexture (GOKorden2, TKordenLv5);
			}
			// Both curtain objects are passed in, but only the active one can have a renderer
			// found for it.
			if (tempUpg2.justUpgraded) {
				fadeWhiteTexture (GOKorden);
				fadeWhiteTexture (GOKorden2);
			}

			UpgradeGOManager tempUpg3 = mainScript.Database.arrayGOUpgStage [2].GetComponent<UpgradeGOManager> ();
			if (tempUpg3.level == 1) {
				changeTexture (GOLantaiA, TLantaiALv1);
				changeTexture (GOLantaiB, TLantaiBLv1);
			} else if (tempUpg3.level == 2) {
				changeTexture (GOLantaiA, TLantaiALv2);
				changeTexture (GOLantaiB, TLantaiBLv2);
			} else if (tempUpg3.level == 3) {
				changeTexture (GOLantaiA, TLantaiALv3);
				changeTexture (GOLantaiB, TLantaiBLv3);
			} else if (tempUpg3.level == 4) {
				changeTexture (GOLantaiA, TLantaiALv4);
				changeTexture (GOLantaiB, TLantaiBLv4);
			} else if (tempUpg3.level == 5) {
				changeTexture (GOLantaiA, TLantaiALv5);
				changeTexture (GOLantaiB, TLantaiBLv5);
			}
			if (tempUpg3.justUpgraded) {
				fadeWhiteTexture (GOLantaiA);
				fadeWhiteTexture (GOLantaiB);
			}

			UpgradeGOManager tempUpg4 = mainScript.Database.arrayGOUpgStage [3].GetComponent<UpgradeGOManager> ();
			if (tempUpg4.level == 1) {
				changeTexture (GOIntAWall, TIntAWallLv1);
				changeTexture (GOIntBRoof, TIntBRoofLv1);
				changeTexture (GOIntCWindow, TIntCWindowLv1);
				changeTexture (GOIntDDoorStair, TIntDDoorStairLv1);
			} else if (tempUpg4.level == 2) {
				changeTexture (GOIntAWall, TIntAWallLv2);
				changeTexture (GOIntBRoof, TIntBRoofLv2);
				changeTexture (GOIntCWindow, TIntCWindowLv2);
				changeTexture (GOIntDDoorStair, TIntDDoorStairLv2);
			} else if (tempUpg4.level == 3) {
				changeTexture (GOIntAWall, TIntAWallLv3);
				changeTexture (GOIntBRoof, TIntBRoofLv3);
				changeTexture (GOIntCWindow, TIntCWindowLv3);
				changeTexture (GOIntDDoorStair, TIntDDoorStairLv3);
			} else if (tempUpg4.level == 4) {
				changeTexture (GOIntAWall, TIntAWallLv4);
				changeTexture (GOIntBRoof, TIntBRoofLv4);
				changeTexture (GOIntCWindow, TIntCWindowLv4);
				changeTexture (GOIntDDoorStair, TIntDDoorStairLv4);
			} else if (tempUpg4.level == 5) {
				changeTexture (GOIntAWall, TIntAWallLv5);
				changeTexture (GOIntBRoof, TIntBRoofLv5);
				changeTexture (GOIntCWindow, TIntCWindowLv5);
				changeTexture (GOIntDDoorStair, TIntDDoorStairLv5);
			}
			if (tempUpg4.justUpgraded) {
				fadeWhiteTexture (GOIntAWall);
				fadeWhiteTexture (GOIntBRoof);
				fadeWhiteTexture (GOIntCWindow);
				fadeWhiteTexture (GOIntDDoorStair);
			}

			UpgradeGOManager tempUpg5 = mainScript.Database.arrayGOUpgStage [4].GetComponent<UpgradeGOManager> ();
			if (tempUpg5.level <= 0) {
				GOPendingin.SetActive (false);
			} else {
				GOPendingin.SetActive (true);
				// Level n turns on child n−1 and turns off the rest. For example, level 2 with
				// three children shows only child 1. A level higher than the child count leaves
				// every child off while the parent stays on.
				for (int i = 0; i < GOPendingin.transform.childCount; i++) {
					if (i == tempUpg5.level - 1) {
						GOPendingin.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GOPendingin.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg5.justUpgraded) {
				fadeWhiteTexture (GOPendingin);
			}

			UpgradeGOManager tempUpg6 = mainScript.Database.arrayGOUpgStage [5].GetComponent<UpgradeGOManager> ();
			if (tempUpg6.level <= 0) {
				GOLampu.SetActive (false);
			} else {
				GOLampu.SetActive (true);
				for (int i = 0; i < GOLampu.transform.childCount; i++) {
					if (i == tempUpg6.level - 1) {
						GOLampu.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GOLampu.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg6.justUpgraded) {
				fadeWhiteTexture (GOLampu);
			}

			UpgradeGOManager tempUpg7 = mainScript.Database.arrayGOUpgStage [6].GetComponent<UpgradeGOManager> ();
			if (tempUpg7.level <= 0) {
				GODekor.SetActive (false);
			} else {
				GODekor.SetActive (true);
				for (int i = 0; i < GODekor.transform.childCount; i++) {
					if (i == tempUpg7.level - 1) {
						GODekor.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GODekor.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg7.justUpgraded) {
				fadeWhiteTexture (GODekor);
			}
		} else if (myID == 1) {
			frontWindow.SetActive (false);
			UpgradeGOManager tempUpg = mainScript.Database.arrayGOUpgStage [0].GetComponent<UpgradeGOManager> ();
			// This layout has no level-0 guard. Level 0 gives index −1, so every child is turned
			// off but the parent stays active.
			for (int i = 0; i < GOKursi.transform.childCount; i++) {
				if (i == tempUpg.level - 1) {
					GOKursi.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					GOKursi.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			if (tempUpg.justUpgraded) {
				fadeWhiteTexture (GOKursi);
			}

			UpgradeGOManager tempUpg2 = mainScript.Database.arrayGOUpgStage [1].GetComponent<UpgradeGOManager> ();
			for (int i = 0; i < GOMeja.transform.childCount; i++) {
				if (i == tempUpg2.level - 1) {
					GOMeja.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					GOMeja.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			if (tempUpg2.justUpgraded) {
				fadeWhiteTexture (GOMeja);
			}

			UpgradeGOManager tempUpg3 = mainScript.Database.arrayGOUpgStage [2].GetComponent<UpgradeGOManager> ();
			for (int i = 0; i < GODekorB.transform.childCount; i++) {
				if (i == tempUpg3.level - 1) {
					GODekorB.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					GODekorB.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			if (tempUpg3.justUpgraded) {
				fadeWhiteTexture (GODekorB);
			}

			UpgradeGOManager tempUpg4 = mainScript.Database.arrayGOUpgStage [3].GetComponent<UpgradeGOManager> ();
			// Layout 1 handles texture levels 1–3 only; levels 4 and 5 leave the last texture in
			// place.
			if (tempUpg4.level == 1) {
				changeTexture (GOIntBRoof, TIntBRoofLv1);
			} else if (tempUpg4.level == 2) {
				changeTexture (GOIntBRoof, TIntBRoofLv2);
			} else if (tempUpg4.level == 3) {
				changeTexture (GOIntBRoof, TIntBRoofLv3);
			}
			if (tempUpg4.justUpgraded) {
				fadeWhiteTexture (GOIntBRoof);
			}

			UpgradeGOManager tempUpg5 = mainScript.Database.arrayGOUpgStage [4].GetComponent<UpgradeGOManager> ();
			if (tempUpg5.level <= 0) {
				GOKorden2.SetActive (false);
			} else {
				GOKorden2.SetActive (true);
				for (int i = 0; i < GOKorden2.transform.childCount; i++) {
					if (i == tempUpg5.level - 1) {
						GOKorden2.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GOKorden2.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg5.justUpgraded) {
				fadeWhiteTexture (GOKorden2);
			}

			UpgradeGOManager tempUpg6 = mainScript.Database.arrayGOUpgStage [5].GetComponent<UpgradeGOManager> ();
			if (tempUpg6.level <= 0) {
				GODekor.SetActive (false);
			} else {
				GODekor.SetActive (true);
				for (int i = 0; i < GODekor.transform.childCount; i++) {
					// Uses <= rather than ==, so decorations add up. Level 3 shows children 0, 1
					// and 2.
					if (i <= tempUpg6.level - 1) {
						GODekor.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GODekor.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg6.justUpgraded) {
				fadeWhiteTexture (GODekor);
			}

			UpgradeGOManager tempUpg7 = mainScript.Database.arrayGOUpgStage [6].GetComponent<UpgradeGOManager> ();
			if (tempUpg7.level == 1) {
				changeTexture (GOIntAWall, TIntAWallLv1);
				// In this layout GOIntDDoorStair takes the wall textures, not its own set.
				changeTexture (GOIntDDoorStair, TIntAWallLv1);
			} else if (tempUpg7.level == 2) {
				changeTexture (GOIntAWall, TIntAWallLv2);
				changeTexture (GOIntDDoorStair, TIntAWallLv2);
			} else if (tempUpg7.level == 3) {
				changeTexture (GOIntAWall, TIntAWallLv3);
				changeTexture (GOIntDDoorStair, TIntAWallLv3);
			}
			if (tempUpg7.justUpgraded) {
				fadeWhiteTexture (GOIntAWall);
				fadeWhiteTexture (GOIntDDoorStair);
			}

			UpgradeGOManager tempUpg8 = mainScript.Database.arrayGOUpgStage [7].GetComponent<UpgradeGOManager> ();
			for (int i = 0; i < GOLampu.transform.childCount; i++) {
				if (i == tempUpg8.level - 1) {
					GOLampu.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					GOLampu.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			if (tempUpg8.justUpgraded) {
				fadeWhiteTexture (GOLampu);
			}

			UpgradeGOManager tempUpg9 = mainScript.Database.arrayGOUpgStage [8].GetComponent<UpgradeGOManager> ();
			if (tempUpg9.level == 1) {
				changeTexture (GOLantaiA, TLantaiALv1);
				changeTexture (GOLantaiB, TLantaiBLv1);
			} else if (tempUpg9.level == 2) {
				changeTexture (GOLantaiA, TLantaiALv2);
				changeTexture (GOLantaiB, TLantaiBLv2);
			} else if (tempUpg9.level == 3) {
				changeTexture (GOLantaiA, TLantaiALv3);
				changeTexture (GOLantaiB, TLantaiBLv3);
			}
			if (tempUpg9.justUpgraded) {
				fadeWhiteTexture (GOLantaiA);
				fadeWhiteTexture (GOLantaiB);
			}
		} else if (myID == 2) {

			UpgradeGOManager tempUpg = mainScript.Database.arrayGOUpgStage [0].GetComponent<UpgradeGOManager> ();
			if (tempUpg.level == 1) {
				changeTexture (GOLantaiA, TLantaiALv1);
				changeTexture (GOTanah, TTanahLv1);
			} else if (tempUpg.level == 2) {
				changeTexture (GOLantaiA, TLantaiALv2);
				changeTexture (GOTanah, TTanahLv2);
			} else if (tempUpg.level == 3) {
				changeTexture (GOLantaiA, TLantaiALv3);
				changeTexture (GOTanah, TTanahLv3);
			}
			if (tempUpg.justUpgraded) {
				fadeWhiteTexture (GOLantaiA);
				fadeWhiteTexture (GOTanah);
			}

			UpgradeGOManager tempUpg2 = mainScript.Database.arrayGOUpgStage [1].GetComponent<UpgradeGOManager> ();
			if (tempUpg2.level == 1) {
				changeTexture (GOKorden, TKordenLv1);
				changeTexture (GOIntCWindow, TIntCWindowLv1);
			} else if (tempUpg2.level == 2) {
				changeTexture (GOKorden, TKordenLv2);
				changeTexture (GOIntCWindow, TIntCWindowLv2);
			} else if (tempUpg2.level == 3) {
				changeTexture (GOKorden, TKordenLv3);
				changeTexture (GOIntCWindow, TIntCWindowLv3);
			}
			if (tempUpg2.justUpgraded) {
				fadeWhiteTexture (GOKorden);
				fadeWhiteTexture (GOIntCWindow);
			}

			UpgradeGOManager tempUpg3 = mainScript.Database.arrayGOUpgStage [2].GetComponent<UpgradeGOManager> ();
			for (int i = 0; i < GOKursi.transform.childCount; i++) {
				if (i == tempUpg3.level - 1) {
					GOKursi.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					GOKursi.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			if (tempUpg3.justUpgraded) {
				fadeWhiteTexture (GOKursi);
			}

			UpgradeGOManager tempUpg4 = mainScript.Database.arrayGOUpgStage [3].GetComponent<UpgradeGOManager> ();
			for (int i = 0; i < GOLampu.transform.childCount; i++) {
				if (i == tempUpg4.level - 1) {
					GOLampu.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					GOLampu.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			if (tempUpg4.justUpgraded) {
				fadeWhiteTexture (GOLampu);
			}

			UpgradeGOManager tempUpg5 = mainScript.Database.arrayGOUpgStage [4].GetComponent<UpgradeGOManager> ();
			if (tempUpg5.level == 1) {
				changeTexture (GOLantaiB, TLantaiBLv1);
			} else if (tempUpg5.level == 2) {
				changeTexture (GOLantaiB, TLantaiBLv2);
			} else if (tempUpg5.level == 3) {
				changeTexture (GOLantaiB, TLantaiBLv3);
			}
			if (tempUpg5.justUpgraded) {
				fadeWhiteTexture (GOLantaiB);
			}

			UpgradeGOManager tempUpg6 = mainScript.Database.arrayGOUpgStage [5].GetComponent<UpgradeGOManager> ();
			for (int i = 0; i < GOKorden2.transform.childCount; i++) {
				if (i == tempUpg6.level - 1) {
					GOKorden2.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					GOKorden2.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			// The child is enabled before the texture is changed. changeTexture only finds active
			// renderers, so the texture lands on the child that was just enabled.
			if (tempUpg6.level == 1) {
				changeTexture (GOKorden2, TDekorDLv1);
			} else if (tempUpg6.level == 2) {
				changeTexture (GOKorden2, TDekorDLv2);
			} else if (tempUpg6.level == 3) {
				changeTexture (GOKorden2, TDekorDLv3);
			}
			if (tempUpg6.justUpgraded) {
				fadeWhiteTexture (GOKorden2);
			}

			UpgradeGOManager tempUpg7 = mainScript.Database.arrayGOUpgStage [6].GetComponent<UpgradeGOManager> ();
			for (int i = 0; i < GODekor.transform.childCount; i++) {
				if (i == tempUpg7.level - 1) {
					GODekor.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					GODekor.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			// Turned back on each refresh, then hidden at level 3, where only GODekorC changes
			// texture.
			GODekorD.SetActive (true);
			if (tempUpg7.level == 1) {
				changeTexture (GODekorC, TDekorLv1);
				changeTexture (GODekorD, TDekorLv1);
			} else if (tempUpg7.level == 2) {
				changeTexture (GODekorC, TDekorLv2);
				changeTexture (GODekorD, TDekorLv2);
			} else if (tempUpg7.level == 3) {
				changeTexture (GODekorC, TDekorLv3);
				GODekorD.SetActive (false);
			}
			if (tempUpg7.justUpgraded) {
				fadeWhiteTexture (GODekor);
				fadeWhiteTexture (GODekorC);
				fadeWhiteTexture (GODekorD);
			}

			UpgradeGOManager tempUpg8 = mainScript.Database.arrayGOUpgStage [7].GetComponent<UpgradeGOManager> ();
			if (tempUpg8.level == 1) {
				changeTexture (GOIntAWall, TIntAWallLv1);
				changeTexture (GOIntDDoorStair, TIntDDoorStairLv1);
			} else if (tempUpg8.level == 2) {
				changeTexture (GOIntAWall, TIntAWallLv2);
				changeTexture (GOIntDDoorStair, TIntDDoorStairLv2);
			} else if (tempUpg8.level == 3) {
				changeTexture (GOIntAWall, TIntAWallLv3);
				changeTexture (GOIntDDoorStair, TIntDDoorStairLv3);
			}
			if (tempUpg8.justUpgraded) {
				fadeWhiteTexture (GOIntAWall);
				fadeWhiteTexture (GOIntDDoorStair);
			}

			UpgradeGOManager tempUpg9 = mainScript.Database.arrayGOUpgStage [8].GetComponent<UpgradeGOManager> ();
			if (tempUpg9.level == 1) {
				changeTexture (GOIntBRoof, TIntBRoofLv1);
			} else if (tempUpg9.level == 2) {
				changeTexture (GOIntBRoof, TIntBRoofLv2);
			} else if (tempUpg9.level == 3) {
				changeTexture (GOIntBRoof, TIntBRoofLv3);
			}
			if (tempUpg9.justUpgraded) {
				fadeWhiteTexture (GOIntBRoof);
			}
		}
		else if (myID == 3) {
			// Hidden at every refresh in this layout; updateTextureFeverMode turns it on.
			GODekorD.SetActive (false);
			UpgradeGOManager tempUpg = mainScript.Database.arrayGOUpgStage [0].GetComponent<UpgradeGOManager> ();
			if (tempUpg.level <= 0) {
				GOIntBRoof.SetActive (false);
			} else {
				GOIntBRoof.SetActive (true);
				for (int i = 0; i < GOIntBRoof.transform.childCount; i++) {
					if (i == tempUpg.level - 1) {
						GOIntBRoof.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GOIntBRoof.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg.justUpgraded) {
				fadeWhiteTexture (GOIntBRoof);
			}

			UpgradeGOManager tempUpg2 = mainScript.Database.arrayGOUpgStage [1].GetComponent<UpgradeGOManager> ();
			if (tempUpg2.level <= 0) {
				GOLantaiA.SetActive (false);
			} else {
				GOLantaiA.SetActive (true);
				for (int i = 0; i < GOLantaiA.transform.childCount; i++) {
					if (i == tempUpg2.level - 1) {
						GOLantaiA.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GOLantaiA.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg2.justUpgraded) {
				fadeWhiteTexture (GOLantaiA);
			}

			UpgradeGOManager tempUpg3 = mainScript.Database.arrayGOUpgStage [2].GetComponent<UpgradeGOManager> ();
			if (tempUpg3.level <= 0) {
				GODekorB.SetActive (false);
			} else {
				GODekorB.SetActive (true);
				for (int i = 0; i < GODekorB.transform.childCount; i++) {
					if (i == tempUpg3.level - 1) {
						GODekorB.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GODekorB.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg3.justUpgraded) {
				fadeWhiteTexture (GODekorB);
			}

			UpgradeGOManager tempUpg4 = mainScript.Database.arrayGOUpgStage [3].GetComponent<UpgradeGOManager> ();
			if (tempUpg4.level <= 0) {
				GOLampu.SetActive (false);
			} else {
				GOLampu.SetActive (true);
				for (int i = 0; i < GOLampu.transform.childCount; i++) {
					if (i == tempUpg4.level - 1) {
						GOLampu.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GOLampu.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg4.justUpgraded) {
				fadeWhiteTexture (GOLampu);
			}

			UpgradeGOManager tempUpg5 = mainScript.Database.arrayGOUpgStage [4].GetComponent<UpgradeGOManager> ();
			if (tempUpg5.level <= 0) {
				GOKursi.SetActive (false);
			} else {
				GOKursi.SetActive (true);
				for (int i = 0; i < GOKursi.transform.childCount; i++) {
					if (i == tempUpg5.level - 1) {
						GOKursi.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GOKursi.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg5.justUpgraded) {
				fadeWhiteTexture (GOKursi);
			}

			UpgradeGOManager tempUpg6 = mainScript.Database.arrayGOUpgStage [5].GetComponent<UpgradeGOManager> ();
			if (tempUpg6.level <= 0) {
				GODekor.SetActive (false);
			} else {
				GODekor.SetActive (true);
				for (int i = 0; i < GODekor.transform.childCount; i++) {
					if (i == tempUpg6.level - 1) {
						GODekor.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GODekor.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg6.justUpgraded) {
				fadeWhiteTexture (GODekor);
			}

			UpgradeGOManager tempUpg7 = mainScript.Database.arrayGOUpgStage [6].GetComponent<UpgradeGOManager> ();
			if (tempUpg7.level <= 0) {
				GOMeja.SetActive (false);
			} else {
				GOMeja.SetActive (true);
				for (int i = 0; i < GOMeja.transform.childCount; i++) {
					if (i == tempUpg7.level - 1) {
						GOMeja.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GOMeja.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg7.justUpgraded) {
				fadeWhiteTexture (GOMeja);
			}

			UpgradeGOManager tempUpg8 = mainScript.Database.arrayGOUpgStage [7].GetComponent<UpgradeGOManager> ();
			if (tempUpg8.level <= 0) {
				GOIntAWall.SetActive (false);
			} else {
				GOIntAWall.SetActive (true);
				for (int i = 0; i < GOIntAWall.transform.childCount; i++) {
					if (i == tempUpg8.level - 1) {
						GOIntAWall.transform.GetChild (i).gameObject.SetActive (true);
					} else {
						GOIntAWall.transform.GetChild (i).gameObject.SetActive (false);
					}
				}
			}
			if (tempUpg8.justUpgraded) {
				fadeWhiteTexture (GOIntAWall);
			}
		}
		// Clearing the flags after all layouts means each upgrade flashes once. The next refresh
		// finds them false unless UpgradeGOManager sets them again.
		foreach(GameObject GOUpg in mainScript.Database.arrayGOUpgStage){
			GOUpg.GetComponent<UpgradeGOManager> ().justUpgraded = false;
		}
	}

	/// <summary>
	/// Layouts 0 and 1 set frontWindow the opposite way to updateTextureLevel. Layout 3 only hides
	/// and shows parts; updateTextureLevel shows them again later for any slot with level above 0.
	/// </summary>
	public void updateTextureFeverMode(){
		if (myID == 0) {
			frontWindow.SetActive (false);
			changeTexture (GOKursi, TKursiFever);

			GOKorden.SetActive (true);
			GOKorden2.SetActive (false);
			changeTexture (GOKorden, TKordenFever);

			changeTexture (GOLantaiB, TLantaiBFever);

			changeTexture (GOIntAWall, TIntAWallFever);
			changeTexture (GOIntBRoof, TIntBRoofFever);
			changeTexture (GOIntCWindow, TIntCWindowFever);
			changeTexture (GOIntDDoorStair, TIntDDoorStairFever);

			// Starts the 0.3 s loop. If feverMode is already false, the loop returns at once and
			// only the fixed textures above remain. Each call starts its own chain, and running
			// chains all advance the shared tempTextureID.
			changeTextureFeverLantai ();
		} else if (myID == 1) {
			frontWindow.SetActive (true);
			// Both floors in this layout take TLantaiBFever.
			changeTexture (GOLantaiA, TLantaiBFever);
			changeTexture (GOLantaiB, TLantaiBFever);

			changeTexture (GOIntBRoof, TIntBRoofFever);
			changeTextureFeverLantai ();
		} else if (myID == 2) {
			changeTexture (GOLantaiB, TLantaiBFever);

			changeTexture (GOIntAWall, TIntAWallFever);
			changeTexture (GOIntDDoorStair, TIntDDoorStairFever);
			changeTexture (GOIntBRoof, TIntBRoofFever);
			changeTexture (GOIntCWindow, TIntCWindowFever);

			changeTextureFeverTaman ();
		}
		else if (myID == 3) {
			GOLantaiA.SetActive (false);
			GOIntBRoof.SetActive (false);
			GOIntAWall.SetActive (false);
			GOMeja.SetActive (false);
			GODekorD.SetActive (true);
		}
	}
	/// <summary>
	/// Each tick applies the texture for tempTextureID, steps it 0→1→2→0 and reschedules itself.
	/// The loop ends at the first tick after feverMode turns false. Layouts other than 0 and 1
	/// change nothing but still reschedule.
	/// </summary>
	void changeTextureFeverLantai(){
		if (!mainScript.feverMode) {
			return;
		}
		Texture myTexture;
		if (tempTextureID == 0) {
			myTexture = TLantaiAFever1;
		} else if (tempTextureID == 1) {
			myTexture = TLantaiAFever2;
		} else {
			myTexture = TLantaiAFever3;
		}
		if (myID == 0) {
			changeTexture (GOLantaiA, myTexture);
		} else if (myID == 1) {
			// In layout 1 the fever floor textures go on the wall and door-stair parts, not on the
			// floors.
			changeTexture (GOIntAWall, myTexture);
			changeTexture (GOIntDDoorStair, myTexture);
		}


		tempTextureID++;
		if (tempTextureID >= 3) {
			tempTextureID = 0;
		}
		LeanTween.delayedCall (0.3f, changeTextureFeverLantai);
	}
	/// <summary>
	/// Works the same way as changeTextureFeverLantai, but six parts change together each tick.
	/// GOKorden takes the TPanggung textures and GOKorden2 takes the TBush textures, as the code
	/// pairs them.
	/// </summary>
	void changeTextureFeverTaman(){
		if (!mainScript.feverMode) {
			return;
		}
		Texture myTexture, myTexture2, myTexture3, myTexture4, myTexture5, myTexture6;
		if (tempTextureID == 0) {
			myTexture = TPanggungFever1;
			myTexture2 = TLantaiAFever1;
			myTexture3 = TDekorFever1;
			myTexture4 = TDekorDFever1;
			myTexture5 = TBushFever1;
			myTexture6 = TTanahFever1;
		} else if (tempTextureID == 1) {
			myTexture = TPanggungFever2;
			myTexture2 = TLantaiAFever2;
			myTexture3 = TDekorFever2;
			myTexture4 = TDekorDFever2;
			myTexture5 = TBushFever2;
			myTexture6 = TTanahFever2;
		} else {
			myTexture = TPanggungFever3;
			myTexture2 = TLantaiAFever3;
			myTexture3 = TDekorFever3;
			myTexture4 = TDekorDFever3;
			myTexture5 = TBushFever3;
			myTexture6 = TTanahFever3;
		}
		changeTexture (GOKorden, myTexture);
		changeTexture (GOLantaiA, myTexture2);

		changeTexture (GODekorC, myTexture3);
		changeTexture (GODekorD, myTexture4);
		changeTexture (GOKorden2, myTexture5);
		changeTexture (GOTanah, myTexture6);


		// Shares its counter with changeTextureFeverLantai. The next fever session starts wherever
		// the last one stopped.
		tempTextureID++;
		if (tempTextureID >= 3) {
			tempTextureID = 0;
		}
		LeanTween.delayedCall (0.3f, changeTextureFeverTaman);
	}

	/// <summary>
	/// Shows GOTV only when the integer saved under this key is positive. PlayerPrefs.GetInt
	/// returns 0 for a missing key, so the TV is hidden by default.
	/// </summary>
	public void checkTVAvailable(){
		if (PlayerPrefs.GetInt ("NgamNonDataTV") > 0) {
			GOTV.SetActive (true);
		} else {
			GOTV.SetActive (false);
		}
	}
}
