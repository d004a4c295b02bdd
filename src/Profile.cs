using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using JsonFx.Json;
using UnityEngine;
using Debug = UnityEngine.Debug;

// if this is an autoinitialized Property, rename it with an underscore
public static class Profile {
	public static class DifficultyLevel { public const int Easy = Difficulty.Easy, Hard = Difficulty.Hard, Insane = Difficulty.Insane; }

	public static GlobalData globals {
		get {
			if (_globals == null) _globals = io.LoadGlobals();
			return _globals;
		}
		private set { _globals = value; }
	}
	private static GlobalData _globals;
	
	
	public static ProfileData current {
		get {
			if (_current == null) _current = io.LoadProfile("default");
			return _current;
		}
		private set { _current = value; }
	}
	private static ProfileData _current;
	
	public static QualityData quality {
		get {
			return Profile.globals.quality;
		}
	}
	
	private static ProfileIO _io;
	private static ProfileIO io {
		get {
			if (_io == null) _io = ProfileIO.Create();
			return _io;
		}
	}
	
	public static void LoadProfile(string inName) {
		if (string.IsNullOrEmpty(inName)) inName = "default";
		
		current = io.LoadProfile(inName);
		QuestManager.ReloadFromProfile();
	}
	
	public static void SaveProfile() {
		io.SaveProfile();
	}
	
	public static void LoadGlobals() {
		globals = io.LoadGlobals();
	}
	
	public static void SaveGlobals() {
		io.SaveGlobals();
	}
	
	public static void ResetProfile(string inName) {
		io.RemoveName(inName);
		current = io.LoadProfile(inName);
	}
	
	public static void RenameProfile(string inNewName) {
		if (globals.lazyLoginProfile == io.currentName) globals.lazyLoginProfile = inNewName;
		io.RenameCurrent(inNewName);
	}
	
	public static void ClearQuestsByLevel(LevelType inLevel){
		List<Quest> questsToClear = QuestManager.levelMap[inLevel];
		foreach(Quest q in questsToClear){
			for(int i = current.quests.Count - 1; i >= 0; i--){
				if(q.questID == current.quests[i].ID){
					current.quests.RemoveAt(i);
				}
			}
			q.LoadFromProfile();
			q.ResetProgressState();
		}
	}
	
	public static void ClearAllQuests(){
		LevelType[] levels = {LevelType.Mine, LevelType.Engineering,	LevelType.Orbit };
		
		foreach(LevelType lvl in levels)
			ClearQuestsByLevel(lvl);
	}
}

public class GlobalData {
	public QualityData quality = new QualityData();

	public int analytics = 1;
	public bool isOnline = false;
	public bool deathtipsOn = true;
	
	public bool rushToggle;
	public string _BASEURI;
	
	private bool mMuted;
	private float mSoundVolume = 0.9f;
	private float mMusicVolume = 1.0f;
	private string mLanguage = "INT";
	
	public long cachedAuth;
	public string cachedAuthHash;
	
	public int productPrice = 499;
	public string purchaseHTMLSource;
	
	public string tosHash;
	public List<string> motdHashes = new List<string>();
	
	private string hashedKey;
	
	public string lazyLoginProfile;
	
	private SHA1CryptoServiceProvider _sha;
	
	public float soundVolume {
		get {
			return mSoundVolume;
		}
		set {
			mSoundVolume = Mathf.Clamp01(value);
			OptionsManager.ApplySoundVolume(mSoundVolume);
		}
	}
	public float musicVolume {
		get {
			return mMusicVolume;
		}
		set {
			mMusicVolume = Mathf.Clamp01(value);
			OptionsManager.ApplyMusicVolume(mMusicVolume);
		}
	}
	
	public bool muted {
		get {
			return mMuted;
		}
		set {
			mMuted = value;
			OptionsManager.ApplyMute(mMuted, mSoundVolume, mMusicVolume);
		}
	}
	
