/*
 * Fires the Opening trigger once at start on the first child Animator found.
 */
using UnityEngine;

public class SupirScriptTutorial : MonoBehaviour {

	private Animator myAnimator;

	void Awake(){
		
		myAnimator = GetComponentInChildren<Animator> ();

	}

	void Start(){
		myAnimator.SetTrigger ("Opening");

	}

}
