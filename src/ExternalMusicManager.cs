/*
 * Loads audio files from a folder on the device into a clip list and plays them in a loop through
 * its own AudioSource, muting the camera's AudioSource while they play. ReloadSounds filters the
 * folder by extension and starts one LoadFile coroutine per file. Each finished load appends its
 * clip and rebuilds the playlist UI, so list order follows the order in which loads finish.
 * PlayCurrent, Seek and Update share currentIndex and the startPlayingExternalBGM flag: while the
 * flag is set, Update advances and plays the next clip whenever the source stops.
 * disableExternalMusic clears the flag and sets currentIndex to -1.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LocalizationEditor;

public class ExternalMusicManager : MonoBehaviour
{
	public GameObject panelPlaylist;
	public GameObject contentPlaylistPrefabs;

	void Start () {	
		// Start runs after Awake, so in the editor this replaces the device folder that Awake
		// chose.
		if(Application.isEditor)
		{
			absolutePath = "Assets/music";
		}
		// An AudioSource is added only when none was assigned in the Inspector.
		if(source==null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}

		source.volume = 0.35f;
	}

	public enum SeekDirection {Forward, Backward};

	public List<AudioClip> clips = new List<AudioClip>();

	public AudioSource source;

	[HideInInspector]
	[SerializeField]
	public int currentIndex = 0;

	private FileInfo[] soundFiles;
	/// <summary>
	/// Entries are matched against the lower-cased result of Path.GetExtension, so they must
	/// include the dot, and "Song.MP3" still matches.
	/// </summary>
	private List<string> validExtensions =  new List<string>{".ogg",".wav",".mp3"};
	private string absolutePath = "./music";

	AudioSource mainSound;

	private MainScript mainScript;
	private bool startPlayingExternalBGM;

	void Awake()
	{
		mainScript=FindObjectOfType<MainScript>();
		mainSound=Camera.main.gameObject.GetComponent<AudioSource>();

		// The folder is created if missing, and absolutePath always points at it after Awake.
		string path = "/mnt/sdcard/NgamenNonstopMusic/";
		if (!Directory.Exists (path))
		{
			System.IO.Directory.CreateDirectory (path);
		}

		absolutePath=path;
	}

	void Seek(SeekDirection d)
	{
		// With no clips, Seek restores the main background music and turns external playback off
		// instead of moving the index, which also stops Update from retrying every frame.
		if (clips.Count <= 0)
		{
			mainSound.enabled = true;
			disableExternalMusic ();
			return;
		}

		if (d == SeekDirection.Forward)
		{
			// Wraps around: with 3 clips, index 2 moves forward to 0, and moving backward from 0
			// gives 2.
			currentIndex = (currentIndex + 1) % clips.Count;
		}
		else
		{
			currentIndex--;
			if (currentIndex < 0) {currentIndex = clips.Count - 1;}
		}
	}

	public void PlayCurrent()
	{
		if(clips.Count<=0) return ;

		Debug.Log ("playing external sound");

		if(clips[currentIndex]!=null)
		{
			// If a clip is already playing, the call stops it, moves forward one and calls itself
			// again. The second call finds the source stopped and plays that next clip, so calling
			// PlayCurrent during playback skips a track.
			if (source.isPlaying) 
			{
				source.Stop ();
				source.clip=null;
				Seek (SeekDirection.Forward);
				PlayCurrent();
				return;
			}

			Debug.Log("sound played= "+clips[currentIndex]);
			source.clip = clips [currentIndex];

			source.Play ();

			//disable mainbgm
			mainSound.enabled=false;
			// Setting this flag lets Update chain into the next clip when this one ends.
			startPlayingExternalBGM=true;

			mainScript.theUI.showNotifGeneric(LEManager.GetLocString("labelCurrentlyPlaying") 
				+" "+ clips[currentIndex].name,5f);
		}

		else
		{
			Debug.Log("no sound found");
			startPlayingExternalBGM=false;
		}

		// This runs on both branches so each playlist row can update its button for the new
		// currentIndex.
		refreshAllButtons ();
	}

	void refreshAllButtons()
	{
		for(int i=0;i<panelPlaylist.transform.childCount;i++)
		{
			if(panelPlaylist.transform.GetChild(i).GetComponent<ContentPlaylistScript>()==null)
				continue ;

			panelPlaylist.transform.GetChild(i).GetComponent<ContentPlaylistScript>().refreshMyButton();
		}
	}

	public void ReloadSounds()
	{
		// Clearing clips and stopping coroutines first keeps loads from an earlier reload from
		// adding clips to the new list.
		clips.Clear();
		StopAllCoroutines();

		var info = new DirectoryInfo(absolutePath);
		soundFiles = info.GetFiles().Where(f => IsValidFileType(f.Name)).ToArray();

		foreach (var file in soundFiles)
		{
			StartCoroutine(LoadFile(file.FullName));
		}

		// The loading popup is hidden after half a second whether or not any file has finished;
		// LoadFile also hides it on each successful load.
		LeanTween.delayedCall (0.5f, () => {
			mainScript.theUI.UIPopupLoading.SetActive(false);
		});
	}

	private bool IsValidFileType(string fileName)
	{
		return validExtensions.Contains(Path.GetExtension(fileName).ToLower());
	}

	

	public IEnumerator LoadFile(string path) 
	{
		WWW www = new WWW("file://" + path);
		print("loading "+path);

		AudioClip clip = www.GetAudioClip (false);

		// The coroutine yields the request until the clip is ready or an error is reported; a
		// failed load ends without adding anything.
		while (!clip.isReadyToPlay && www.error == null)
			yield return www;
		if (!clip.isReadyToPlay)
			yield break;

		print("done loading");

		//set name to file name
		clip.name=Path.GetFileName(path) ;

		// Each finished file triggers one full rebuild of the playlist UI.
		clips.Add (clip);
		updatePlaylist ();

		mainScript.theUI.UIPopupLoading.SetActive(false);
		mainScript.theUI.showNotifGeneric(LEManager.GetLocString("labelSuccesLoadMusic"),5f);
	}

	public void removeFromPlaylist(int _id)
	{
		// Removing an index at or below the current one shifts currentIndex down by one. Removing
		// 1 while playing 3 leaves currentIndex at 2, which is the same clip. Removing 0 while at
		// 0 gives -1, and the next forward Seek lands on 0.
		clips.RemoveAt(_id);
		if (_id <= currentIndex)
			currentIndex--;
		updatePlaylist ();
	}

	public void disableExternalMusic()
	{
		startPlayingExternalBGM =false;
		source.Stop ();
		// -1 marks no track; a later forward Seek computes (-1 + 1) % count and lands on index 0.
		currentIndex = -1;	

		refreshAllButtons();
	}

	void updatePlaylist()
	{
		// Every row with a ContentPlaylistScript that is not a default soundtrack row is
		// destroyed. Destroy takes effect at the end of the frame, so old rows still exist while
		// the new ones are added below.
		for(int i=0;i<panelPlaylist.transform.childCount;i++)
		{
			if(panelPlaylist.transform.GetChild(i).GetComponent<ContentPlaylistScript>()==null)
				continue ;
			if(panelPlaylist.transform.GetChild(i).GetComponent<ContentPlaylistScript>().isDefaultOST)
				continue;
			
			Destroy (panelPlaylist.transform.GetChild(i).gameObject);
		}

		for(int i=0;i<clips.Count;i++)
		{
			GameObject gc= Instantiate(contentPlaylistPrefabs) as GameObject;
			gc.transform.SetParent(panelPlaylist.transform);
			gc.GetComponent<RectTransform>().localPosition=Vector3.zero;
			gc.GetComponent<RectTransform>().localEulerAngles=Vector3.zero;
			gc.GetComponent<RectTransform>().localScale=Vector3.one;
			// myID is the clip's index in clips, the same index removeFromPlaylist takes.
			gc.GetComponent<ContentPlaylistScript>().myID = i;
			gc.GetComponent<ContentPlaylistScript>().externalMusicManager=this;

			gc.GetComponent<ContentPlaylistScript>().init();
		}

		if(clips.Count>0)
		{
			mainScript.theUI.panelUIPlaylistMusic.transform.FindChild("Instructions").gameObject.SetActive(false);
			
			// The ContentSizeFitter is switched on once four or more clips exist, and nothing here
			// switches it off again.
			if(clips.Count>=4)
			{
				panelPlaylist.GetComponent<ContentSizeFitter>().enabled=true;
			}
		}

	}

	void Update()
	{
		// This fires when the source stops after a track was started, such as when a clip ends.
		// disableExternalMusic clears the flag, which ends the chaining.
		if (startPlayingExternalBGM==true && source.isPlaying==false)
		{
			//play next song after previous song ends
			Seek (SeekDirection.Forward);
			PlayCurrent ();
		}
	}
}
