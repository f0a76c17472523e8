/*
 * Backs up the game's JSON save string to Google Play Games saved games and restores it. Start
 * initializes the platform with saved games enabled and then signs in; reads and writes are
 * skipped until the sign-in callback sets userSignedIn. Saving and loading both open the same
 * cloud file with automatic conflict resolution and then continue in callbacks. A save wraps the
 * string in SaveData and commits it, while a load reads the bytes back and hands the string to the
 * database. Both show a loading popup, which a 12 second timer hides if no callback does.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using LocalizationEditor;


[System.Serializable] 
public class SaveData
{
    public string playerStringToSave;

	/// <summary>
	/// Serializes the wrapper, which carries only the one save string, into the byte array that a
	/// saved-game commit takes.
	/// </summary>
	public static byte[] ToBytes(SaveData data)
	{
		BinaryFormatter bf = new BinaryFormatter();
		using (var ms = new MemoryStream()) {
			bf.Serialize(ms, data);
			return ms.ToArray();
		}
	}

	public static SaveData FromBytes(byte[] data)
	{
		using (var ms = new MemoryStream()) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			// Write leaves the stream position at the end, so the stream is rewound before
			// Deserialize reads; a null array throws here, and LoadGame catches that.
			ms.Write(data, 0, data.Length);
			ms.Seek(0, SeekOrigin.Begin);
			return (SaveData)bf.Deserialize(ms);
		}
	}
}

// only allows the save data type to be read back from the cloud
sealed class SaveDataBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		if (typeName == typeof(SaveData).FullName)
		{
			return typeof(SaveData);
		}
		throw new SerializationException("Unexpected type in save data: " + typeName);
	}
}

public class CloudSaver : MonoBehaviour {

	bool userSignedIn = false;

	/// <summary>
	/// Handle of the cloud file last opened successfully; both open callbacks set it.
	/// </summary>
	ISavedGameMetadata currentGame;
	
    MainScript mainScript;

	// Use this for initialization
	void Awake()
    {
        mainScript = gameObject.GetComponent<MainScript>();
	}

	void Start()
	{
		InitPlayServices();
		SignInUser();
	}

	void InitPlayServices()
	{
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
		// The configuration must be installed and the platform activated before SignInUser calls
		// Authenticate, and the call order in Start ensures this.
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

    public void SignInUser()
    {
        // Only tries to sign in while no attempt has succeeded, so calling it again after a
        // failure retries.
        if (!userSignedIn)
        {
            mainScript.theUI.showNotifGeneric("checking googleplay service..", 5f);
            PlayGamesPlatform.Instance.Authenticate(CallbackSignInUser);
        }
    }

    private void CallbackSignInUser(bool success)
    {
        if (success)
        {
            print("success login");
            mainScript.theUI.showNotifGeneric("login googleplay service success!", 5f);
            
            userSignedIn = true;
            mainScript.Database.GooglePlayerName = Social.localUser.userName; // untuk google plus game name

            // One specific signed-in player name reveals the cheat button; any other name leaves
            // the button as it is.
            if( mainScript.Database.GooglePlayerName == "DevTester01" ){
                mainScript.theUI.btnCheat.SetActive(true);
            }
        }
        else
        {
            print("failed login");
            mainScript.theUI.hideNotifGeneric();
            mainScript.theUI.showPopupGeneric(LEManager.GetLocString("popupFailInternetConnection"), LEManager.GetLocString("btnOkFormal"));
            // On failure the flag stays false, so saving and loading stay no-ops, and the name
            // falls back to Guest.
            mainScript.Database.GooglePlayerName = "Guest";
        }   
    }

	private void ReadSaveGame(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
        if (userSignedIn)
        {
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            // Opening does nothing when not signed in, and then the callback never runs. If the
            // local and cloud copies disagree, the one with the longer play time is kept.
            savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, callback);
        }    
    }

    private void WriteSaveGame(ISavedGameMetadata game, byte[] savedData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
        if (userSignedIn && game != null)
        {
            // Each commit adds one minute to the stored play time, so repeated saves keep raising
            // the value that the longest-playtime rule compares when the file is next opened.
            SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
            .WithUpdatedPlayedTime(game.TotalTimePlayed + TimeSpan.FromMinutes(1))
            .WithUpdatedDescription("Saved at: " + System.DateTime.Now)
            .Build();
            
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.CommitUpdate(game, updatedMetadata, savedData, callback);
        }
    }

    public string getDataStringToSave()
    {
        return mainScript.Database.JSONSaveFile.ToString();
    }


	public void SaveGame()
	{
        if (userSignedIn)
        {
            mainScript.theUI.UIPopupLoading.SetActive(true);
            mainScript.theUI.UIPopupLoading.transform.FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("textSavingToCloud");
            mainScript.giveBounceEffect(mainScript.theUI.UIPopupLoading, 1.1f);

            // Fallback that hides the loading popup after 12 seconds even when an open or a write
            // does not succeed, because the non-success branches below do nothing.
            LeanTween.delayedCall(12f, () => {
                mainScript.theUI.UIPopupLoading.SetActive(false);
            });
    		
    		Action<SavedGameRequestStatus, ISavedGameMetadata> callback = (status, game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    mainScript.theUI.showPopupGeneric(LEManager.GetLocString("popupSavedToCloud"), "Manteb!");
                    Debug.Log(getDataStringToSave());
                }
            };

            // Receives the read issued after opening; its result is not used.
            Action<SavedGameRequestStatus, byte[]> readBinaryCallback = (status, data) =>
            {
                
            };
    		

            Action<SavedGameRequestStatus, ISavedGameMetadata> writeCallback = (status, game) =>
            {
                if (status == SavedGameRequestStatus.Success)
                {
                    mainScript.theUI.UIPopupLoading.SetActive(false);
                    
                    currentGame = game;
        			
                    PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, readBinaryCallback);

                    // The first successful open only asks the player to confirm; confirming calls
                    // SaveGame again, which now writes through the handle just opened and shows
                    // the saved popup once the write succeeds.
                    if ( PlayerPrefs.GetInt("NgamNonIsCloudSaving") == 0 )
                    {
                        // GetInt yields 0 for a missing key, so the prompt appears on the first
                        // save on a device. Setting the flag before the player answers means later
                        // saves write directly even if this prompt is ignored.
                        PlayerPrefs.SetInt("NgamNonIsCloudSaving", 1); // 1 mean, we ask player already for save to cloud
                        mainScript.theUI.UIPopupYesNo.SetActive(true);
                        mainScript.theUI.UIPopupYesNo.transform.FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("popupConfirmSavingToCloud");
                        // Clearing old listeners stops repeated prompts from stacking several
                        // SaveGame calls on one click.
                        mainScript.theUI.UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.RemoveAllListeners();
                        mainScript.theUI.UIPopupYesNo.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddListener( () => {
                            SaveGame();
                            mainScript.theUI.UIPopupYesNo.SetActive(false);
                            mainScript.soundManager.makeButtonSound();
                        });
                        mainScript.giveBounceEffect(mainScript.theUI.UIPopupYesNo, 1.1f);
                    } else {
                        // The wrapped JSON string is written through the handle just opened, and
                        // callback shows the saved popup on success.
                        SaveData data = new SaveData()
                        {
                            playerStringToSave = getDataStringToSave()
                        };
                        WriteSaveGame(game, SaveData.ToBytes(data), callback);
                    }
                }
            };

            ReadSaveGame("NgamNonDataCloud", writeCallback);
        }
    }

    public void LoadGame() 
    {
        if (userSignedIn)
        {
            mainScript.theUI.UIPopupLoading.SetActive(true);
            mainScript.theUI.UIPopupLoading.transform.FindChild("txt_content").GetComponent<Text>().text = LEManager.GetLocString("textLoadingFromCloud");
            mainScript.giveBounceEffect(mainScript.theUI.UIPopupLoading, 1.1f);

            LeanTween.delayedCall(12f, () => {
                mainScript.theUI.UIPopupLoading.SetActive(false);
            });
    		
    		
            // Runs second. It deserializes the bytes through the restricted binder, and any
            // exception, including one from a malformed or empty payload, is logged and shown as
            // an error popup instead of reaching the database.
            Action<SavedGameRequestStatus, byte[]> readBinaryCallback = (status, data) =>
            {
            	if (status == SavedGameRequestStatus.Success)
                {
                	mainScript.theUI.UIPopupLoading.SetActive(false);

            		try
                    {
            			SaveData playerData = SaveData.FromBytes(data);
                        Debug.Log("Player data loaded = " + playerData.playerStringToSave );

                        // The string is assigned to the database before parseAndLoadDataFromCloud
                        // is called.
                        mainScript.Database.cloudDataLoaded = playerData.playerStringToSave;
                        mainScript.Database.parseAndLoadDataFromCloud();
            		}
                    catch (Exception ex)
                    {
            			Debug.LogError("Failed to read binary data: " + ex.ToString());
                        mainScript.theUI.showPopupGeneric("cloud data error!", LEManager.GetLocString("btnOkFormal"));
            		}
            	}
            };

            // Runs first, once the file is opened. On success it keeps the handle and requests the
            // file's bytes; on failure nothing more happens.
            Action<SavedGameRequestStatus, ISavedGameMetadata> readMetadataCallback = (status, game) =>
            {
            	if (status == SavedGameRequestStatus.Success)
                {
            		currentGame = game;
            		PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, readBinaryCallback);
            	}
            };

            ReadSaveGame("NgamNonDataCloud", readMetadataCallback);
        }
    }    
}
