using UnityEngine;

/// <summary>
/// The character or stage selection popup: refreshes its visible rows when it opens.
/// </summary>
public class PopupSelectionScript : MonoBehaviour {
	public void updateUI(){
		foreach (UIContentCharacter row in GetComponentsInChildren<UIContentCharacter> ()) {
			if (row.gameObject.activeInHierarchy)
				row.refreshContent ();
		}
		foreach (UIContentStage row in GetComponentsInChildren<UIContentStage> ()) {
			if (row.gameObject.activeInHierarchy)
				row.refreshContent ();
		}
	}
}
