using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// The update check in the first scene (Patcher) into the main menu.
/// </summary>
public class StartTests : Harness
{
	/// <summary>The first scene as the engine loads it: Patcher with the objects its fields name.</summary>
	static Patcher FirstScene(string manifest)
	{
		if (manifest != null)
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "__testpatch.txt"), manifest);
		GameObject root = Make("Patcher");
		return Add<Patcher>(root,
			"acceptPanel", Make("Accept Panel", root).AddComponent<UIPanel>(),
			"patchPanel", Make("Patch Panel", root).AddComponent<UIPanel>(),
			"notesLabel", Make("Notes Label", root).AddComponent<UILabel>(),
			"messageLabel", Make("Message Label", root).AddComponent<UILabel>(),
			"progressBar", Make("Progress Bar", root).AddComponent<UISlider>());
	}

	static string Manifest(string version, string url, string checksum)
	{
		// Values are pasted into the JSON as they are, so they must not contain quotes or
		// backslashes.
		return "{\"" + version + "\": {\"downloadURL\": \"" + url + "\", \"checksum\": \"" + checksum
			+ "\", \"notes\": [\"Faster menus\", \"Fixed a crash\"]}}";
	}

	static bool AtMenu() { return Application.loadedLevelName == LevelManager.MENU; }

	[Fact]
	public void ManifestWithoutOurVersion_UpToDate_ThenMainMenu()
	{
		// The manifest has no entry under our version, so there is nothing to offer.
		Patcher patcher = FirstScene(Manifest("1.0.0_1", "file:///nowhere", "00"));

		Assert.True(FramesUntil(AtMenu));
		Assert.Equal("Up to date", Get<UILabel>(patcher, "messageLabel").text);
		Assert.Contains("using local patch manifest override", Log);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ManifestWithOurVersion_ShowsNotes_DeclineGoesToMenu()
	{
		Patcher patcher = FirstScene(Manifest(GlobalConstants.version, "file:///nowhere", "00"));
		UIPanel accept = Get<UIPanel>(patcher, "acceptPanel");

		Assert.True(FramesUntil(() => accept.gameObject.active, 30));
		Assert.Equal("Faster menus\nFixed a crash", Get<UILabel>(patcher, "notesLabel").text);
		Assert.False(AtMenu());

		// Sent as the decline button would; the level change is checked one frame later.
		patcher.gameObject.SendMessage("OnPatchDeclined");
		Frames(1);
		Assert.True(AtMenu());
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void AcceptedPatchWithWrongChecksum_Corrupt_ThenMainMenu()
	{
		string patch = Path.Combine(Application.persistentDataPath, "patch.bin");
		File.WriteAllBytes(patch, Encoding.UTF8.GetBytes("patch bytes"));
		// "00-11-22" cannot match the checksum of the patch bytes, so the patch is refused and
		// never run.
		Patcher patcher = FirstScene(Manifest(GlobalConstants.version, "file:///" + patch, "00-11-22"));
		Assert.True(FramesUntil(() => Get<UIPanel>(patcher, "acceptPanel").gameObject.active, 30));

		patcher.gameObject.SendMessage("OnPatchAccepted");
		Assert.True(FramesUntil(AtMenu));
		Assert.Equal("Corrupt patch download.", Get<UILabel>(patcher, "messageLabel").text);
		Assert.DoesNotContain("Running patch", Log);
	}

	[Fact]
	public void UnreadableManifest_StillEndsAtMainMenu()
	{
		Patcher patcher = FirstScene("{ not a manifest");

		Assert.True(FramesUntil(AtMenu));
		Assert.Equal("Couldn't check for updates (2)", Get<UILabel>(patcher, "messageLabel").text);
	}
}

/// <summary>
/// Profile and globals on disk, the settings dialog, language, mute and quit.
/// </summary>
public class ProfileTests : Harness
{
	readonly List<string> mResources = new List<string>();

	/// <summary>
	/// The resources are held in a static dictionary on Resources, so entries from one test would
	/// otherwise be found by the next.
	/// </summary>
	public override void Dispose()
	{
		// The resources added here.
		foreach (string path in mResources)
			Get<Dictionary<string, UnityEngine.Object>>(typeof(Resources), "sLoaded").Remove(path);
		base.Dispose();
	}

	/// <summary>An asset Resources.Load finds under the path for this test, as a project asset would be.</summary>
	void Resource(string path, UnityEngine.Object asset)
	{
		mResources.Add(path);
		Get<Dictionary<string, UnityEngine.Object>>(typeof(Resources), "sLoaded")[path] = asset;
	}

	/// <summary>The file ProfileIO_File keeps a name in: the MD5 hex of the name, "bak" before it for the backup.</summary>
	static string FileOf(string name, string prefix = "")
	{
		// Convert.ToHexString gives uppercase hex, and the prefix goes before the hex, not before
		// the name: "bak" plus the hash of "default" is the backup of "default".
		return Path.Combine(Application.persistentDataPath, prefix + Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(name))));
	}

	/// <summary>Drops what is loaded, so the next read of Profile.current and Profile.globals is from disk.</summary>
	static void ReloadFromDisk()
	{
		// All three are cleared so no state loaded earlier survives into the next read.
		foreach (string name in new[] { "_current", "_globals", "_io" })
			Set(typeof(Profile), name, null);
	}

	#region profile and globals on disk
	[Fact]
	public void ProfileAndGlobals_SavedByLevelChange_ReadBackFromDisk()
	{
		Profile.current.difficulty = 2;
		Profile.globals.soundVolume = 0.3f;
		LevelManager.GotoLevel(LevelManager.MENU);
		Profile.current.difficulty = 1;
		LevelManager.GotoLevel(LevelManager.MENU);

		Assert.True(File.Exists(FileOf("default")));
		Assert.True(File.Exists(FileOf("globals.bnrconfig")));
		// Each save keeps the file it replaces under the "bak" name, so after saving 2 and then 1
		// the backup still holds 2.
		Assert.Contains("\"difficulty\":2", File.ReadAllText(FileOf("default", "bak")));
		ReloadFromDisk();
		Assert.Equal(1, Profile.current.difficulty);
		Assert.Equal(0.3f, Profile.globals.soundVolume);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void CorruptProfile_RestoredFromBackup()
	{
		Profile.current.difficulty = 2;
		Profile.SaveProfile();
		Profile.current.difficulty = 1;
		Profile.SaveProfile();
		// Truncated JSON fails to parse, so the load restores the backup from the first save
		// (difficulty 2) and copies it over this file, as checked below.
		File.WriteAllText(FileOf("default"), "{\"difficulty\": 1,");

		ReloadFromDisk();
		Assert.Equal(2, Profile.current.difficulty);
		Assert.Contains("attempting to restore from backup", Log);
		Assert.Equal(File.ReadAllText(FileOf("default", "bak")), File.ReadAllText(FileOf("default")));

		// The file gone and the backup not restorable in its place: one try, then defaults.
		File.Delete(FileOf("default"));
		// A directory where the profile file was means the backup cannot be copied back into
		// place; the load tries the backup once, then falls back to defaults, so difficulty reads
		// 0.
		Directory.CreateDirectory(FileOf("default"));
		ReloadFromDisk();
		Assert.Equal(0, Profile.current.difficulty);
		Assert.Contains("Could not find 'default', using default values", Log);
	}

	[Fact]
	public void OnlyJsonOptInMembersOfTheProfileAreWritten()
	{
		Profile.current.camShake = 0.5f;
		Profile.current.serialToken = "SERIAL-TOKEN";
		Profile.current.lazyLogin = false;
		Profile.SaveProfile();

		string json = File.ReadAllText(FileOf("default"));
		Assert.Contains("\"camShake\":0.5", json);
		Assert.DoesNotContain("SERIAL-TOKEN", json);
		Assert.DoesNotContain("lazyLogin", json);
		ReloadFromDisk();
		Assert.Equal(0.5f, Profile.current.camShake);
		Assert.Equal(string.Empty, Profile.current.serialToken);
		Assert.True(Profile.current.lazyLogin);
	}

	[Fact]
	public void OutOfRangeSavedValues_ClampedOnLoad_AndApplied()
	{
		// Every value is out of range: 9 loads as 2, volumes 3.5 and -1 load as 1 and 0, vsync 7
		// as 2, level 99 as the last quality level.
		File.WriteAllText(FileOf("default"), "{\"difficulty\": 9}");
		File.WriteAllText(FileOf("globals.bnrconfig"),
			"{\"quality\": {\"vsync\": 7, \"level\": 99}, \"soundVolume\": 3.5, \"musicVolume\": -1}");

		Assert.Equal(2, Profile.current.difficulty);
		GlobalData globals = Profile.globals;
		Assert.Equal(1f, globals.soundVolume);
		Assert.Equal(0f, globals.musicVolume);
		Assert.Equal(2, globals.quality.vsync);
		Assert.Equal(QualitySettings.names.Length - 1, globals.quality.level);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(2, QualitySettings.vSyncCount);
		Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.sLevel);
	}
	#endregion

	#region settings
	static T Widget<T>(GameObject dialog, string name, string function) where T : Component
	{
		// The widget reports changes by calling the named function on the dialog object.
		return Add<T>(Make(name, dialog), "eventReceiver", dialog, "functionName", function);
	}

	/// <summary>The settings dialog as the menu holds it, with its tutorial panel; its widgets are reached
	/// by the dialog's field names.</summary>
	static SettingsDialog Settings()
	{
		GameObject go = Make("Settings"), panel = Make("Tutorial"), web = Make("Tutorial View", panel), previous = Make("Previous", panel);
		web.AddComponent<MeshRenderer>().material = new Material();
		PlayTutorial tutorial = Add<PlayTutorial>(panel, "w", Add<WebTexture>(web), "previousButton", previous,
			"previousLabel", previous.AddComponent<UILabel>(), "nextLabel", Make("Next", panel).AddComponent<UILabel>(),
			"nowPlayingLabel", Make("Playing", panel).AddComponent<UILabel>());
		AudioSource click = go.AddComponent<AudioSource>();
		// The click sound is asserted as playing, which needs a clip.
		click.clip = new AudioClip();
		return Add<SettingsDialog>(go, "soundSlider", Widget<UISlider>(go, "Sound", "OnSoundVolumeChange"),
			"musicSlider", Widget<UISlider>(go, "Music", "OnMusicVolumeChange"), "SFXSliderClick", click,
			"resolutionDropdown", Widget<UIPopupList>(go, "Resolution", "OnResolutionSelectionChange"),
			"qualityDropdown", Widget<UIPopupList>(go, "Quality", "OnQualityLevelSelectionChange"),
			"languageDropdown", Widget<UIPopupList>(go, "Language", "OnLanguageSelectionChange"),
			"tutorialDropdown", Make("Tutorials", go).AddComponent<UIPopupList>(), "tutorial", tutorial,
			"vsyncCheckbox", Widget<UICheckbox>(go, "VSync", "OnVSyncChange"),
			"windowedCheckbox", Widget<UICheckbox>(go, "Windowed", "OnWindowedChange"),
			"deathtipsCheckbox", Widget<UICheckbox>(go, "Deathtips", "OnDeathtipsChange"),
			"rushToggleCheckbox", Widget<UICheckbox>(go, "Rush", "OnRushToggleChange"),
			"cameraShakeSlider", Widget<UISlider>(go, "Shake", "OnCameraShakeChange"));
	}

	[Fact]
	public void SettingsCallbacks_AppliedToEngine_AndInTheFilesAfterTheNextSave()
	{
		// Starts at 0 so the single click on the checkbox below gives 1.
		Profile.globals.quality.vsync = 0;
		SettingsDialog settings = Settings();
		UIPopupList quality = Get<UIPopupList>(settings, "qualityDropdown");
		// One frame lets the dialog set up its widgets; the quality list must have its items
		// before one is picked.
		Frames(1);

		Get<UISlider>(settings, "soundSlider").sliderValue = 0.4f;
		Get<UISlider>(settings, "musicSlider").sliderValue = 0.25f;
		Get<UIPopupList>(settings, "resolutionDropdown").selection = "1280 x 720";
		quality.selection = quality.items[QualitySettings.names.Length - 1];
		Get<UIPopupList>(settings, "languageDropdown").selection = "German";
		// Each click toggles: vsync 0 to 1, windowed on, death tips off, rush on, as read back
		// below.
		foreach (string box in new[] { "vsyncCheckbox", "windowedCheckbox", "deathtipsCheckbox", "rushToggleCheckbox" })
			Get<UICheckbox>(settings, box).gameObject.SendMessage("OnClick");
		Get<UISlider>(settings, "cameraShakeSlider").sliderValue = 0.75f;

		Assert.Equal(0.4f, AudioListener.volume);
		Assert.Equal(1280, Screen.currentResolution.width);
		Assert.False(Screen.fullScreen);
		Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.sLevel);
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.True(Get<AudioSource>(settings, "SFXSliderClick").isPlaying);

		// Play with no tutorial picked plays the first one listed.
		settings.gameObject.SendMessage("OnTutorialPlay");
		Assert.EndsWith("/TutorialVideos/Controls.html", Get<WebTexture>(Get<PlayTutorial>(settings, "tutorial"), "w").URL);

		// The settings reach the files only on the save the level change makes.
		LevelManager.GotoLevel(LevelManager.MENU);
		ReloadFromDisk();
		GlobalData g = Profile.globals;
		// The language is stored in capitals, "GERMAN", though the list shows "German".
		Assert.Equal(new object[] { 0.4f, 0.25f, 1280, 720, QualitySettings.names.Length - 1, "GERMAN", 1, true, false, true, 0.75f },
			new object[] { g.soundVolume, g.musicVolume, g.quality.resolution.width, g.quality.resolution.height, g.quality.level,
				g.language, g.quality.vsync, g.quality.windowed, g.deathtipsOn, g.rushToggle, Profile.current.camShake });
		Assert.DoesNotContain("Error:", Log);
	}
	#endregion

	#region language
	static UILabel Label(string key, UIFont font)
	{
		GameObject go = Make(key);
		UILabel label = go.AddComponent<UILabel>();
		label.font = font;
		Add<LocalizedLabel>(go, "localizerKey", key);
		return label;
	}

	[Fact]
	public void SetLanguage_LabelsWakeInTheNewLanguage_MissingKeysFromInt()
	{
		UIFont latin = Make("Latin").AddComponent<UIFont>(), gothic = Make("Gothic").AddComponent<UIFont>();
		GameObject fontMap = Make("FontMap");
		Add<LocalizedFontSet>(fontMap, "entries", new List<LocalizedFontSet.LocalizedFontSetEntry> {
			new LocalizedFontSet.LocalizedFontSetEntry { language = "FRENCH", baseFont = latin, targetFont = gothic } });
		// With the font map found, a FRENCH label whose font is Latin gets Gothic instead.
		Resource("FontMap", fontMap);
		Assert.Equal("Mute", Label("UI_OPTIONS_MUTE", latin).text);

		// Picked in the settings by the name the list shows.
		Get<UIPopupList>(Settings(), "languageDropdown").selection = "French";
		Assert.Equal("FRENCH", Profile.globals.language);
		// The level reloads after a change of language; its labels wake in the new one.
		UILabel mute = Label("UI_OPTIONS_MUTE", latin);
		Assert.Equal("Couper le son", mute.text);
		Assert.Same(gothic, mute.font);

		// A language file without a key: that key comes from INT.
		Resource("LANG_PARTIAL", new TextAsset { mText = "{\"UI_OPTIONS_MUTE\": \"Stumm\"}" });
		Localizer.SetLanguage("PARTIAL");
		// Made after the switch: a label picks its text when it wakes, and this key is missing
		// from PARTIAL.
		UILabel unmute = Label("UI_OPTIONS_UNMUTE", latin);
		Assert.Equal("Stumm", Label("UI_OPTIONS_MUTE", latin).text);
		Assert.Equal("Unmute", unmute.text);
		// PARTIAL has no font-map entry, so the label keeps its base font.
		Assert.Same(latin, unmute.font);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void UnknownLanguage_Refused_IntStays()
	{
		Localizer.SetLanguage("KLINGON");

		Assert.Equal("INT", Profile.globals.language);
		Assert.Equal("Mute", Localizer.GiveText("UI_OPTIONS_MUTE"));
		Assert.Contains("Language not recognized: KLINGON", Log);
	}

	[Fact]
	public void MissingLanguageFile_TextMapFallsBackToInt()
	{
		// Set on the field because SetLanguage refuses unknown names; only this way does the
		// rebuild reach a language file that does not exist.
		Set(Profile.globals, "mLanguage", "KLINGON");

		Localizer.RebuildTextMaps();
		Assert.Equal("Mute", Localizer.GiveText("UI_OPTIONS_MUTE"));
		Assert.Contains("Couldn't load requested localization file: 'LANG_KLINGON'", Log);
	}
	#endregion

	#region mute, quit
	[Fact]
	public void MuteButton_TogglesMute_VolumeAndLabel()
	{
		Profile.globals.soundVolume = 0.7f;
		UILabel label = Make("Mute Label").AddComponent<UILabel>();
		GameObject button = Make("Mute");
		Add<MuteButton>(button, "label", label);
		Assert.Equal("Mute", label.text);

		button.SendMessage("OnClick");
		Assert.True(Profile.globals.muted);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Unmute", label.text);

		button.SendMessage("OnClick");
		Assert.False(Profile.globals.muted);
		// Unmuting restores the sound volume set before muting, 0.7.
		Assert.Equal(0.7f, AudioListener.volume);
		Assert.Equal("Mute", label.text);
	}

	[Fact]
	public void Exit_OnlineAndLoggedIn_SavesLogsOutAndQuits()
	{
		// The quit flag is static and would keep its value from an earlier test.
		Set(typeof(Application), "sQuitRequested", false);
		Exit exit = Make("Exit").AddComponent<Exit>();
		exit.StartCoroutine(TGIAPI.instance.NewUser(null, "runner", "runner@mail.example", "secret12", "Run", "Ner", "US", "INT"));
		// Two frames let the sign-up coroutine finish and set the session.
		Frames(2);
		Assert.NotNull(TGIAPI.instance.session);
		LoginWidget.ChangeStates(true);
		Profile.globals.isOnline = true;
		Profile.current.difficulty = 2;

		exit.gameObject.SendMessage("OnExit");
		// Two frames let the exit save, log out and quit.
		Frames(2);
		Assert.True(Application.sQuitRequested);
		Assert.Null(TGIAPI.instance.session);
		ReloadFromDisk();
		Assert.Equal(2, Profile.current.difficulty);
		Assert.True(File.Exists(FileOf("globals.bnrconfig")));
	}

	[Fact]
	public void Exit_Offline_QuitsWithoutSaving()
	{
		Set(typeof(Application), "sQuitRequested", false);
		LoginWidget.ChangeStates(true);

		Make("Exit").AddComponent<Exit>().gameObject.SendMessage("OnExit");
		Assert.True(Application.sQuitRequested);
		// No profile file is written when offline.
		Assert.False(File.Exists(FileOf("default")));
	}
	#endregion
}
