/*
 * On enable, picks the texture at the saved language ID (0 when unset) and assigns it as the main
 * texture of whichever MeshRenderer or SkinnedMeshRenderer is present, or both if both exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizeTexture : MonoBehaviour 
{
	private int ID;
	public List<Texture> localizedTextures = new List<Texture>();

	void OnEnable()
	{
		refresh();
	}

	public void refresh()
	{
		ID = PlayerPrefs.GetInt("NgamNonLangID");

		if(GetComponent<MeshRenderer>()!=null)
		{
			// Reading .material gives this renderer its own material instance, so objects sharing
			// the original material are not changed.
			GetComponent<MeshRenderer>().material.mainTexture = localizedTextures[ID];
		}

		if(GetComponent<SkinnedMeshRenderer>()!=null)
		{
			GetComponent<SkinnedMeshRenderer>().material.mainTexture = localizedTextures[ID];
		}
	}
}
