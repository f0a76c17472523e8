/*
 * Drives one row of the music playlist UI, linking its label, play button and delete button to the
 * shared ExternalMusicManager through the row's index myID. init fills the label and wires up the
 * play button. playMyClip silences the camera's AudioSource and starts the manager's clip at that
 * index, and playDefaultBGM does the reverse. refreshMyButton swaps sprites and interactivity to
 * show which row is playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentPlaylistScript : MonoBehaviour {
	public bool isDefaultOST;

	public int myID;
	public Sprite btnPlayingSprite;
	public Sprite btnNotPlayingSprite;
	public Sprite imgPlayingSprite;
	public Sprite imgNotPlayingSprite;


	[HideInInspector]
	public ExternalMusicManager externalMusicManager;
	[HideInInspector]
	public GameObject txtJudul;
	[HideInInspector]
	public GameObject btnPlay;
	GameObject btnDelete;
    MainScript mainScript;

	void Awake()
	{
        mainScript = FindObjectOfType<MainScript>();
		externalMusicManager = FindObjectOfType<ExternalMusicManager>();
		// Children are found by name, so the prefab must contain txt_judul, Button and
		// ButtonDelete; the default soundtrack row gets no delete button.
		txtJudul = transform.FindChild("txt_judul").gameObject;
		btnPlay = transform.FindChild("Button").gameObject;
		btnDelete = transform.FindChild("ButtonDelete").gameObject;

		if(isDefaultOST){
			btnDelete.SetActive(false);
		}
		
	}

	public void init()
	{
		// name like "1. nama"
		txtJudul.GetComponent<Text>().text = (myID+2).ToString() + ". " + externalMusicManager.clips[myID].name ;
		btnPlay.GetComponent<Button>().onClick.RemoveAllListeners();
		btnPlay.GetComponent<Button>().onClick.AddListener( () => {
			playMyClip();
		});
	}

	public void playMyClip()
	{
        Camera.main.gameObject.GetComponent<AudioSource>().enabled = false;
		externalMusicManager.currentIndex = myID;
		// A playing clip is stopped and cleared before PlayCurrent starts the newly chosen index.
		if( externalMusicManager.source.isPlaying ){
			externalMusicManager.source.Stop();
			externalMusicManager.source.clip = null;
		}
		
		externalMusicManager.PlayCurrent();
	}

	public void refreshMyButton()
	{
		// The default soundtrack row always resets to the not-playing look here; only
		// playDefaultBGM gives it the playing look.
		if(isDefaultOST){
			btnPlay.GetComponent<Image>().sprite = btnNotPlayingSprite;
			btnPlay.GetComponent<Button>().interactable = true;
			this.GetComponent<Image>().sprite = imgNotPlayingSprite;
			return;
		}

		if( externalMusicManager.currentIndex == myID ){	// ini yang sedang diplay, karena dah otomatis di refresh di external manager jadi ga perlu
			btnPlay.GetComponent<Image>().sprite = btnPlayingSprite;
			btnPlay.GetComponent<Button>().interactable = false;
			this.GetComponent<Image>().sprite = imgPlayingSprite;
		}
		else{
			btnPlay.GetComponent<Image>().sprite = btnNotPlayingSprite;
			btnPlay.GetComponent<Button>().interactable = true;
			this.GetComponent<Image>().sprite = imgNotPlayingSprite;
		}
	}

	public void deleteFromPlaylist()
	{
		externalMusicManager.removeFromPlaylist(myID);
	}

    public void playDefaultBGM()
    {

        Camera.main.gameObject.GetComponent<AudioSource>().enabled = true;
        externalMusicManager.disableExternalMusic();


        btnPlay.GetComponent<Image>().sprite = btnPlayingSprite;
        btnPlay.GetComponent<Button>().interactable = false;
        this.GetComponent<Image>().sprite = imgPlayingSprite;
    }
}
