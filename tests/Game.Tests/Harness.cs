using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's scene loader for the tests: a clean scene, data folder and server per test,
/// objects built with their serialized fields set by name, frames run, and the log read back.
/// </summary>
public abstract class Harness : IDisposable
{
	public const float DT = 1f / 30f;
	const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	readonly StringWriter mLog = new StringWriter();

	protected Harness()
	{
		Console.SetOut(mLog);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		TGIAPI.GameServer.Reset();
		Restart();
	}

	/// <summary>A new start of the program on the same data folder and server: an empty scene, and what
	/// the game keeps in memory as a fresh start has it.</summary>
	protected static void Restart()
	{
		foreach (GameObject go in Engine.sObjects.ToArray())
			if (go != null && go.transform.parent == null) go.DestroyNow();
		DialogPanel.top = null;
		Time.timeScale = 1f;
		Physics.gravity = Vector3.down * 9.81f;
		Get<HashSet<KeyCode>>(typeof(Input), "sHeld").Clear();
		Application.sOpenedURLs.Clear();
		Application.sQuitRequested = false;
		UnlockManager.SetIsPurchased(false, false);
		TGIAPI.instance.session = null;
		Call(typeof(TGIAPI.instance), "Forget");
		ResetGame();
		foreach (string name in new[] { "_current", "_globals", "_io" })
			typeof(Profile).GetField(name, ALL).SetValue(null, null);
		Application.LoadLevel("Test");
	}

	/// <summary>What the game keeps in statics across levels, as a fresh start has it.</summary>
	static void ResetGame()
	{
		LevelManager.mode = GameMode.Quest;
		LevelManager.shouldLoadFinalCutscene = false;
		Set(typeof(LevelManager), "mCurrentLevelName", null);
		LoginWidget.state = PurchaseWidget.state = false;
		SocialNetworkWidget<FacebookWidget>.linked = SocialNetworkWidget<KongregateWidget>.linked = SocialNetworkWidget<TwitterWidget>.linked = false;
		Set(typeof(Skip), "hasPlayedBefore", false);
		Set(typeof(Localizer), "textMap", null);
		Set(typeof(Localizer), "currentLang", null);
		Set(typeof(LocalizedFontSet), "langMap", null);
		// The managers keep their texts in the language of the last change: back to INT.
		QuestManager.Localize();
		CheevoManager.Localize();
		DeathtipManager.Localize();
		Set(typeof(Localizer), "textMap", null);
		foreach (Quest q in QuestManager.questMap.Values) { q.ResetProgressState(); q.isLocked = false; q.SetAllocated(false); }
		foreach (Cheevo c in CheevoManager.cheevos) if (c is CheevoSingle s) s.counter = 0;
		Set(typeof(CheevoManager), "enduranceCount", 0);
		Set(typeof(CheevoManager), "lastQuestCompletionTime", -10000f);
		Set(typeof(QuestTutorial), "<TutorialActive>k__BackingField", false);
		// PlayTutorial writes below %appdata%: keep it in the data folder.
		Environment.SetEnvironmentVariable("appdata", Environment.GetEnvironmentVariable("GAME_DATA_DIR"));
	}

	public virtual void Dispose()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
	}

	/// <summary>Everything the game wrote to the console since the test began.</summary>
	protected string Log { get { return mLog.ToString(); } }

	protected static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Kovo as a level holds him, inactive for the test to finish: tagged Player, with his finder,
	/// feedback and effects and their sounds; with allParts, every part the finder finds.</summary>
	protected static GameObject Kovo(bool allParts = false)
	{
		GameObject kovo = Make("Kovo");
		kovo.tag = "Player";
		kovo.active = false;
		GameObject fx = Make("FX", kovo);
		SuperAudioSource sound = Add<SuperAudioSource>(fx);
		AudioSource source = sound.audio;
		ParticleEmitter emitter = Add<ParticleEmitter>(fx);
		List<AudioClip> clips = new List<AudioClip> { new AudioClip() };
		Add<KovoFinder>(kovo);
		Add<KovoFeedbackManager>(kovo, "bubbleShield", Make("Shield", kovo), "rushStartSuperAudioSource", sound,
			"rushLoopSuperAudioSource", sound, "brakeLowSuperAudioSource", sound, "brakeExhaustedSuperAudioSource", sound,
			"brakeStartAudioSource", source, "laneSwitchAudioSource", source, "kovoHitAudioSource", source,
			"scorbAudioSource", source, "OneShotAudioSource", source, "brakeSteamParticle", emitter,
			"brakeSparkParticle", emitter, "laneSwitchClips", clips);
		Add<KovoAnimationTriggeredFX>(kovo, "myAudioSource", source, "dirtFootstepSounds", clips, "metalFootstepSounds", clips);
		if (allParts) {
			kovo.AddComponent<Rigidbody>();
			foreach (Type t in new[] { typeof(EndlessHandler), typeof(KovoCollision), typeof(KovoHealth), typeof(KovoJump),
				typeof(KovoLane), typeof(KovoRagdoll), typeof(KovoRush), typeof(KovoScore), typeof(ParticleRoot),
				typeof(QuestHandler), typeof(KovoDistanceMilestones), typeof(KovoChunkFinder) })
				if (kovo.GetComponent(t) == null) kovo.AddComponent(t);
		}
		return kovo;
	}

	/// <summary>A form as the scene holds it: inputs and error labels as children, a sender answering OnSend.</summary>
	protected static T Form<T>(int count, params object[] fields) where T : InputForm
	{
		GameObject go = Make(typeof(T).Name);
		UIInput[] inputs = new UIInput[count];
		UILabel[] errors = new UILabel[count];
		for (int i = 0; i < count; i++) {
			inputs[i] = Add<UIInput>(Make("Input" + i, go));
			errors[i] = Add<UILabel>(Make("Error" + i, go));
		}
		Add<SendMessageToTargets>(go);
		object[] all = new object[fields.Length + 4];
		all[0] = "inputs"; all[1] = inputs; all[2] = "errors"; all[3] = errors;
		fields.CopyTo(all, 4);
		return Add<T>(go, all);
	}

	/// <summary>Adds T with its serialized fields set (name, value, name, value...) before Awake.</summary>
	protected static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		bool active = go.active;
		go.active = false;
		T c = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
		go.active = active;
		return c;
	}

	static FieldInfo Field(Type t, string name)
	{
		for (; t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(name, ALL | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new MissingFieldException(name);
	}

	protected static void Set(object target, string name, object value)
	{
		Type t = target as Type ?? target.GetType();
		Field(t, name).SetValue(target is Type ? null : target, value);
	}

	protected static T Get<T>(object target, string name)
	{
		Type t = target as Type ?? target.GetType();
		return (T)Field(t, name).GetValue(target is Type ? null : target);
	}

	/// <summary>Calls a method of any access, as the engine or a UI message would.</summary>
	protected static object Call(object target, string name, params object[] args)
	{
		Type t = target as Type ?? target.GetType();
		return t.GetMethod(name, ALL, null, Array.ConvertAll(args, a => a.GetType()), null)
			.Invoke(target is Type ? null : target, args);
	}

	protected static void Frames(int count, float dt = DT)
	{
		for (int i = 0; i < count; i++) Engine.RunFrame(dt);
	}

	/// <summary>Runs frames until the condition holds; false when it never does.</summary>
	protected static bool FramesUntil(Func<bool> done, int max = 3000, float dt = DT)
	{
		for (int i = 0; i < max && !done(); i++) Engine.RunFrame(dt);
		return done();
	}
}
