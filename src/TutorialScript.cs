/*
 * Drives a step-by-step tutorial built from child objects whose names start with "Tut": step N
 * shows the Nth such child and hides the rest. Each frame, input from a ShakeControlerRaw
 * component added to this object raises tapCount. Once a step's threshold is met, the step
 * advances and refreshTutorialState sets tapCount back to zero. Each step also toggles the
 * instruction animation, the black background and buttons on the shared UI reached through
 * MainScript. Enabling the object restarts at step 1; advancing past the last child deactivates
 * it, and OnDisable then turns the tabs and buttons back on.
 */
using UnityEngine;
using System.Collections.Generic;//add this for use list
using Firebase.Analytics;

public class TutorialScript : MonoBehaviour {
	public GameObject BGBlack;
	/// <summary>
	/// Step numbers start at 1, so step N maps to tutStepsArray index N-1.
	/// </summary>
	public int tutorialStep;//id for step
	public GameObject instructionAnimation;
	/// <summary>
	/// Counts frames spent tapping or shaking during the current step; it is zeroed on every step
	/// change.
	/// </summary>
	public int tapCount;
	public List<GameObject>tutStepsArray=new List<GameObject>();
	//scripts
	MainScript mainScript;

	void Awake () {
		mainScript=FindObjectOfType<MainScript>();
	}
	
	// Use this for initialization
	void Start () {
		resetTutorial();//setup tutorial
	}

	//--------------------------------

