/*
 * Keeps one active mission, drawn at random from the mission prefabs in Resources, and shows it in
 * a panel. init loads the prefabs and either restores the saved mission index and progress from
 * PlayerPrefs or draws a new mission. addPoint and progressMissionID advance progress and save it,
 * refreshContentUI redraws the panel, and claimPrize pays the gold or star prize and draws the
 * next mission. A mission's ID is its index in the loaded prefab list, so saved data follows that
 * list's order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;

public class MissionManager : MonoBehaviour
{

    public GameObject uiContentGO;

    [HideInInspector]
    public int currentMissionID;
    [HideInInspector]
    public int lastMissionID;
    public MissionToken currentActiveMissionToken;

    [HideInInspector]
    public List<GameObject> arrayMission;

    int currentPrize;
    MainScript mainScript;

    public void init() {
        mainScript = FindObjectOfType<MainScript>();

        GameObject[] gos =  Resources.LoadAll<GameObject>("Prefabs/RandomMissions");
        arrayMission = new List<GameObject>();
        arrayMission = gos.ToList();

        if (PlayerPrefs.HasKey("NgamNonDataCurMission"))
        {
            currentMissionID = PlayerPrefs.GetInt("NgamNonDataCurMission");
            setMissionContent(currentMissionID);

            if (PlayerPrefs.HasKey("NgamNonDataCurMissionPoint"))
            {
                // The saved point overwrites the token's value after setMissionContent has already
                // drawn the panel, so the panel is refreshed again.
                currentActiveMissionToken.point = PlayerPrefs.GetInt("NgamNonDataCurMissionPoint");
                refreshContentUI();
            }
            else
            {
                currentActiveMissionToken.point = 0;
            }
        }
        else
        {
            resetMissionContent();
        }

    }

    /// <summary>
    /// Star prizes are paid as set. Gold prizes are scaled by the character bonus, doubled and
    /// rounded up: prize 7 with multiplier 1.1 gives 7 × 1.1 × 2 = 15.4, so 16.
    /// </summary>
    void refreshCurrentPrize() {
        if (currentActiveMissionToken.prizeIsStar)
        {
            currentPrize = currentActiveMissionToken.prize;
        }
        else
        {
            currentPrize = Mathf.CeilToInt(currentActiveMissionToken.prize * mainScript.Database.characterBonusMultiplier * 2f);
        }
    }

    /// <summary>
    /// Redraws by recursion until the pick is active and has no "Share" in its name. The pick must
    /// also differ from lastMissionID whenever more than one such mission exists; with a single
    /// eligible mission, repeating it is allowed.
    /// </summary>
    public void resetMissionContent() {
        // The index is in the range 0 to Count-1.
        currentMissionID = Random.Range(0, arrayMission.Count);

        //retry if last id has been selected, unless it is the only mission that can be drawn
        if (currentMissionID == lastMissionID && arrayMission.Count(m => m.GetComponent<MissionToken>().isActive && !m.GetComponent<MissionToken>().nama.Contains("Share")) > 1)
        {
            resetMissionContent();
            return;
        }

        //retry if not active id has been selected
        if (!arrayMission[currentMissionID].GetComponent<MissionToken>().isActive || arrayMission[currentMissionID].GetComponent<MissionToken>().nama.Contains("Share"))
        {
            resetMissionContent();
            return;
        }

        currentActiveMissionToken = arrayMission[currentMissionID].GetComponent<MissionToken>();
        // The drawn index is stored on the token so progressMissionID and the saved data can
        // identify the mission; progress restarts at zero and both values are saved together.
        currentActiveMissionToken.ID = currentMissionID;
        currentActiveMissionToken.point = 0;

        PlayerPrefs.SetInt("NgamNonDataCurMission", currentActiveMissionToken.ID);
        PlayerPrefs.SetInt("NgamNonDataCurMissionPoint", currentActiveMissionToken.point);

        refreshCurrentPrize();
        refreshContentUI();

        // Flags the mission tab as having something new.
        mainScript.theUI.tabMissionBtn.transform.FindChild("icon_new").gameObject.SetActive(true);
    }

    public void setMissionContent(int _id) {

        if (!arrayMission[currentMissionID].GetComponent<MissionToken>().isActive)
        {
            resetMissionContent();
            return;
        }

        currentActiveMissionToken = arrayMission[_id].GetComponent<MissionToken>();
        currentActiveMissionToken.ID = _id;
        refreshCurrentPrize();
        refreshContentUI();

        mainScript.theUI.tabMissionBtn.transform.FindChild("icon_new").gameObject.SetActive(true);
    }

    public void refreshContentUI() {
        currentActiveMissionToken.updateLocalized();

        uiContentGO.transform.FindChild("icon").GetComponent<Image>().sprite = currentActiveMissionToken.icon;
        uiContentGO.transform.FindChild("txt_name").GetComponent<Text>().text = currentActiveMissionToken.nama;
        // Shows the remaining count after the description; for example, pointMax 5 and point 2
        // give " 3x". Once the mission is complete, this text is replaced below by the success
        // label.
        uiContentGO.transform.FindChild("txt_des").GetComponent<Text>().text = currentActiveMissionToken.description + " " + (currentActiveMissionToken.pointMax - currentActiveMissionToken.point).ToString() + "x";
        uiContentGO.transform.FindChild("txt_content_prize").GetComponentInChildren<Text>().text = mainScript.Database.formatNumber(currentPrize);
        if (currentActiveMissionToken.prizeIsStar)
        {
            uiContentGO.transform.FindChild("txt_content_prize").FindChild("img_icon").GetComponent<MultipleImage>().setImageID(1);
        }
        else
        {
            uiContentGO.transform.FindChild("txt_content_prize").FindChild("img_icon").GetComponent<MultipleImage>().setImageID(0);
        }

        // The claim button is interactable only once point has reached pointMax, and that button
        // state is what gates claimPrize.
        if (currentActiveMissionToken.point < currentActiveMissionToken.pointMax)
        {
            uiContentGO.transform.FindChild("btn_ambilHadiah").GetComponent<Button>().interactable = false;
            uiContentGO.transform.FindChild("btn_ambilHadiah").FindChild("icon_new").gameObject.SetActive(false);
        }
        else
        {
            uiContentGO.transform.FindChild("btn_ambilHadiah").GetComponent<Button>().interactable = true;
            uiContentGO.transform.FindChild("btn_ambilHadiah").FindChild("icon_new").gameObject.SetActive(true);
            uiContentGO.transform.FindChild("txt_des").GetComponent<Text>().text = LocalizationEditor.LEManager.GetLocString("labelMissionSuccess");
        }
    }

    public void claimPrize() {
        print ("claiming prize");

        mainScript.soundManager.MakeSound(mainScript.soundManager.upgradeSound);

        // A zero or negative prize is recomputed from the current token before paying.
        if (currentPrize <= 0)
        {
            refreshCurrentPrize();
        }

        if (currentActiveMissionToken.prizeIsStar)
        {
            mainScript.addStars(currentPrize);
        } else
        {
            mainScript.addGold(currentPrize);
        }

        // Remembered so that the next draw in resetMissionContent avoids the same mission.
        lastMissionID = currentMissionID;

        // FIREBASE Logging
        FirebaseAnalytics.LogEvent("sukses_klaim_mission","mission_name",currentActiveMissionToken.nama);

        // Drawing the next mission also resets progress to zero and saves it.
        resetMissionContent();
        mainScript.theUI.hideUpgradeUI();
    }

    public void addPoint(int _howMuch = 1) {

        mainScript.theUI.tabMissionBtn.transform.FindChild("icon_new").gameObject.SetActive(true);

        // The full amount is added while progress is below the maximum, so progress can pass
        // pointMax once and is pulled back on the next call. For example, point 4 with max 5 plus
        // 3 gives 7, and the next call sets it to 5.
        if (currentActiveMissionToken.point < currentActiveMissionToken.pointMax)
        {
            currentActiveMissionToken.point += _howMuch;
        } else
        {
            currentActiveMissionToken.point = currentActiveMissionToken.pointMax;
        }

        PlayerPrefs.SetInt("NgamNonDataCurMission", currentActiveMissionToken.ID);
        PlayerPrefs.SetInt("NgamNonDataCurMissionPoint", currentActiveMissionToken.point);

        refreshContentUI();
    }

    public void progressMissionID(int _id) {
        // Adds one point only when the active mission's index equals _id.
        if (currentActiveMissionToken.ID == _id)
            addPoint();
    }
}