	public string language {
		get {
			return mLanguage;
		}
		set {
			if (Resources.Load(Localizer.ResolveResourceName(value)) is TextAsset) {
				mLanguage = value;
			} else {
				Debug.LogWarning("Language not recognized: "+value);
			}
		}
	}
	private SHA1CryptoServiceProvider sha {
		get {
			if (_sha == null) _sha = new SHA1CryptoServiceProvider();
			return _sha;
		}
	}
	
	public void CacheAuth() {
		CacheAuthInternal(DateTime.Now);
	}
	
	public void PaxUnlock() {
		CacheAuthInternal(new DateTime(2012, 09, 01));
	}
	
	public void ClearCachedAuth() {
		cachedAuth = 0L;{cachedAuthHash = string.Empty;};
	}
	
	public bool HasCachedAuth() {
		return true;
	}
	
	#region private methods
	private void CacheAuthInternal(DateTime pTime) {
		long cache = pTime.ToFileTime();
		cachedAuth = cache;
		cachedAuthHash = HashAuth(cachedAuth);
	}
	
	private string HashAuth(long pTime) {
		return ToHash(string.Empty + pTime + Application.persistentDataPath);
	}
	#endregion
	
	public bool HasShownMotd(string inMotd) {
		string shaMotd = ToHash(inMotd);
		if (motdHashes.Contains(shaMotd)) return true;
		
		motdHashes.Add(shaMotd);
		return false;
	}
	
	public bool HasShownTos(string inTosHash) {
		return tosHash == ToHash(inTosHash);
	}
	
	public void SetTosHash(string inTosHash) {
		tosHash = ToHash(inTosHash);
	}
	
	private string ToHash(string inMessage) {
		return BitConverter.ToString(sha.ComputeHash(Encoding.Default.GetBytes(inMessage)));
	}
}

public class LevelData {
	public LevelData.Score questScore;
	public LevelData.Score score;

	public int[] runCountByMode;
	public int[] playCountByMode;
	
	public int totalPlayCount {
		get {
			int total = 0;
			for (int i = 0; i < playCountByMode.Length; i++) {
				total += playCountByMode[i];
			}
			return total;
		}
	}
	
	public int totalRunCount {
		get {
			int total = 0;
			for (int i = 0; i < runCountByMode.Length; i++) {
				total += runCountByMode[i];
			}
			return total;
		}
	}
	
	public LevelData() {
		this.score = new LevelData.Score();
		this.questScore = new LevelData.Score();

		playCountByMode = new int[(int)GameMode.ModeCount];
		for (int i = 0; i < playCountByMode.Length; i++) {
			playCountByMode[i] = 0;
		} 
		runCountByMode = new int[(int)GameMode.ModeCount];
		for (int i = 0; i < runCountByMode.Length; i++) {
			runCountByMode[i] = 0;
		} 
	}
	
	public int IncrementPlayCountByMode(GameMode pMode, int pCount = 1) {
		return playCountByMode[(int)pMode] += pCount;
	}
	
	public int GetPlayCountByMode(GameMode pMode) {
		return playCountByMode[(int)pMode];
	}
	
	public int IncrementRunCountByMode(GameMode pMode) {
		return runCountByMode[(int)pMode] += 1;
	}
	
	public int GetRunCountByMode(GameMode pMode) {
		return runCountByMode[(int)pMode];
	}
	
	public class Score {
		private float mHighest;
		private float mLast;
		
		public float highest {
			get { return mHighest; }
			set { SetHighest(value, false); }
		}

		public float last {
			get { return mLast; }
			set { 
				mLast = value;
				highest = Mathf.Max(highest, mLast);
			}
		}
		
		public Score() {
		}
		
		public Score(float pHighest) {
			mHighest = pHighest;
		}
		
		public bool IsTopScore() {
		 	return mLast == mHighest;
		}
		
		public void SetHighest(float pHighest, bool pForced) {
			mHighest = pHighest;
			HUDHighScore.Change(pHighest, pForced);
		}
	}
}