	//custom function
	//tutorial set
	public void setTutorialStep(int _id){
		tutorialStep=_id;
		// The refresh comes before the log so the UI already matches the new step; every step
		// change, not just the first, is logged as a tutorial-begin event with the step number.
		refreshTutorialState();
		//log
		FirebaseAnalytics.LogEvent(
			FirebaseAnalytics.EventTutorialBegin,
			"progress_step",
			tutorialStep
		);
	}
	//next step
	public void setNextTutorialStep(){
		//hide after complete
		//kalo udah selesai semua
		if(tutorialStep+1>tutStepsArray.Count){
			// With N steps this branch runs when tutorialStep is already N (N+1 > N); deactivating
			// the object triggers OnDisable, which restores the hidden buttons.
			this.gameObject.SetActive(false);
			//log
			FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
			FirebaseAnalytics.LogEvent("PlayTutorialFinish");
		}else{
			setTutorialStep(tutorialStep+1);
			//UI after step 15
			if(tutorialStep>15){
				// Reached only when more than 15 Tut children exist; the one-second delay lets the
				// new step appear before these buttons return.
				LeanTween.delayedCall(1f,()=>{
					mainScript.theUI.btnDailyRewards.SetActive(true);
					mainScript.theUI.btnOptions.SetActive(true);
					mainScript.theUI.btnExternalMusic.SetActive(true);
				});
			}
		}
		mainScript.soundManager.makeButtonSound();
	}
	public void resetTutorial(){
		//reset
		if(gameObject.GetComponent<ShakeControlerRaw>()!=null){
			// Any existing ShakeControlerRaw is swapped for a new instance; both Start and
			// OnEnable call this method.
			Destroy(gameObject.GetComponent<ShakeControlerRaw>());
		}
		gameObject.AddComponent<ShakeControlerRaw>();
		//list
		tutStepsArray.Clear();
		// The hierarchy order of the Tut children defines the step numbering; other children are
		// ignored.
		for(int i=0;i<transform.childCount;i++){
			if(transform.GetChild(i).gameObject.name.StartsWith("Tut")){
				tutStepsArray.Add(transform.GetChild(i).gameObject);//add to list
			}
		}
		//refresh

		tutorialStep=1;
		refreshTutorialState();


		//log
		FirebaseAnalytics.LogEvent("PlayTutorialStart");

	}
	//visibility
	public void setTutorialGOVisible(int _id){
		for(int i=0;i<tutStepsArray.Count;i++){
			// Example: _id 3 shows index 2 and hides every other step; an _id outside 1..Count
			// hides them all.
			if(i==_id-1){
				//show
				tutStepsArray[i].SetActive(true);
				mainScript.giveBounceEffect(tutStepsArray[i],1.1f);
			}else{
				//hide
				tutStepsArray[i].SetActive(false);
			}
		}
	}
	public void refreshTutorialState(){
		// Zeroing here makes every threshold checked in Update count from the start of the current
		// step.
		tapCount=0;
		setTutorialGOVisible(tutorialStep);
		//----------
		//control instruction
		//UI UP
		if(tutorialStep>=1 && tutorialStep<=5){
			//refresh
			instructionAnimation.SetActive(true);
			instructionAnimation.GetComponent<Animator>().SetTrigger("Swipe");
			//--------
			//set UI
			mainScript.theUI.tabMissionBtn.SetActive(false);
			mainScript.theUI.tabCharBtn.SetActive(false);
			mainScript.theUI.tabBusBtn.SetActive(false);
			mainScript.theUI.tabRouteBtn.SetActive(false);
			mainScript.theUI.tabIAPBtn.SetActive(false);
			mainScript.theUI.btnLeftPanel.SetActive(false);
		}
		// This runs after the 1-5 block, so step 4 keeps the tabs hidden but switches the swipe
		// animation back off.
		if(tutorialStep==4){
			instructionAnimation.SetActive(false);
		}

		//UI BOTTOM
		//ANIM 1-TAP
		if(tutorialStep==6){
			instructionAnimation.SetActive(false);
		}
		if(tutorialStep==7 || tutorialStep==10){
			instructionAnimation.SetActive(true);
			instructionAnimation.GetComponent<Animator>().SetTrigger("Shake");
		}
		//PANEL MAP
		if(tutorialStep==8){
			instructionAnimation.SetActive(false);
		}
		//LAST
		if(tutorialStep==11){
			instructionAnimation.SetActive(false);
		}
		//UI AFTER TUT
		if(tutorialStep==12){
			// The tabs appear one by one at 0.1, 0.5, 0.7, 0.9 and 1.1 seconds, each with a
			// bounce.
			float t1=0.5f,t2=0.2f;
			LeanTween.delayedCall(0.1f,()=>{
				mainScript.theUI.tabMissionBtn.SetActive(true);
				mainScript.giveBounceEffect(mainScript.theUI.tabMissionBtn,1.1f);
			});
			LeanTween.delayedCall(t1,()=>{
				mainScript.theUI.tabCharBtn.SetActive(true);
				mainScript.giveBounceEffect(mainScript.theUI.tabCharBtn,1.1f);
			});
			LeanTween.delayedCall(t1+t2,()=>{
				mainScript.theUI.tabBusBtn.SetActive(true);
				mainScript.giveBounceEffect(mainScript.theUI.tabBusBtn,1.1f);
			});
			LeanTween.delayedCall(t1+t2+t2,()=>{
				mainScript.theUI.tabRouteBtn.SetActive(true);
				mainScript.giveBounceEffect(mainScript.theUI.tabRouteBtn,1.1f);
			});
			LeanTween.delayedCall(t1+t2+t2+t2,()=>{
				mainScript.theUI.tabIAPBtn.SetActive(true);
				mainScript.giveBounceEffect(mainScript.theUI.tabIAPBtn,1.1f);
			});
			mainScript.theUI.btnLeftPanel.SetActive(true);
		}
		//--------------
		//black bg
		if(tutorialStep==4 || tutorialStep==6 || tutorialStep==8 || tutorialStep==9 || tutorialStep==11 || tutorialStep==12||tutorialStep==13){
			BGBlack.SetActive(true);
		}else{
			BGBlack.SetActive(false);
		}
	}
	//fungsi klik tutorial dan shaking tutorial
	void Update () {
		// The flag is read every frame, so tapCount grows once per frame while isTapping stays
		// set, not once per touch.
		if(gameObject.GetComponent<ShakeControlerRaw>().isTapping){
			tapCount++;
			//----------
			if(tutorialStep==1){
				showNextInstructionAfterTap(3);
			}
			if(tutorialStep==2){
				showNextInstructionAfterTap(3);
			}
			if(tutorialStep==3){
				// At step 3 the step's instructions child appears after 2 counts, and the next
				// step starts after 20.
				showSubInstructionAfterTap(2);
				showNextInstructionAfterTap(20);
			}
			if(tutorialStep==5){
				showNextInstructionAfterTap(50);
			}
			
		}
		//-----
		if(gameObject.GetComponent<ShakeControlerRaw>().isShaking){
			// Shake steps share tapCount with taps; step 7 advances at 5 counts and step 10 at 20,
			// and both vibrate when vibrateMute is 0.
			tapCount++;
			if(tutorialStep==7){
				showSubInstructionAfterTap(2);
				showNextInstructionAfterTap(5,true);
			}
			if(tutorialStep==10){
				showSubInstructionAfterTap(2);
				showNextInstructionAfterTap(20,true);
			}
		}
	}
	void showNextInstructionAfterTap(int _jumlahTap=2,bool vibrateAfterComplete=false){
		// Advancing sets tapCount back to 0, so one threshold hit moves the tutorial forward
		// exactly one step.
		if(tapCount>=_jumlahTap){
			setNextTutorialStep();
			if(vibrateAfterComplete==true){
				if(mainScript.theUI.vibrateMute==0){
					Vibration.Vibrate(2000);
				}
			}
		}
	}
	void showSubInstructionAfterTap(int _jumlahTap=2){
		if(tapCount>=_jumlahTap){
			// Acts on the current step's object, which needs a child named instructions.
			tutStepsArray[tutorialStep-1].transform.FindChild("instructions").gameObject.SetActive(true);
		}
	}
	
	private void OnEnable() {
		//reset
		resetTutorial();
	}
	private void OnDisable() {
		//reset
		Destroy(gameObject.GetComponent<ShakeControlerRaw>());//remove
		//unblock indikator
		mainScript.theUI.btnDailyRewards.SetActive(true);
		mainScript.theUI.btnOptions.SetActive(true);
		mainScript.theUI.btnExternalMusic.SetActive(true);
		
		mainScript.theUI.tabMissionBtn.SetActive(true);
		mainScript.theUI.tabCharBtn.SetActive(true);
		mainScript.theUI.tabBusBtn.SetActive(true);
		mainScript.theUI.tabRouteBtn.SetActive(true);
		mainScript.theUI.tabIAPBtn.SetActive(true);
	}
}
