/*
 * On enable, copies the entry at the saved language ID (0 when unset) from localizedURLList into
 * localizedURL for other code to read.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizeURL : MonoBehaviour 
{
	public string localizedURL;
	private int ID;
	public List<string> localizedURLList = new List<string>();

	void OnEnable()
	{
		refresh();
	}

	public void refresh()
	{
		ID = PlayerPrefs.GetInt("NgamNonLangID");
		localizedURL=localizedURLList[ID];
	}
}
