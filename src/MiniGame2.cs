using UnityEngine;

/// <summary>
/// Mini game 2: the same timed round, counting shakes; its caller only initialises it, so it
/// switches itself on.
/// </summary>
public class MiniGame2 : MiniGame1 {
	public void init(){
		gameObject.SetActive (true);
		reset ();
	}

	protected override void restartCountdown(){
		miniGameManager.resetTimerMiniGame2 ();
	}
}
