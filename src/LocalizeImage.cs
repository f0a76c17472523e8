/*
 * On enable, the target Image gets the sprite at the saved language ID (0 when none is saved), so
 * localizedImages needs an entry for each ID in use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LocalizeImage : MonoBehaviour 
{
	public Image targetImage;
	private int ID;
	public List<Sprite> localizedImages = new List<Sprite>();

	void OnEnable()
	{
		refresh();
	}

	public void refresh()
	{
		ID = PlayerPrefs.GetInt("NgamNonLangID");
		targetImage.sprite = localizedImages[ID];
	}
}
