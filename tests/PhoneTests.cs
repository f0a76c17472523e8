/*
 * Tests the phone-facing parts: a playlist loaded from a music folder, screenshot sharing with a
 * daily bonus, Escape stepping back through open panels, popups and links, scene animation, and
 * the XMLOp, MultipleImage and CameraControler components. The music and screenshot tests use
 * fixed folders outside GameTest's data folder, so each deletes only the files it added, in a
 * finally. Results come from object state, on-screen text and EngineHost's log and error count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhoneTests : GameTest {
	const string musicFolder = "/mnt/sdcard/NgamenNonstopMusic/", pictures = "/mnt/sdcard/NgamenNonstop/";

	// a WAV file of silence, seconds long
	static void wav(string path, int seconds) {
		var w = new BinaryWriter(File.Create(path));
		// RIFF/WAVE layout: the RIFF size counts the 36 header bytes after it plus the data, so
		// one second gives 36 + 16000 = 16036.
		w.Write("RIFF".ToCharArray()); w.Write(36 + 16000 * seconds); w.Write("WAVEfmt ".ToCharArray());
		// PCM, mono, 8000 samples a second at 16 bits, hence 16000 bytes of zero samples per
		// second.
		w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
		w.Write("data".ToCharArray()); w.Write(16000 * seconds); w.Write(new byte[16000 * seconds]);
		w.Close();
	}

	/// <summary>
	/// Picks the row whose title ends with the file name; First throws when none matches, failing
	/// the test.
	/// </summary>
	static GameObject playlistRow(string song) {
		return Find<ExternalMusicManager>().panelPlaylist.GetComponentsInChildren<ContentPlaylistScript>()
			.First(r => r.txtJudul.GetComponent<Text>().text.EndsWith(song)).gameObject;
	}

	[Fact]
	public void ThePlaylistLoadsTheMusicFolderPlaysASongThenTheNextAndRemovesRows() {
		Directory.CreateDirectory(musicFolder);
		string[] songs = { "satu.wav", "dua.wav", "tiga.mp3" };
		try {
			wav(musicFolder + songs[0], 1);
			wav(musicFolder + songs[1], 1);
			File.WriteAllBytes(musicFolder + songs[2], new byte[32000]);
			File.WriteAllText(musicFolder + "notes.txt", "not a song");
			StartReturningPlayer();
			ExternalMusicManager music = Find<ExternalMusicManager>();
			AudioSource bgm = Find<Camera>().GetComponent<AudioSource>();

			Press("Canvas/MainUI/ButtonExtBGM");
			Assert.True(Shown("Canvas/MainUI/PanelPlaylist"));
			Press("Canvas/MainUI/PanelPlaylist/btn_browse");
			Press("Canvas/PopupUI/UIPopupPermission/btn_ok");
			Assert.Equal("Play songs from the music folder on your phone?", Text("Canvas/PopupUI/UIPopupYesNo/txt_content"));
			Press("Canvas/PopupUI/UIPopupYesNo/btn_ok");
			// Exactly the three song files become clips, in any order, so the text file is left
			// out and the zero-byte MP3 is still listed.
			Assert.Equal(songs.OrderBy(s => s), music.clips.Select(c => c.name).OrderBy(s => s));
			Assert.False(Shown("Canvas/MainUI/PanelPlaylist/Instructions"));
			// Three song rows plus the default row pressed further down.
			Assert.Equal(4, music.panelPlaylist.transform.childCount);

			Press(playlistRow("satu.wav").transform.FindChild("Button").gameObject);
			Assert.Equal("satu.wav", music.source.clip.name);
			Assert.True(music.source.isPlaying);
			Assert.False(bgm.enabled);
			Assert.Equal("Now playing: satu.wav", Find<UIManager>().UINotif.text);
			EngineHost.RunSeconds(1.1f);
			// When the one-second clip ends, the next clip in list order plays, wrapping: if
			// satu.wav is at index 2, index (2 + 1) % 3 = 0 follows.
			Assert.Equal(music.clips[(music.clips.FindIndex(c => c.name == "satu.wav") + 1) % 3].name, music.source.clip.name);

			Press(playlistRow("dua.wav").transform.FindChild("ButtonDelete").gameObject);
			Assert.Equal(2, music.clips.Count);
			Assert.Equal(3, music.panelPlaylist.transform.childCount);
			// The default row turns the game's own music back on and stops the external source.
			Press("Canvas/MainUI/PanelPlaylist/Content/ContentPlaylistDefault/Button");
			Assert.True(bgm.enabled);
			Assert.False(music.source.isPlaying);

			// the confirmation is asked once
			Press("Canvas/MainUI/PanelPlaylist/btn_browse");
			Assert.False(Shown("Canvas/PopupUI/UIPopupYesNo"));
			Assert.Equal(0, EngineHost.ErrorCount);
		} finally {
			// File.Delete does nothing for an absent file, so cleanup works however far the test
			// got.
			foreach (string s in songs.Append("notes.txt")) File.Delete(musicFolder + s);
		}
	}

	[Fact]
	public void AScreenshotIsSavedAndSharedAndItsBonusPaidOnceADay() {
		Directory.CreateDirectory(pictures);
		var before = new HashSet<string>(Directory.GetFiles(pictures));
		try {
			// Mission 8 is made current so the share counts toward it; the offered bonus is 100
			// times the total fare.
			StartReturningPlayer(1f, ",\"NgamNonDataCurMission\":\"i:8\"");
			MainScript main = Find<MainScript>();
			long bonus = main.Database.getGoldTotalTarif() * 100;
			Press("Canvas/MainUI/btn_capture");
			Press("Canvas/PopupUI/UIPopupPermission/btn_ok");
			Assert.Equal("Share a screenshot today for a bonus of " + main.Database.formatNumber(bonus), Text("Canvas/PopupUI/UIPopupYesNo/txt_content"));
			Press("Canvas/PopupUI/UIPopupYesNo/btn_ok");
			Assert.True(Shown("Canvas/PanelCapture"));
			long gold = main.Database.gold;
			int log = EngineHost.Log.Count;
			Press("Canvas/PanelCapture/btn_capture");
			EngineHost.RunSeconds(1.2f);
			// The new picture is found by comparing with the files present before; Single requires
			// exactly one.
			string shot = Directory.GetFiles(pictures).Single(f => !before.Contains(f));
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot).Take(4));
			Assert.Contains("File exist : True", LogSince(log));
			Assert.Contains(LogSince(log), l => l.EndsWith("currentActivity.startActivity(android.content.Intent)"));
			Assert.Equal(gold + bonus, main.Database.gold);
			Assert.Equal("Thanks for sharing! Bonus " + main.Database.formatNumber(bonus), Text("Canvas/PopupUI/UIPopupYes/txt_content"));
			Assert.Equal(1, Find<MissionManager>().currentActiveMissionToken.point);

			System.Threading.Thread.Sleep(1100); // the picture's name has the time to the second
			gold = main.Database.gold;
			// The second capture goes straight to the capture panel, makes a second picture and
			// pays nothing.
			Press("Canvas/MainUI/btn_capture");
			Press("Canvas/PanelCapture/btn_capture");
			EngineHost.RunSeconds(1.2f);
			Assert.Equal(2, Directory.GetFiles(pictures).Count(f => !before.Contains(f)));
			Assert.Equal(gold, main.Database.gold);
		} finally {
			foreach (string f in Directory.GetFiles(pictures).Where(f => !before.Contains(f))) File.Delete(f);
		}
	}

	[Fact]
	public void EscapeClosesTheTopPopupThenTheUpgradePanelThenTogglesTheQuitPopup() {
		StartReturningPlayer();
		UIManager ui = Find<UIManager>();
		Press("Canvas/MainUI/btn_options");
		Press("Canvas/PopupUI/UIPopupOption/btn_credits");
		Assert.Equal("ver.1.0.0", Text("Canvas/PopupUI/UIPopupCredits/txt_ver"));
		// Each Escape closes one layer: credits back to options, then options leaving the upgrade
		// panel, then the panel itself.
		EngineHost.PressKey(KeyCode.Escape);
		Assert.False(Shown("Canvas/PopupUI/UIPopupCredits"));
		Assert.True(Shown("Canvas/PopupUI/UIPopupOption"));
		EngineHost.PressKey(KeyCode.Escape);
		Assert.False(Shown("Canvas/PopupUI/UIPopupOption"));
		Assert.True(ui.UpgradeUI.activeSelf);
		EngineHost.PressKey(KeyCode.Escape);
		Assert.False(ui.UpgradeUI.activeSelf);
		Press("Canvas/MainUI/ButtonExtBGM");
		EngineHost.PressKey(KeyCode.Escape);
		Assert.False(Shown("Canvas/MainUI/PanelPlaylist"));
		// With nothing open Escape shows the quit popup, and a second Escape closes it.
		EngineHost.PressKey(KeyCode.Escape);
		Assert.True(Shown("Canvas/PopupUI/UIPopupQuit"));
		EngineHost.PressKey(KeyCode.Escape);
		Assert.False(Shown("Canvas/PopupUI/UIPopupQuit"));
	}

	[Fact]
	public void PopupsOpenAndCloseAndLinksOpen() {
		StartReturningPlayer();
		UIManager ui = Find<UIManager>();
		foreach (string name in new[] { "Stats", "IAP", "Language", "Option" }) {
			// Each popup is opened by calling UIManager's showPopup method of that name through
			// reflection, then closed by its own btn_close.
			typeof(UIManager).GetMethod("showPopup" + name).Invoke(ui, null);
			Assert.True(Shown("Canvas/PopupUI/UIPopup" + name));
			Press("Canvas/PopupUI/UIPopup" + name + "/btn_close");
			Assert.False(Shown("Canvas/PopupUI/UIPopup" + name));
		}
		ui.showPopupIAP();
		Assert.False(Shown("Canvas/PopupUI/UIPopupIAP/Atas/txt_desOnline"));
		ui.showPopupGeneric("Halo", "Manteb!");
		Assert.Equal("Great!", Text("Canvas/PopupUI/UIPopupYes/btn_ok/Text"));
		Press("Canvas/PopupUI/UIPopupYes/btn_ok");
		Assert.False(Shown("Canvas/PopupUI/UIPopupYes"));

		int log = EngineHost.Log.Count;
		ui.openURL("https://example.org/news");
		Press("Canvas/MainUI/btn_options");
		Press("Canvas/PopupUI/UIPopupOption/btn_fanpage");
		// Only these two OpenURL lines are logged since the count, in the order of the call and
		// the fanpage press.
		Assert.Equal(new[] { "OpenURL: https://example.org/news", "OpenURL: https://www.facebook.com/examplefanpage/" }, LogSince(log).Where(l => l.StartsWith("OpenURL")));
	}

	[Fact]
	public void TheWorldsFanTurnsItsRoadScrollsAndItsCommentsAreSplitIntoLines() {
		StartReturningPlayer();
		GameObject fan = EngineHost.Find("MainScript/Fan");
		float angle = fan.transform.eulerAngles.y;
		EngineHost.RunSeconds(1f);
		// The fan turns 100 degrees per second, compared to one decimal place; the road's vertical
		// texture offset is 0.02 times game time.
		Assert.Equal(angle + 100f, fan.transform.eulerAngles.y, 1);
		Vector2 offset = EngineHost.Find("MainScript/Road").GetComponent<MeshRenderer>().material.mainTextureOffset;
		Assert.Equal(Time.time * 0.02f, offset.y, 5);
		Assert.Equal(Find<MainScript>().arrayKomentarID.text.Split('\n'), Find<TextImporter>().outputParsedData);
	}

	/// <summary>
	/// Public fields and the implicit parameterless constructor let XmlSerializer write and read
	/// this type.
	/// </summary>
	public class Score { public string name; public int gold; }

	[Fact]
	public void XMLOpWritesAnObjectAsXml() {
		string file = System.IO.Path.Combine(data, "score.xml");
		XMLOp.Serialize(new Score { name = "Player", gold = 500 }, file);
		var read = (Score)new System.Xml.Serialization.XmlSerializer(typeof(Score)).Deserialize(File.OpenRead(file));
		Assert.Equal("Player", read.name);
		Assert.Equal(500, read.gold);
	}

	[Fact]
	public void MultipleImageSwitchesSprites() {
		StartReturningPlayer();
		GameObject g = new GameObject("Icon");
		MultipleImage m = g.AddComponent<MultipleImage>();
		m.targetImage = g.AddComponent<Image>();
		m.spriteImages.Add(new Sprite("coin"));
		m.spriteImages.Add(new Sprite("star"));
		m.setImageID(1);
		Assert.Equal("star", m.targetImage.sprite.name);
		// setImageID indexes the sprite list, so index 2 of two sprites throws.
		Assert.Throws<ArgumentOutOfRangeException>(() => m.setImageID(2));
	}

	[Fact]
	public void TheCameraZoomsToThePlayerWithTheUpgradePanelAndBack() {
		StartReturningPlayer();
		CameraControler camera = Find<CameraControler>();
		// After Escape and 0.7 s the camera rests at posDefault; the character tab moves it to the
		// bus's posZoomPlayer, and Escape moves it back.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunSeconds(0.7f);
		Assert.Equal(camera.posDefault, camera.transform.position);
		Press("Canvas/MainUI/btn_tabChar");
		EngineHost.RunSeconds(0.7f);
		Assert.Equal(Find<MainScript>().mainBus.GetComponent<BusScript>().posZoomPlayer, camera.transform.position);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunSeconds(0.7f);
		Assert.Equal(camera.posDefault, camera.transform.position);
	}
}
