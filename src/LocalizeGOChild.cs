/*
 * Each time the object is enabled, only the child whose index equals the saved language ID (0 when
 * none is saved) is activated and the rest are deactivated, so child order must follow the
 * language IDs.
 */
using UnityEngine;

public class LocalizeGOChild : MonoBehaviour 
{
	private int ID;

	void OnEnable()
	{
		refresh();
	}

	public void refresh()
	{
		ID = PlayerPrefs.GetInt("NgamNonLangID");

		for(int i=0;i<transform.childCount;i++)
		{
			if(i==ID)
			{
				transform.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}

	}
}
