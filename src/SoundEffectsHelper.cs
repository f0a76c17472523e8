using UnityEngine;

/// <summary>
/// Singleton component that can be used from anywhere to play sounds
/// </summary>
public class SoundEffectsHelper : MonoBehaviour
{
	/// <summary>
	/// Singleton
	/// </summary>
	public static SoundEffectsHelper Instance;
	public AudioClip ButtonSound;
	public AudioClip upgradeSound;
	public AudioClip coinSound;
	public AudioClip miniGame1LikeSound;
	public AudioClip arisanGetSound;
	public AudioClip slapSound;

	private MainScript mainScript;

	void Awake()
	{
		// Register the singleton
		if (Instance != null)
		{
			Debug.LogError("Multiple instances of SoundEffectsHelper!");
		}
		Instance = this;

		mainScript = FindObjectOfType<MainScript>();
	}

	public void MakeSound(AudioClip originalClip){
		
		// Any soundMute above 0 silences all effects.
		if(mainScript.theUI.soundMute > 0)
			return;

		AudioSource.PlayClipAtPoint(originalClip,Camera.main.transform.position);
	}

	public void makeButtonSound(){
		MakeSound(ButtonSound);
	}
}
