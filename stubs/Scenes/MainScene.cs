// Stand-in for the game's main scene, MainScene: the bus stages, the characters, the driver, the
// drummer, the arisan box and the cats under the MainScript object (built first: the game's
// execution order runs MainScript's Awake before the others), the camera, and the UI with every
// panel and popup the scripts use.
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace UnityEngine {
	internal static partial class Placeholders {
		static void mainScene() {
			// ---- the MainScript object and the world under it ----
			GameObject mainGO = go("MainScript");
			MainScript main = add<MainScript>(mainGO);
			DatabaseScript database = add<DatabaseScript>(mainGO);
			add<CloudSaver>(mainGO);
			add<Animator>(mainGO);
			main.feverTimerMax = 30f;
			main.feverModeMultiplier = 2f;
			main.tukangKendangMultiplier = 2f;
			main.arrayKomentarID = textAsset("dataKomentarFansID.txt");
			main.arrayKomentarEN = textAsset("dataKomentarFansEN.txt");
			main.GOVfx = go("Vfx", mainGO);
			main.effectCharUpgrade = prefab("EffectCharUpgrade");
			main.effectAudUpgrade = prefab("EffectAudUpgrade");
			main.prefabLike = likeCoinPrefab();

			main.mainStageArray = new System.Collections.Generic.List<GameObject>();
			for (int i = 0; i < 4; i++) main.mainStageArray.Add(stage(i, mainGO));
			main.mainCharArray = new System.Collections.Generic.List<GameObject>();
			for (int i = 0; i < 5; i++) main.mainCharArray.Add(character(i, mainGO));

			GameObject supirGO = at(go("PakSupir", mainGO), 3f, 0f, 2f);
			SupirScript supir = add<SupirScript>(supirGO);
			for (int i = 0; i < 4; i++) supir.myAniGO.Add(go("SupirStage" + i, supirGO, i == 0));
			foreach (GameObject g in supir.myAniGO) add<Animator>(g);
			supir.myAnimator = supir.myAniGO[0].GetComponent<Animator>();
			supir.arraySoundSopir = clips("soundSopir", 6);
			main.pakSupir = supirGO;

			main.tukangKendang = at(go("TukangKendang", mainGO, false), -2.7f, 0.5f, -6.6f);
			main.tukangKendang.layer = 8;
			go("Visual", main.tukangKendang);
			add<BoxCollider>(main.tukangKendang);
			add<Animator>(main.tukangKendang);
			main.boxArisan = go("BoxArisan", mainGO);
			main.boxArisan.layer = 8;
			add<BoxCollider>(main.boxArisan);
			main.kucingKeberuntungan = go("KucingKeberuntungan", mainGO, false);
			main.kucingKeberuntunganEvent = go("KucingKeberuntunganEvent", mainGO, false);
			// the road that scrolls past the bus, a fan, a sign and a poster in the player's language
			add<MoveTextureOffset>(add<MeshRenderer>(go("Road", mainGO)).gameObject);
			add<Rotate>(go("Fan", mainGO));
			GameObject sign = go("Sign", mainGO);
			go("id", sign);
			go("en", sign);
			add<LocalizeGOChild>(sign);
			GameObject poster = go("Poster", mainGO);
			add<MeshRenderer>(poster);
			add<LocalizeTexture>(poster).localizedTextures.AddRange(new[] { new Texture("posterID"), new Texture("posterEN") });
			add<TextImporter>(go("TextImporter", mainGO)).inputTextFile = main.arrayKomentarID;

			// ---- camera, sound, shakes, music ----
			GameObject cameraGO = at(go("Main Camera"), 0f, 2f, -10f);
			cameraGO.tag = "MainCamera";
			add<Camera>(cameraGO);
			// Unity's AudioClip has no public constructor, since clips come from imported assets
			// or from AudioClip.Create, so this clip exists only in this scene stub.
			add<AudioSource>(cameraGO).clip = new AudioClip("bgm", 120f);
			add<testFileBrowser>(cameraGO).enabled = false;
			CameraControler cameraControler = add<CameraControler>(cameraGO);
			cameraControler.posDefault = new Vector3(0f, 2f, -10f);
			main.soundManager = add<SoundEffectsHelper>(go("SoundEffectsHelper"));
			main.whiteMaterial = new Material("whiteMaterial");

			// ---- UI ----
			GameObject canvas = go("Canvas");
			UIManager ui = add<UIManager>(canvas);
			ui.mainCamera = cameraGO;
			GameObject mainUI = ui.MainUI = go("MainUI", canvas);
			GameObject duit = go("ui_Duit", mainUI);
			add<Image>(go("img_icon", duit));
			go("BG", duit);
			ui.textDuit = text("txt_value", duit);
			ui.textStars = text("txt_value", go("ui_Stars", mainUI));
			ui.UIFeverTimer = add<Image>(go("img_feverTimer", mainUI));
			ui.UITimerWaitKendang = text("txt_waitKendang", mainUI);
			ui.UIDebugger = text("txt_debugger", mainUI);
			text("txt_content", ui.UIPopupMasKendangAktif = go("UIPopupMasKendangAktif", mainUI, false), "The drummer is playing!");
			text("txt_content", ui.UIPopupFeverMode = go("UIPopupFeverMode", mainUI, false), "FEVER!");
			go("BGTab", mainUI);
			LocalizeImage logo = add<LocalizeImage>(go("img_logo", mainUI));
			logo.targetImage = add<Image>(logo.gameObject);
			// Unity's Sprite has no public constructor, since sprites come from imported assets or
			// from Sprite.Create, so these two sprites are built only by this stub.
			logo.localizedImages.AddRange(new[] { new Sprite("logoID"), new Sprite("logoEN") });
			add<LocalizeURL>(go("LinkFanpage", mainUI)).localizedURLList.AddRange(new[] { "https://example.org/id", "https://example.org/en" });

			ui.tabCharBtn = tab("btn_tabChar", mainUI);
			ui.tabBusBtn = tab("btn_tabBus", mainUI);
			ui.tabRouteBtn = tab("btn_tabRoute", mainUI);
			ui.tabIAPBtn = tab("btn_tabIAP", mainUI);
			ui.tabMissionBtn = tab("btn_tabMission", mainUI);
			ui.btnLeftPanel = go("btn_leftPanel", mainUI);
			ui.btnCheat = go("btn_cheat", mainUI, false);
			ui.btnIconKendang = go("btn_iconKendang", mainUI);
			ui.btnIconPaketRamadan = button("btn_iconPaketRamadan", mainUI).gameObject;
			ui.btnIconPaketRamadan.SetActive(false);
			ui.btnDailyRewards = withNew(button("btn_dailyRewards", mainUI, ui, "showUIPopupDailyReward").gameObject);
			text("txt_notif", ui.btnDailyRewards.transform.FindChild("icon_new").gameObject);
			ui.btnCapture = ui.MainUICaptureButton = withNew(button("btn_capture", mainUI, ui, "requestPermissionBeforeCapture").gameObject);
			ui.btnOptions = button("btn_options", mainUI, ui, "showPopupOption").gameObject;
			ui.btnExternalMusic = withNew(button("ButtonExtBGM", mainUI, ui, "togglePopupUIPlaylistMusic").gameObject, true);
			button("btn_shop", mainUI, ui, "showPopupIAP");

			GameObject panelCapture = ui.panelButtonCapture = go("PanelCapture", canvas, false);
			button("btn_capture", panelCapture, ui, "clickCapture");
			button("btn_name", panelCapture, ui, "showPopupInput");
			ui.UINotif = text("txt_notif", canvas, "", false);
			ui.UITimerMain = text("txt_timerKendang", canvas, "", false);
			ui.blackScreen = go("BlackScreen", canvas);
			GameObject balloon = ui.UIBalloonText = go("UIBalloonText", canvas, false);
			go("bg", balloon);
			text("txt_content", balloon);

			ui.goldGetPrefab = goldGetPrefab();
			ui.PrefabUpgContent = upgradeRowPrefab();

			// mini games
			MiniGameManager miniGames = ui.miniGameManager = add<MiniGameManager>(canvas);
			miniGames.GOTriggerMiniGame1 = miniGameTrigger("btn_miniGame1", mainUI, miniGames, 1);
			miniGames.GOTriggerMiniGame2 = miniGameTrigger("btn_miniGame2", mainUI, miniGames, 2);
			miniGames.miniGame1GO = go("MiniGame1", null, false);
			add<ShakeControlerRaw>(miniGames.miniGame1GO);
			add<MiniGame1>(miniGames.miniGame1GO);
			miniGames.miniGame2GO = go("MiniGame2", null, false);
			add<ShakeControlerRaw>(miniGames.miniGame2GO);
			add<MiniGame2>(miniGames.miniGame2GO);

			ShakeControler shake = add<ShakeControler>(go("ShakeControler", mainUI));
			shake.UIText2 = text("txt_shakeCount", shake.gameObject);

			// the cockroach
			GameObject kecoaGO = go("Kecoa", mainUI);
			KecoaManager kecoa = add<KecoaManager>(kecoaGO);
			kecoa.timer = 1800;
			kecoa.kecoa = button("kecoa", kecoaGO, kecoa, "hitAndGetMoney").gameObject;
			kecoa.kecoa.SetActive(false);
			kecoa.kecoaChild = go("kecoaChild", kecoa.kecoa);
			kecoa.sandal = go("sandal", kecoaGO, false);

			// the upgrade panel: its last four children are the tab panels it switches between. It is
			// open on the shop (IAP) tab when the scene loads, so the shop's rows are awake for the
			// refreshes that reach them before the player opens that tab.
			GameObject upgradeUI = ui.UpgradeUI = go("UpgradeUI", canvas);
			GameObject opt = go("BGOpt", upgradeUI);
			text("txt_value", go("ui_PlayerMultiplier", opt));
			text("txt_value", go("ui_TotalTarif", opt));
			text("Text", go("BGLabel", upgradeUI));
			text("Text", go("BGDes", upgradeUI));
			ui.uiGantiChar = button("ui_gantiKarakter", upgradeUI, ui, "showPopupCharSelect").gameObject;
			ui.uiGantiStage = button("ui_gantiStage", upgradeUI, ui, "showPopupStageSelect").gameObject;
			ui.panelUIMissionUpgrade = go("PanelMission", upgradeUI, false);
			ui.panelUIIAPUpgrade = go("PanelIAP", upgradeUI);
			ui.panelUIRouteUpgrade = go("PanelRoute", upgradeUI, false);
			ui.panelUIStageUpgrade = go("PanelStage", upgradeUI, false);
			ui.panelUICharUpgrade = go("PanelChar", upgradeUI, false);
			wireTab(ui.tabCharBtn, ui.panelUICharUpgrade, ui);
			wireTab(ui.tabBusBtn, ui.panelUIStageUpgrade, ui);
			wireTab(ui.tabRouteBtn, ui.panelUIRouteUpgrade, ui);
			wireTab(ui.tabIAPBtn, ui.panelUIIAPUpgrade, ui);
			wireTab(ui.tabMissionBtn, ui.panelUIMissionUpgrade, ui);

			MissionManager missions = ui.missionManager = add<MissionManager>(canvas);
			GameObject mission = missions.uiContentGO = go("MissionContent", ui.panelUIMissionUpgrade);
			add<Image>(go("icon", mission));
			text("txt_name", mission);
			text("txt_des", mission);
			multipleImage(go("img_icon", text("txt_content_prize", mission).gameObject));
			withNew(button("btn_ambilHadiah", mission, missions, "claimPrize").gameObject);

			iapRows(ui.panelUIIAPUpgrade, ui);
			GameObject kendangRow = ui.UIContentTukangKendang = go("UIContentTukangKendang", ui.panelUIIAPUpgrade);
			add<UIContentKendangManager>(kendangRow);
			text("txt_lvl", button("btn_upgrade", kendangRow).gameObject);

			// the music playlist
			GameObject playlist = ui.panelUIPlaylistMusic = go("PanelPlaylist", mainUI, false);
			go("Instructions", playlist);
			button("btn_browse", playlist, ui, "requestPermissionBeforeFileBrowser");
			GameObject playlistContent = go("Content", playlist);
			add<ContentSizeFitter>(playlistContent).enabled = false;
			ExternalMusicManager music = add<ExternalMusicManager>(go("ExternalMusicManager"));
			music.panelPlaylist = playlistContent;
			music.contentPlaylistPrefabs = playlistRowPrefab();
			GameObject defaultRow = go("ContentPlaylistDefault", playlistContent);
			add<Image>(defaultRow);
			ContentPlaylistScript defaultOST = add<ContentPlaylistScript>(defaultRow);
			defaultOST.isDefaultOST = true;
			text("txt_judul", defaultRow, "1. OST");
			button("Button", defaultRow, defaultOST, "playDefaultBGM");
			button("ButtonDelete", defaultRow);

			popups(ui, main);

			// the tutorial: its steps are its children named Tut..
			GameObject tutorialGO = go("Tutorial", canvas, false);
			TutorialScript tutorial = main.tutorialScript = add<TutorialScript>(tutorialGO);
			tutorial.BGBlack = go("BGBlack", tutorialGO, false);
			tutorial.instructionAnimation = go("InstructionAnimation", tutorialGO, false);
			add<Animator>(tutorial.instructionAnimation);
			for (int i = 1; i <= 16; i++) {
				GameObject step = go("Tut" + i.ToString("00"), tutorialGO, false);
				go("instructions", step, false);
				button("btn_next", step, tutorial, "setNextTutorialStep");
			}

			GameObject debugger = main.debuggerGO = go("Debugger", null, false);
			add<Reporter>(debugger);
			add<ReporterGUI>(debugger);
		}

		static GameObject stage(int id, GameObject parent) {
			GameObject g = go("Stage" + id, parent, false);
			BusScript bus = add<BusScript>(g);
			bus.myID = id;
			bus.isUnlocked = id == 0;
			bus.price = 25000L * id * id;
			bus.posChar = Vector3.zero;
			bus.posMasKendang = new Vector3(-3f, 1f, -1f);
			bus.posSupir = new Vector3(3f, 0f, 2f);
			bus.posArisan = new Vector3(3f, 2f, 0f);
			bus.posZoomPlayer = new Vector3(0f, 2f, -5f);
			bus.GOTV = go("TV", g, false);
			bus.frontWindow = go("FrontWindow", g);
			bus.GOKursi = part("Kursi", g, 5);
			bus.GOKorden = part("Korden", g, 5);
			bus.GOKorden2 = part("Korden2", g, 5);
			bus.GOLantaiA = part("LantaiA", g, 5);
			bus.GOLantaiB = part("LantaiB", g, 5);
			bus.GOIntAWall = part("IntAWall", g, 5);
			bus.GOIntBRoof = part("IntBRoof", g, 5);
			bus.GOIntCWindow = part("IntCWindow", g, 5);
			bus.GOIntDDoorStair = part("IntDDoorStair", g, 5);
			bus.GOPendingin = part("Pendingin", g, 5);
			bus.GOLampu = part("Lampu", g, 5);
			bus.GODekor = part("Dekor", g, 5);
			bus.GODekorB = part("DekorB", g, 5);
			bus.GODekorC = part("DekorC", g, 5);
			bus.GODekorD = part("DekorD", g, 5);
			bus.GOMeja = part("Meja", g, 5);
			bus.GOTanah = part("Tanah", g, 5);
			GameObject seats = go("ContainerPosPenonton", g);
			for (int i = 0; i < 6; i++) add<SeatScript>(at(go("Seat" + i, seats), -5f + 2f * i, 1f, 0f));
			return g;
		}

		static GameObject character(int id, GameObject parent) {
			GameObject g = go("Char" + id, parent, false);
			CharacterScript c = add<CharacterScript>(g);
			add<AudioSource>(g);
			add<Animator>(go("Model", g));
			c.isUnlocked = id == 0;
			c.price = 50000L * id * id;
			c.isPrize = id == 3;
			c.isIAP = id == 4;
			c.popularitasDefault = 1f + 0.5f * id;
			c.myTapSoundPattern = clips("tapSound", 3);
			c.myShakeSoundPattern = clips("shakeSound", 3);
			c.myVocalParticleSystem = add<ParticleSystem>(go("VocalParticles", g));
			add<MeshRenderer>(c.myVocalParticleSystem.gameObject);
			c.mySalonParticleSystem = add<ParticleSystem>(go("SalonParticles", g));
			c.GOMic = part("Mic", g, 3);
			c.GOAksesoris = part("Aksesoris", g, 5);
			c.GOAksesorisB = part("AksesorisB", g, 3);
			c.GOAksesorisC = part("AksesorisC", g, 3);
			c.GOKacamata = part("Kacamata", g, 5);
			c.GOSpeaker = part("Speaker", g, 3);
			c.GOBody = part("Body", g, 0);
			c.GOBow = part("Bow", g, 0);
			c.GOKostum = part("Kostum", g, 0);
			return g;
		}

		static GameObject tab(string name, GameObject mainUI) { return withNew(button(name, mainUI).gameObject); }

		// a tab brings its panel to the end of the upgrade panel's children and shows it
		static void wireTab(GameObject tabButton, GameObject panel, UIManager ui) {
			Button b = tabButton.GetComponent<Button>();
			// Unity's UnityEvent gives a running game no way to add a persistent call by a
			// method's name: a real scene gets such calls from its serialized data, and the
			// editor-only UnityEventTools takes delegates rather than names.
			b.onClick.AddPersistentListener(panel.transform, "SetAsLastSibling");
			b.onClick.AddPersistentListener(ui, "showUpgradeUILastSibling");
		}

		static GameObject miniGameTrigger(string name, GameObject parent, MiniGameManager miniGames, int id) {
			GameObject g = button(name, parent, miniGames, "showConfirmBeforMinigame", id).gameObject;
			g.GetComponent<Button>().enabled = false; // locked until MiniGameManager's first tick
			GameObject icon = go("icon", g);
			add<Animator>(icon);
			multipleImage(icon);
			go("bg_time", g);
			text("txt_time", g);
			return g;
		}

		static void iapRows(GameObject panel, UIManager ui) {
			for (int i = 1; i <= 9; i++) iapRow(panel, i, false, i <= 3 ? 10000L * i * i : 0, i >= 4 && i <= 6 ? i - 3 : 0, i >= 7 ? 50 * (i - 6) : 0);
			for (int i = 1; i <= 2; i++) iapRow(panel, i, true, 0, 0, 0);
			ui.UIContentIAPRamadan = iapRow(panel, 3, true, 0, 0, 0);
		}

		static GameObject iapRow(GameObject panel, int id, bool permanent, long gold, int days, int stars) {
			GameObject g = go((permanent ? "IAPPerk" : "IAPPack") + id, panel);
			UIContentIAP row = add<UIContentIAP>(g);
			row.iapID = id;
			row.isNotConsumable = permanent;
			row.goldGet = gold;
			row.multiplierHari = days;
			row.isStar = stars > 0;
			row.starGet = stars;
			text("txt_name", g);
			text("txt_des", g);
			text("txt_active", g);
			Button buy = button("btn_upgrade", g);
			text("txt_price", buy.gameObject);
			IAPButton store = add<IAPButton>(buy.gameObject);
			store.productId = (permanent ? "perk" : "pack") + id;
			buy.onClick.AddPersistentListener(store, "PurchaseProduct");
			string handler = !permanent ? "fungsiSukses" : id == 1 ? "fungsiSuksesKucing" : id == 2 ? "fungsiSuksesArisanJitu" : "fungsiSuksesRamadan";
			store.onPurchaseComplete.AddPersistentListener(row, handler);
			return g;
		}
	}
}
