// Stand-in for the game's prefabs: those under Resources (upgrades, spectators, missions) with plain
// Inspector values, and those the main scene holds (gold popup, upgrade row, like coin, playlist
// row, effects).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine {
	internal static partial class Placeholders {
		// upgrades a character (tab 1), a stage (tab 2) and a stage's routes (tab 3) have
		static readonly int[] charUpgrades = { 8, 7, 9, 7, 7 }, stageUpgrades = { 7, 9, 9, 8 };
		const int routes = 5;
		// the actions progressMissionID counts: cockroach, mini game 1, arisan, drummer, character,
		// stage and route upgrades, like coin, share, tap, shake
		static readonly int[] missionPoints = { 3, 1, 1, 1, 3, 3, 1, 3, 1, 30, 20 };

		static GameObject[] resourcePrefabs(string path) {
			var list = new List<GameObject>();
			string name = path.Substring(path.LastIndexOf('/') + 1);
			int suffix = name.Contains("_") ? int.Parse(name.Substring(name.LastIndexOf('_') + 1)) : 0;
			if (name.StartsWith("01UpgradeChar"))
				for (int i = 0; i < charUpgrades[suffix]; i++) list.Add(upgrade(1, i, 0.1f, 100 * (i + 1), 0, 5, i == 2));
			else if (name.StartsWith("02UpgradeStage"))
				for (int i = 0; i < stageUpgrades[suffix]; i++) list.Add(upgrade(2, i, 1f, 200 * (i + 1), 0, 5, false));
			else if (name.StartsWith("03UpgradeRoute"))
				for (int i = 0; i < routes; i++) list.Add(upgrade(3, i, 1f, 150 * (i + 1), i == 0 ? 1 : 0, 3, false));
			else if (name.StartsWith("10_GOPenonton_"))
				for (int i = 0; i < routes; i++) {
					GameObject p = prefab("Penonton" + i);
					PenontonScript s = add<PenontonScript>(p);
					s.myID = i;
					s.goldValueDefault = 5 + 5 * i;
					GameObject model = go("Model", p);
					add<Animator>(model);
					add<SkinnedMeshRenderer>(model);
					list.Add(p);
				}
			else if (name == "RandomMissions")
				for (int i = 0; i < missionPoints.Length; i++) {
					MissionToken m = add<MissionToken>(prefab("Mission" + i));
					m.isActive = true;
					m.NamaLocalizedID = "mission" + i;
					m.nama = i == 8 ? "Share" : "Mission " + i;
					m.pointMax = missionPoints[i];
					m.prizeIsStar = i % 3 == 2;
					m.prize = m.prizeIsStar ? 5 : 50;
					list.Add(m.gameObject);
				}
			return list.ToArray();
		}

		static GameObject upgrade(int tab, int id, float value, int priceBase, int levelBase, int levelMax, bool withStars) {
			string key = (tab == 1 ? "upgChar" : tab == 2 ? "upgStage" : "upgRoute") + id;
			UpgradeGOManager u = add<UpgradeGOManager>(prefab(key));
			u.upgradeTab = tab;
			u.nama = key;
			u.NamaLocalizedID = key;
			u.value = value;
			u.priceBase = priceBase;
			u.priceDivider = 0.5f;
			u.levelBase = levelBase;
			u.levelMax = levelMax;
			u.sublevelMax = u.sublevelMaxDefault = 5;
			u.unlockLevelWithStars = withStars;
			if (tab == 3) {
				u.reqToUnlockFromPreviousUpdate = id == 0 ? 0 : 1;
				for (int i = 0; i <= levelMax; i++) { u.fiturUnlock.Add(""); u.fiturUnlockLocalizeID.Add("fiturLv" + i); }
			}
			return u.gameObject;
		}

		static GameObject goldGetPrefab() {
			GameObject p = prefab("GoldGet");
			text("txt_value", p);
			add<Image>(go("img_icon", p));
			return p;
		}

		static GameObject upgradeRowPrefab() {
			GameObject p = prefab("UpgradeContent");
			add<UIContentUpgrade>(p);
			text("txt_name", p);
			text("txt_des", p);
			text("txt_lvl", p);
			Button b = button("btn_upgrade", p);
			text("txt_price", b.gameObject);
			multipleImage(go("icon", b.gameObject));
			add<Image>(go("icon", p));
			go("icon_new", p, false);
			go("icon_baru", p, false);
			return p;
		}

		// an icon whose sprite is one of two: 0 coins, 1 stars
		static MultipleImage multipleImage(GameObject g) {
			MultipleImage m = add<MultipleImage>(g);
			m.targetImage = add<Image>(g);
			m.spriteImages.Add(new Sprite("spriteIconCoin"));
			m.spriteImages.Add(new Sprite("spriteIconStars"));
			return m;
		}

		static GameObject likeCoinPrefab() {
			GameObject p = prefab("LikeForMoney");
			p.tag = "LikeMoney";
			p.layer = 8;
			add<ClickAndGetMoney>(p).vfxPrefab = prefab("VfxLike");
			add<BoxCollider>(p);
			add<MeshRenderer>(p);
			return p;
		}

		static GameObject playlistRowPrefab() {
			GameObject p = prefab("ContentPlaylist");
			add<Image>(p);
			ContentPlaylistScript row = add<ContentPlaylistScript>(p);
			text("txt_judul", p);
			button("Button", p);
			button("ButtonDelete", p, row, "deleteFromPlaylist");
			return p;
		}
	}
}
