using UnityEngine;

/// <summary>
/// Mini game 1: a timed round in which every tap (or shake) is a like, counted by the
/// ShakeControlerRaw on this object. When the round ends the likes are paid in gold, the main scene
/// comes back and this mini game's countdown starts again.
/// </summary>
public class MiniGame1 : MonoBehaviour {
	public float roundTime = 10f;

	protected MiniGameManager miniGameManager;
	ShakeControlerRaw counter;
	float timeLeft;
	int likes;

	public void reset(){
		miniGameManager = FindObjectOfType<MiniGameManager> ();
		counter = GetComponent<ShakeControlerRaw> ();
		counter.shakeCount = 0;
		counter.countShake = true;
		likes = 0;
		timeLeft = roundTime;
	}

	void Update(){
		if (counter == null || !counter.countShake)
			return;
		if (counter.shakeCount > likes) {
			likes = counter.shakeCount;
			SoundEffectsHelper.Instance.MakeSound (SoundEffectsHelper.Instance.miniGame1LikeSound);
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f) {
			counter.countShake = false;
			restartCountdown ();
			miniGameManager.exitMiniGameMode ();
			miniGameManager.mainScript.addGold (likes * miniGameManager.mainScript.Database.getGoldRata2Penumpang ());
		}
	}

	protected virtual void restartCountdown(){
		miniGameManager.resetTimerMiniGame1 ();
	}
}
