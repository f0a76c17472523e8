/*
 * Turns a clickable object into a one-time gold pickup. Awake fixes the reward. clicked credits
 * that reward to the shared database, plays effects, removes the object from the main script's
 * list and destroys it. The credit also spawns a floating amount label, held in textUI. After a
 * 0.05 second delayed call, the label pops, then shrinks and flies toward the gold counter before
 * it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickAndGetMoney : MonoBehaviour {
    public long moneyGet;
    public GameObject vfxPrefab;
    MainScript mainScript;
    GameObject textUI;

    void Awake()
    {
        mainScript = FindObjectOfType<MainScript>();
        // Random.value times 10 spans 0 to 10, and the clamp lifts anything under 5 up to 5, so
        // the reward is 5 to 10 times the rate. With a rate of 20, a roll of 0.3 gives 5 and 100
        // gold, and a roll of 0.8 gives 8 and 160 gold.
        moneyGet = System.Convert.ToInt64(mainScript.Database.getGoldRata2Penumpang() * Mathf.Clamp(Random.value * 10f, 5, 10));
    }

    public void clicked()
    {
        getMoney();
        // Disabling the collider stops a second click from paying out again before the deferred
        // Destroy takes effect.
        GetComponent<Collider>().enabled = false;
        if (vfxPrefab)
        {
            GameObject v = (GameObject)GameObject.Instantiate(vfxPrefab);
            v.transform.position = transform.position;
            Destroy(v, 1f);
        }
        mainScript.soundManager.MakeSound(mainScript.soundManager.coinSound);
        mainScript.arrayLikeForMoney.Remove(gameObject);
        Destroy(gameObject);

        // Destroy waits until the end of the frame, so the tag can still be read here; only
        // objects tagged LikeMoney advance mission 7.
        if(gameObject.tag == "LikeMoney"){
            mainScript.theUI.missionManager.progressMissionID(7);
        }
    }

    void getMoney()
    {
        mainScript.Database.gold += moneyGet;
        mainScript.theUI.updateUIGold();
        showGoldGetUI();
    }

    public void showGoldGetUI()
    {
        textUI = Instantiate(mainScript.theUI.goldGetPrefab);
        textUI.transform.SetParent(mainScript.theUI.MainUI.transform);
        textUI.transform.localScale = new Vector3(2f, 2f, 2f);
        textUI.transform.FindChild("txt_value").GetComponent<Text>().text = (mainScript.Database.formatNumber(moneyGet));
        Vector3 pos = transform.position;
        pos.x += 0.5f;
        pos.y += 1f;
        textUI.GetComponent<RectTransform>().position = pos;
        LeanTween.delayedCall(0.05f, () => { updateGoldGetUI(); removeGoldGetUI(); });
    }

    void updateGoldGetUI()
    {
        // The value text starts at half size and ping-pongs to full size over 0.1 seconds, while
        // removeGoldGetUI tweens the whole label at the same time.
        float sc = 0.5f;
        textUI.transform.FindChild("txt_value").localScale = new Vector3(sc, sc, sc);
        float sc2 = 0.5f + 0.5f;
        Vector3 biggerV = new Vector3(sc2, sc2, sc2);
        LeanTween.scale(textUI.transform.FindChild("txt_value").gameObject, biggerV, 0.1f).setLoopPingPong(1);
    }

    void removeGoldGetUI()
    {
        Vector3 targetPos = mainScript.theUI.textDuit.transform.position;
        targetPos.x -= 0.08f;
        float duration = 1f;

        LeanTween.scale(textUI, new Vector3(0.2f,0.2f,0.2f), duration).setEase(LeanTweenType.easeOutSine);
        // The gold display is refreshed again when the label reaches the counter, and the label is
        // destroyed 0.1 seconds later.
        LeanTween.move(textUI, targetPos, duration).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            mainScript.theUI.updateUIGold();
            Destroy(textUI, 0.1f);
        });
    }
}
