/*
 * Gates two mini games behind countdown timers and switches the scene between the main game and a
 * mini game. Awake restores each counter from PlayerPrefs or starts it fresh, and the updateTimer
 * methods count down, unlock the trigger button at zero and save the value.
 * showConfirmBeforMinigame opens a popup whose OK button calls enterMiniGameMode. That method
 * clears the current penonton, hides the main UI and MainScript's object, and starts the chosen
 * game; exitMiniGameMode undoes those steps and refills the penonton.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameManager : MonoBehaviour
{

    public bool isMiniGameMode;
    public int MiniGameID;

    public GameObject GOTriggerMiniGame1;
    public GameObject GOTriggerMiniGame2;

    public GameObject miniGame1GO;
    public GameObject miniGame2GO;

    public int timerMiniGame1;
    public int timerMiniGame2;

    public MainScript mainScript;
    public SoundEffectsHelper soundManager;

    private void Awake()
    {
        // The reset methods called below work on the trigger objects' children, so
        // GOTriggerMiniGame1 and GOTriggerMiniGame2 must already be assigned when Awake runs.
        mainScript = FindObjectOfType<MainScript>();

        if (PlayerPrefs.HasKey("NgamNonTM1"))
        {
            timerMiniGame1 = PlayerPrefs.GetInt("NgamNonTM1");
        }
        else
        {
            resetTimerMiniGame1();
        }

        if (PlayerPrefs.HasKey("NgamNonTM2"))
        {
            timerMiniGame2 = PlayerPrefs.GetInt("NgamNonTM2");
        }
        else
        {
            resetTimerMiniGame2();
        }
    }

    /// <summary>
    /// Each call subtracts one and saves the result. While the count is above zero, the button
    /// stays disabled and the icon is shrunk to 0.8 scale. At zero the count is clamped, so
    /// repeated calls stay at 0, and the button and icon animation are enabled. For example, one
    /// call from 1 reaches 0 and unlocks the trigger.
    /// </summary>
    public void updateTimerMiniGame1()
    {
        this.timerMiniGame1--;

        if (timerMiniGame1 <= 0) {
            timerMiniGame1 = 0;
            GOTriggerMiniGame1.GetComponent<Button>().enabled = true;
            GOTriggerMiniGame1.transform.FindChild("icon").GetComponent<Animator>().enabled = true;
            GOTriggerMiniGame1.transform.FindChild("bg_time").gameObject.SetActive(false);
            GOTriggerMiniGame1.transform.FindChild("txt_time").gameObject.SetActive(false);
        } else
        {
            GOTriggerMiniGame1.GetComponent<Button>().enabled = false;
            GOTriggerMiniGame1.transform.FindChild("icon").localScale = Vector3.one * 0.8f;
        }
        GOTriggerMiniGame1.transform.FindChild("txt_time").GetComponent<Text>().text = mainScript.theUI.formatToHHMMSS(timerMiniGame1);

        PlayerPrefs.SetInt("NgamNonTM1", this.timerMiniGame1);
    }

    public void resetTimerMiniGame1() {
        // The counter is set but not saved, and the button is not disabled here; the next update
        // call does both while the count is above zero.
        timerMiniGame1 = 3600;
        GOTriggerMiniGame1.transform.FindChild("icon").GetComponent<Animator>().enabled = false;
        GOTriggerMiniGame1.transform.FindChild("icon").GetComponent<MultipleImage>().setImageID(0);
        GOTriggerMiniGame1.transform.FindChild("bg_time").gameObject.SetActive(true);
        GOTriggerMiniGame1.transform.FindChild("txt_time").gameObject.SetActive(true);
    }

    public void updateTimerMiniGame2()
    {
        this.timerMiniGame2--;

        if (timerMiniGame2 <= 0)
        {
            timerMiniGame2 = 0;
            GOTriggerMiniGame2.GetComponent<Button>().enabled = true;
            GOTriggerMiniGame2.transform.FindChild("icon").GetComponent<Animator>().enabled = true;
            GOTriggerMiniGame2.transform.FindChild("bg_time").gameObject.SetActive(false);
            GOTriggerMiniGame2.transform.FindChild("txt_time").gameObject.SetActive(false);
        }
        else
        {
            GOTriggerMiniGame2.GetComponent<Button>().enabled = false;
            GOTriggerMiniGame2.transform.FindChild("icon").localScale = Vector3.one * 0.8f;
        }
        GOTriggerMiniGame2.transform.FindChild("txt_time").GetComponent<Text>().text = mainScript.theUI.formatToHHMMSS(timerMiniGame2);

        PlayerPrefs.SetInt("NgamNonTM2", this.timerMiniGame2);
    }

    public void resetTimerMiniGame2()
    {
        // The second game starts from a larger count than the first and, as with the first,
        // nothing is saved until the next update call.
        timerMiniGame2 = 5400;
        GOTriggerMiniGame2.transform.FindChild("icon").GetComponent<Animator>().enabled = false;
        GOTriggerMiniGame2.transform.FindChild("icon").GetComponent<MultipleImage>().setImageID(0);
        GOTriggerMiniGame2.transform.FindChild("bg_time").gameObject.SetActive(true);
        GOTriggerMiniGame2.transform.FindChild("txt_time").gameObject.SetActive(true);
    }

    /// <summary>
    /// Ids 1 and 2 use their own tutorial popups; any other id reuses the generic yes popup and
    /// fills it with template text that includes the id.
    /// </summary>
    public void showConfirmBeforMinigame(int _id) {
        GameObject popup;

        if (_id == 1)
            popup = mainScript.theUI.UIPopupTutorialMiniGame1;
        else if (_id == 2)
            popup = mainScript.theUI.UIPopupTutorialMiniGame2;
        else {
            popup = mainScript.theUI.UIPopupYes;
            popup.transform.FindChild("txt_content").GetComponent<Text>().text = "Ini adalah template instruksi untuk minigame: " + _id.ToString();
        }

        popup.SetActive(true);
        mainScript.giveBounceEffect(popup, 1.1f);
        // The same popup object is reused, so old listeners are cleared first; otherwise each
        // opening would add another handler and one OK press would enter the mini game several
        // times.
        popup.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
        popup.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener(() =>
        {
            mainScript.soundManager.makeButtonSound();
            enterMiniGameMode(_id);

            popup.SetActive(false);
        });
    }

    public void enterMiniGameMode(int _id) {
        isMiniGameMode = true;
        MiniGameID = _id;
        // Every non-null penonton is force-removed before the list is cleared, so arrayPenonton
        // holds no stale entries while MainScript's object is inactive.
        for (int a = 0; a < mainScript.arrayPenonton.Count; a++)
        {
            if (mainScript.arrayPenonton[a] != null)
            {
                mainScript.arrayPenonton[a].GetComponent<PenontonScript>().fungsiSelesaiForceRemove(false);
            }
        }
        mainScript.arrayPenonton.Clear();

        mainScript.theUI.pauseUpdatePerSecond();
        mainScript.theUI.hideUpgradeUI();
        mainScript.theUI.hidePopupUIPlaylistMusic();
        mainScript.theUI.MainUI.SetActive(false);
        // Deactivating MainScript's object stops its updates while the mini game runs;
        // exitMiniGameMode turns it back on first.
        mainScript.gameObject.SetActive(false);

        if (_id == 1)
        {
            miniGame1GO.SetActive(true);
            miniGame1GO.GetComponent<MiniGame1>().reset();
            // This counts toward the current mission only if the active mission's ID is 1, as
            // checked in progressMissionID.
            mainScript.theUI.missionManager.progressMissionID(1);
        }
        else if (_id == 2) {
            miniGame2GO.GetComponent<MiniGame2>().init();
        }

    }

    public void exitMiniGameMode() {
        isMiniGameMode = false;
        MiniGameID = 0;

        mainScript.gameObject.SetActive(true);

        // Adds penumpangMax penonton with id a-1 clamped at zero, so with penumpangMax 3 the ids
        // are 0, 0 and 1.
        for (int a = 0; a < mainScript.Database.penumpangMax; a++)
        {
            int penontonID = (a - 1);
            if (penontonID < 0)
            {
                penontonID = 0;
            }

            mainScript.addPenonton(penontonID);
        }

        // The Playing trigger is fired again only while timerActiveTukangKendang is still
        // positive.
        if (mainScript.timerActiveTukangKendang > 0f)
        {
            mainScript.tukangKendang.GetComponentInChildren<Animator>().SetTrigger("Playing");
        }

        mainScript.theUI.resumeUpdatePerSecond();
        mainScript.theUI.MainUI.SetActive(true);

        // Both mini game objects are turned off, whichever one ran.
        miniGame1GO.SetActive(false);
        miniGame2GO.SetActive(false);

    }

}
