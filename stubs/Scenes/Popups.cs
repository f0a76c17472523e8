// Stand-in for the main scene's popups: every popup the scripts open, under PopupUI (Escape closes
// the last one shown), with the children the scripts look up by name.
using UnityEngine.UI;

namespace UnityEngine {
	internal static partial class Placeholders {
		static void popups(UIManager ui, MainScript main) {
			// later children are drawn on top: the options first, the popups opened from them after,
			// the messages and questions that come over any popup last
			GameObject p = ui.PopupUI = go("PopupUI", ui.gameObject);
			GameObject option = ui.UIPopupOption = popup("UIPopupOption", p, true, "Options");
			foreach (string t in new[] { "Music", "Sound", "Vibrate", "Vfx" }) button("btn_" + t.ToLower(), option, ui, "toggle" + t);
			GameObject google = go("GoogleContent", option);
			text("txt_username", google);
			button("btn_loadCloud", google, ui, "loadDataFromCloudManual");
			button("btn_saveCloud", google, ui, "saveDataToCloudManual");
			button("btn_leaderboard", google, ui, "postScoreToLeaderboard");
			button("btn_achievements", google, ui, "showAchievementsBoard");
			button("btn_language", option, ui, "showPopupLanguage");
			button("btn_credits", option, ui, "showPopupCredits");
			button("btn_stats", option, ui, "showPopupStats");
			button("btn_info", option, ui, "checkInfoTerbaru");
			button("btn_fanpage", option, ui, "openFBFanpage");

			ui.UIPopupLoginFacebook = popup("UIPopupLoginFacebook", p, true);
			ui.UIPopupTutorialArisan = popup("UIPopupTutorialArisan", p, true, "Shake 20 times in 10 seconds to win the arisan!");
			ui.UIPopupTutorialMiniGame1 = popup("UIPopupTutorialMiniGame1", p, false, "Mini game 1: tap as fast as you can!");
			ui.UIPopupTutorialMiniGame2 = popup("UIPopupTutorialMiniGame2", p, false, "Mini game 2: shake as fast as you can!");
			ui.UIPopupPermission = popup("UIPopupPermission", p, false, "Allow access to your phone's storage?");
			ui.UIPopupStats = popup("UIPopupStats", p, true, "Stats");
			ui.UIPopupPaketRamadan = popup("UIPopupPaketRamadan", p, true, "Ramadan package");
			add<ClickToSetUnactive>(ui.UIPopupTipsControl = popup("UIPopupTipsControl", p, true, "Tip: tap, swipe or shake to busk!"));
			text("txt_ver", ui.UIPopupCredits = popup("UIPopupCredits", p, true, "Credits"));
			go("txt_desOnline", go("Atas", ui.UIPopupIAP = popup("UIPopupIAP", p, true, "Shop")));
			text("txt_content", go("BGContent", ui.UIPopupYesBig = popup("UIPopupYesBig", p, true)));

			GameObject quit = ui.UIPopupQuit = popup("UIPopupQuit", p, false, "Quit the game?");
			quit.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddPersistentListener(ui, "quitGame");

			GameObject input = ui.UIPopupInput = popup("UIPopupInput", p, false);
			InputField field = add<InputField>(go("BGContentInput", input));
			field.textComponent = text("Text", field.gameObject);

			foreach (GameObject kendang in new[] { ui.UIPopupHasilKendang = popup("UIPopupHasilKendang", p, true), ui.UIPopupHasilKendangNoAds = popup("UIPopupHasilKendangNoAds", p, true) })
				text("txt_content_prize", kendang);
			GameObject kendangAd = popup("UIPopupKendangIklan", p, false, "Watch an ad to call the drummer for two minutes?");
			kendangAd.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddPersistentListener(add<KendangPopupScript>(kendangAd), "ShowRewardedAd");
			ui.btnIconKendang.AddComponent<Button>().onClick.AddPersistentListener(kendangAd, "SetActive", true);

			GameObject language = ui.UIPopupLanguage = popup("UIPopupLanguage", p, true, "Language");
			button("btn_indonesia", language, ui, "changeLanguage", "indonesia");
			button("btn_english", language, ui, "changeLanguage", "english");

			GameObject kupon = popup("UIPopupKupon", p, false, "Coupon");
			KuponChecker checker = add<KuponChecker>(kupon);
			InputField code = add<InputField>(go("InputField", kupon));
			code.textComponent = text("Text", code.gameObject);
			checker.inputText = code.textComponent.gameObject;
			kupon.transform.FindChild("btn_ok").GetComponent<Button>().onClick.AddPersistentListener(checker, "Check");
			button("btn_kupon", option, kupon, "SetActive", true);

			// arisan
			GameObject arisan = ui.UIPopupArisan = popup("UIPopupArisan", p, true);
			ArisanScript arisanScript = add<ArisanScript>(arisan);
			GameObject iklan = button("btn_iklan", arisan).gameObject;
			text("txt", iklan);
			text("txt_bonus", iklan);
			GameObject content = go("PanelContent", arisan);
			text("txt_countdown", content);
			text("txt_content", content);
			text("txt_content_prize", content);
			add<Image>(go("img_value", go("img_progress", content)));
			arisanScript.myBoxAnimator = add<Animator>(go("Box", arisan));
			arisanScript.particleEfek = go("ParticleEfek", arisan, false);
			add<MeshRenderer>(go("Particle", arisanScript.particleEfek));
			arisanScript.bgEfek = go("BGEfek", arisan, false);

			// daily rewards: 31 days, a special prize on days 7, 14, 21 and 28
			GameObject daily = ui.UIPopupDailyReward = popup("UIPopupDailyReward", p, true, "Daily rewards");
			PopupDailyReward dailyScript = add<PopupDailyReward>(daily);
			button("btn_claim", daily);
			dailyScript.contentGO = go("Content", daily).transform;
			string[] specials = { "tv", "duit14", "duit21", "mbakorea" };
			for (int i = 0; i < 31; i++) {
				GameObject token = button("Day" + (i + 1), dailyScript.contentGO.gameObject).gameObject;
				PopupDailyRewardToken t = add<PopupDailyRewardToken>(token);
				t.prizeMultiplier = 1 + i / 7;
				t.specialPrize = i % 7 == 6 && i < 28;
				if (t.specialPrize) t.prizeNameID = specials[i / 7];
				go("img_claim", token, false);
			}
			dailyScript.imgBaru = go("img_baru", daily);
			dailyScript.toolTips = go("ToolTips", daily, false);
			text("Text", dailyScript.toolTips);
			dailyScript.popupPrize = prizePopup("UIPopupPrizeDaily", p);

			// the wheel of fortune: 8 tokens, 45 degrees apart
			GameObject wheel = ui.UIWheelOfFortune = popup("UIWheelOfFortune", p, true, "Wheel of fortune");
			WheelOfFortuneManager wheelScript = add<WheelOfFortuneManager>(wheel);
			wheelScript.rotatingWheel = go("Wheel", wheel);
			for (int i = 0; i < 8; i++) {
				WheelOfFortuneToken t = add<WheelOfFortuneToken>(go("Token" + i, wheelScript.rotatingWheel));
				// As with any Sprite in this stub, Unity itself offers no such constructor, so
				// each token's sprite here is built by name rather than loaded from an asset.
				add<Image>(t.gameObject).sprite = new Sprite("wheelToken" + i);
				t.isStar = i % 4 == 3;
				t.isCoin = !t.isStar;
				t.value = t.isStar ? 5 * (i + 1) : 500 * (i + 1);
			}
			wheelScript.btnSpin = button("btn_spin", wheel, wheelScript, "spinTheWheel").gameObject;
			wheelScript.btnClaim = button("btn_claimWheel", wheel, wheelScript, "claimReward").gameObject;
			wheelScript.btnIklan = button("btn_iklan", wheel).gameObject;
			wheelScript.particleStart = go("ParticleStart", wheel);
			add<ParticleSystem>(wheelScript.particleStart);
			wheelScript.particleStartGlow = go("ParticleStartGlow", wheel);
			wheelScript.particleTraill = go("ParticleTrail", wheel, false);
			wheelScript.popupPrize = prizePopup("UIPopupPrizeWheel", p);

			// selection popups
			GameObject chars = ui.UIPopupCharacterSelect = popup("UIPopupCharacterSelect", p, true, "Singers");
			add<PopupSelectionScript>(chars);
			for (int i = 0; i < 5; i++) add<UIContentCharacter>(selectionRow("Character" + i, chars)).myID = i;
			ui.UIContentCharacterRamadan = chars.transform.GetChild(chars.transform.childCount - 1).gameObject;
			GameObject stages = ui.UIPopupStageSelect = popup("UIPopupStageSelect", p, true, "Stages");
			add<PopupSelectionScript>(stages);
			for (int i = 0; i < 4; i++) add<UIContentStage>(selectionRow("Stage" + i, stages)).myID = i;

			ui.UIPopupIntro = popup("UIPopupIntro", p, true);
			ui.UIPopupLoadGame = popup("UIPopupLoadGame", p, true);
			ui.UIPopupDuitKurang = popup("UIPopupDuitKurang", p, true);
			ui.UIPopupYesNo = popup("UIPopupYesNo", p, false);
			ui.UIPopupYes = popup("UIPopupYes", p, true);
			ui.UIPopupYesBtnLong = popup("UIPopupYesBtnLong", p, false);
			ui.UIPopupYesForce = popup("UIPopupYesForce", p, false);
			ui.UIPopupLoading = popup("UIPopupLoading", p, false);
		}

		// a popup: its text, its OK button (which closes it when asked) and its close button
		static GameObject popup(string name, GameObject parent, bool okCloses, string caption = "") {
			GameObject g = go(name, parent, false);
			text("txt_content", g, caption);
			Button ok = button("btn_ok", g);
			if (okCloses) ok.onClick.AddPersistentListener(g, "SetActive", false);
			button("btn_close", g, g, "SetActive", false);
			return g;
		}

		static GameObject prizePopup(string name, GameObject parent) {
			GameObject g = popup(name, parent, true);
			text("txt_prize", g);
			add<Image>(go("icon_prize", g));
			return g;
		}

		static GameObject selectionRow(string name, GameObject parent) {
			GameObject g = go(name, parent);
			text("txt_name", g, name);
			text("txt_des", g);
			Button b = button("btn_upgrade", g);
			go("icon", b.gameObject);
			text("txt_price", b.gameObject);
			go("icon_new", g, false);
			return g;
		}
	}
}
