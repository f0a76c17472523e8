/*
 * Runs a timed on-screen object, kecoa, that the player can hit for gold. Update counts timer down
 * once per frame. When it reaches zero, resetKecoa shows the object at a random rotation and
 * restarts the timer. hitAndGetMoney plays a short sandal sequence, adds a multiplier-scaled
 * amount of gold, and floats a label toward the gold display.
 */
using UnityEngine;
using UnityEngine.UI;

public class KecoaManager : MonoBehaviour {

	private int moneyGet=0;

	public GameObject kecoa;
	public GameObject kecoaChild;
	public GameObject sandal;
	private MainScript mainScript;
	private GameObject textUI;

	public int timer;

	void Awake()
	{
		mainScript=FindObjectOfType<MainScript>();
		// The manager registers itself on MainScript here, and OnEnable repeats this each time the
		// object is enabled.
		mainScript.kecoaManager=this;
	}

	void OnEnable()
	{
		mainScript.kecoaManager=transform.gameObject.GetComponent<KecoaManager>();
	}

	public void hitAndGetMoney()
	{
		// The reward is 140 times the character multiplier, floored; a multiplier of 1.5 gives
		// 210.
		moneyGet =Mathf.FloorToInt( mainScript.Database.characterBonusMultiplier*140f );
		sandal.SetActive(true);
		sandal.GetComponent<RectTransform>().position=kecoaChild.GetComponent<RectTransform>().position;

		// At 0.2 s the kecoa hides with the slap sound, and at 0.5 s the sandal hides and gold is
		// added, so the reward comes after the hit animation.
		LeanTween.delayedCall (0.2f, () => {
			kecoa.SetActive(false);
			mainScript.soundManager.MakeSound (mainScript.soundManager.slapSound);
		});

		LeanTween.delayedCall (0.5f, () => {
			sandal.SetActive(false);
			getMoney();
		});


		mainScript.theUI.missionManager.progressMissionID(0);
	}

	void getMoney()
	{
		mainScript.Database.gold += moneyGet;
		mainScript.theUI.updateUIGold ();

		showGoldGetUI ();
	}

	public void showGoldGetUI()
	{
		textUI = GameObject.Instantiate(mainScript.theUI.goldGetPrefab) as GameObject;
		textUI.transform.SetParent (this.transform);
		textUI.transform.localScale=new Vector3(2,2,2);
		// The label shows moneyGet, which hitAndGetMoney computes before getMoney leads here.
		textUI.transform.FindChild("txt_value").GetComponent<Text>().text=mainScript.Database.formatNumber(moneyGet);
		textUI.GetComponent<RectTransform>().position=kecoaChild.GetComponent<RectTransform>().position;
		textUI.GetComponent<RectTransform>().localEulerAngles=Vector3.zero;
		textUI.GetComponent<RectTransform>().localScale=new Vector3(0.3f,0.3f,1);

		LeanTween.delayedCall (0.05f, () => {
			removeGoldGetUI();
		});
	}

	void removeGoldGetUI()
	{
		Vector3 targetPos = mainScript.theUI.textDuit.transform.position;
		targetPos.x -= 0.08f; //kecilin x

		float timeDuration=1f;

		LeanTween.scale (textUI, new Vector3(0.2f,0.2f,0.2f), timeDuration).setEase (LeanTweenType.easeOutSine);
		// The gold text is refreshed again when the label arrives, and the label is destroyed 0.1
		// s later.
		LeanTween.move (textUI, targetPos, timeDuration).setEase (LeanTweenType.easeOutSine).setOnComplete (() => {
			mainScript.theUI.updateUIGold ();
			Destroy(textUI,0.1f);
		});
	}

	public void resetKecoa()
	{
		// The timer counts frames, not seconds: 2700 to 5400 frames, which is about 45 to 90
		// seconds at 60 fps.
		timer=Mathf.FloorToInt( 2700 + Random.value*2700);

		// During the tutorial the timer still restarts but the kecoa stays hidden, so it is tried
		// again on the next cycle.
		if(mainScript.tutorialScript.gameObject.activeInHierarchy)
			return;
		
		kecoa.gameObject.SetActive(true);

		Vector3 rotNew = new Vector3(0,0, Random.value*360);

		kecoa.GetComponent<RectTransform>().localEulerAngles = rotNew;
	}

	void Update()
	{
		// Counting stops at zero and only resetKecoa restarts it, so a timer set to zero elsewhere
		// leaves the kecoa idle.
		if(timer>0)
		{
			timer--;
			if(timer<=0)
				resetKecoa();
		}
	}
}
