/*
 * Holds one mission's inspector data and progress fields, and on Awake swaps the name and
 * description for localized strings when they are found.
 */
using UnityEngine;


public class MissionToken : MonoBehaviour
{
    public bool isActive;
    public Sprite icon;
    public string nama;
    public string description;
    public string NamaLocalizedID;

    [HideInInspector]
    public int ID;
    public int point;
    public int pointMax;

    public bool prizeIsStar;
    public int prize;

    public void updateLocalized()
    {
        // The description key is NamaLocalizedID plus "Des", and it is tried only if the name
        // resolved; a missing string keeps the inspector text.
        if (LocalizationEditor.LEManager.GetLocString(NamaLocalizedID) != null)
        {
            nama = LocalizationEditor.LEManager.GetLocString(NamaLocalizedID);

            if (LocalizationEditor.LEManager.GetLocString(NamaLocalizedID + "Des") != null)
            {
                description = LocalizationEditor.LEManager.GetLocString(NamaLocalizedID + "Des");
            }
        }
    }

    private void Awake()
    {
        updateLocalized();
    }

}
