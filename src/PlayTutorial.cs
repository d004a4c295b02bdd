/*
 * Runs a paged tutorial player. A game mode picks an ordered list of videos, each shown as a local
 * HTML page, and a real-time coroutine moves to the next page once that video's listed length has
 * passed. Initialize must run before any start, because it fills the name, length and sequence
 * tables that every other method reads. StartTutorial pauses the game and loads the first page,
 * and NextVideo, PrevVideo and the timers then move currentPos; going past the last entry closes
 * the player and restores time. Only the newest timer can fire, because each new load flags all
 * earlier ones off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;

public class PlayTutorial : DialogPanelWithFadeout {


	public enum TutorialVideo
	{
		Controls=0,Quest=1,Survival=2,BustAFriend=3,Misc=4
	}

	public delegate void TutorialDelegate();

	/// <summary>
	/// One pending auto-advance: after timer seconds of real time, del runs unless shouldExecute
	/// was cleared first.
	/// </summary>
	public class TutorialThread{
		public bool shouldExecute;
		public TutorialDelegate del;
		public float timer;
	}

	public Dictionary<TutorialVideo,string> videoNames=new Dictionary<TutorialVideo, string>();

	private bool isRunningTutorial=false;
	private bool isGameFirstTime=false;
	private bool isModeFirstTime=false;
	private string baselocation;
	
	[SerializeField]
	private WebTexture w;
	[SerializeField]
	private UILabel previousLabel;
	[SerializeField]
	private GameObject previousButton;
	[SerializeField]
	private UILabel nextLabel;
	[SerializeField]
	private GameObject nextButton;
	[SerializeField]
	private UILabel nowPlayingLabel;
	[SerializeField]
	private PauseMenu pauseMenu;

	[SerializeField]
	private GameObject TutorialObject;
	[SerializeField]
	private GameObject EffOneIndicator;
	[SerializeField]
	private GameObject failsafeObject;
	[SerializeField]
	private GameObject macObject;
	[SerializeField]
	private ActivateChildrenToggle loading;
	

	/// <summary>
	/// texts
	/// </summary>
	string previousText;
	string nextText;
	string nowPlayingText;
	float nextVideoTime;
	int currentPos=0;
	private const string securityPath="\\Macromedia\\Flash Player\\#Security\\FlashPlayerTrust";
	private const string macSecurityPath="/Library/Preferences/Macromedia/Flash Player/#Security/FlashPlayerTrust";

	List<TutorialThread> tutorialThreads=new List<TutorialThread>();

	public List<TutorialVideo> MenuSequence=new List<TutorialVideo>();

	List<TutorialVideo> mySequence;
	Dictionary<GameMode,List<TutorialVideo>> LeveltypeDict=new Dictionary<GameMode, List<TutorialVideo>>();
	Dictionary<TutorialVideo,float> VideoLength=new Dictionary<TutorialVideo, float>();
	List<TutorialVideo> QuestSequence=new List<TutorialVideo>();
	List<TutorialVideo> SurvivalSequence=new List<TutorialVideo>();
	List<TutorialVideo> BustAFriendSequence=new List<TutorialVideo>();
	TutorialVideo currentVideo;

	bool initialized=false;

	protected override void Awake()
	{
		base.Awake ();
		Initialize ();
	}

	public void Initialize()
	{
		// The guard matters because every table is filled with Dictionary.Add, which throws on a
		// duplicate key if setup ran twice.
		if (initialized){
			return;
		}
		previousText=Localizer.GiveText("UI_TUTORIAL_PREVIOUS");
		nextText=Localizer.GiveText("UI_TUTORIAL_NEXT");
		nowPlayingText=Localizer.GiveText("UI_TUTORIAL_NOWPLAYING");
		InitializeFlashSecurity();


		InitializeLocalVideos();

		initialized=true;
	}

	public void NextVideo()
	{
		// On the last entry, e.g. index 2 of a three-video mode list, this closes the player
		// instead of moving on; PrevVideo likewise stops at index 0 without wrapping.
		if (currentPos+1<mySequence.Count){
			currentPos=currentPos+1;
			LoadTutorial(mySequence[currentPos]);
		}
		else{
			//last one lol
			CloseTutorial();
		}
	}

	public void PrevVideo()
	{
		if (currentPos-1>=0){
			currentPos=currentPos-1;
			LoadTutorial(mySequence[currentPos]);
			Debug.Log (currentPos);
		}
	}

	public void StartTutorial()
	{
		StartTutorial(LevelManager.mode,0);
	}

	public void StartTutorial(GameMode pMode,int pIndex)
	{
		if (!isRunningTutorial){
			// Starts only when no tutorial is running and either KovoFinder has no instance or
			// KovoHealth reports alive. A mode missing from LeveltypeDict throws here;
			// GameMode.None maps to the menu list.
			if (KovoFinder.safeInstance==null || KovoFinder.Get<KovoHealth>().isAlive){
				SetValues(true);
				OnActivate();
				currentPos=pIndex;
				mySequence=LeveltypeDict[pMode];
				LoadTutorial(mySequence[currentPos]);

			}
		}
	}

	private void CloseTutorial()
	{
		if (isRunningTutorial){
			StopThreads();
			if (w!=null && w.View!=null){
				UWKCore.RemoveView(w.View);
			}
			SetValues(false);
			OnDeactivate();
		}
	}

	private void SetValues(bool pValue)
	{
		if (pauseMenu!=null){

			// Closing keeps the game frozen while a PauseMenu dialog is still open, and the pause
			// menu component stays disabled for as long as the game is frozen.
			bool paused=pValue || DialogPanel.Contains<PauseMenu>();
			Time.timeScale=paused?0:1;
			Screen.showCursor=paused;
			pauseMenu.enabled=!paused;
		}
		isRunningTutorial=pValue;
		
	}

	private void LoadTutorial(TutorialVideo v)
	{
		if (currentPos<mySequence.Count){
			// The material stays fully transparent until fixcolor turns it white on LoadFinished.
			w.gameObject.renderer.material.color=new Color(0,0,0,0);
			w.URL=baselocation+v.ToString()+".html";
			// The first load has no view yet, so one is started and the load handlers are attached
			// once; later loads reuse that view.
			if (w.View!=null){
				w.View.LoadURL(w.URL);
			}else{
				w.Start();
				w.View.LoadFinished +=fixcolor;
				w.View.LoadProgress +=StartProgress;
			}

			


			// For the Quest list (Controls, Quest, Misc) at index 1, previous shows the Controls
			// name and next shows the Misc name, and a 20.9 s timer then calls NextVideo; at index
			// 2 the next label reads the close text, and after 34.9 s NextVideo closes.
			int previousIndex=currentPos-1;
			SetButton (previousButton,previousLabel,previousIndex>=0,previousText,previousIndex);

			int nextIndex=currentPos+1;
			if (nextIndex<mySequence.Count)
			{
				SetLabel (nextLabel,nextText,nextIndex);		
			}
			else
			{
				nextLabel.text=Localizer.GiveText("UI_MISC_CLOSE");
			}

			SetLabel (nowPlayingLabel,nowPlayingText,currentPos);
			TutorialThread t=new TutorialThread();
			t.del =delegate {NextVideo();};
			t.timer=VideoLength[mySequence[currentPos]];
			t.shouldExecute=true;
			tutorialThreads.Add(t);
			TutorialPrewarm(t);
		}else{
			TutorialThread t=new TutorialThread();
			t.del=delegate{CloseTutorial();};
			t.timer=VideoLength[mySequence[currentPos]];
			t.shouldExecute=true;
			tutorialThreads.Add(t);
			TutorialPrewarm(t);
		}
	}

	private void SetButton(GameObject pButton,UILabel pLabel,bool pCondition,string pTextBase,int pIndex)
	{
		pButton.SetActiveRecursively(pCondition);
		if (pCondition){
			SetLabel (pLabel,pTextBase,pIndex);
		}
	}

	/// <summary>
	/// Replaces the `x token in the localized base text with the display name of the video at
	/// pIndex in the current sequence.
	/// </summary>
	private void SetLabel(UILabel pLabel,string pTextBase,int pIndex)
	{
		string videoName = videoNames[mySequence[pIndex]];
		pLabel.text=Localizer.ReplaceTokens(pTextBase,"`x",videoName);
	}
	
	public void fixcolor(UWKView view)
	{
		w.gameObject.renderer.material.color=new Color(1,1,1,1);
	}

	private void EffOneHook()
	{
		if (EffOneIndicator!=null){
			// F1 or keypad 7 opens the tutorial for the current mode only while the pause menu is
			// enabled and not paused, and it hides the hint object.
			if (Input.GetKeyDown(KeyCode.F1)||Input.GetKeyDown(KeyCode.Keypad7)){
				if (pauseMenu!=null && pauseMenu.enabled && !pauseMenu.paused){
					NGUITools.SetActive(EffOneIndicator,false);
					StartTutorial();
				}
			}
		}
	}

	void Update()
	{
		EffOneHook();
	}

	private void TutorialPrewarm(TutorialThread t)
	{
		StopThreads();
		StartCoroutine(TutorialInvoke(t));
	}	

	/// <summary>
	/// Cancels every pending timer by flag; each coroutine still runs until its next frame check,
	/// then removes itself without invoking.
	/// </summary>
	private void StopThreads()
	{
		foreach (TutorialThread t in tutorialThreads)
		{
			t.shouldExecute=false;
		}
		if (pauseMenu==null || pauseMenu.paused==false){
			SetValues(true);
		}
	}

	private IEnumerator TutorialInvoke(TutorialThread t)
	{
		
		StopThreads();
		// StopThreads has just cleared this thread's own flag too, since it was added to the list
		// before the coroutine began, so it is set back here.
		t.shouldExecute=true;
		// Real time is used because SetValues sets Time.timeScale to 0 while the tutorial shows,
		// which would stall scaled time.
		float endTime=Time.realtimeSinceStartup + t.timer;
		
		while(Time.realtimeSinceStartup < endTime && t.shouldExecute)
		{
			yield return 0;
		}
		
		if (t.shouldExecute)
		{
			t.del.Invoke();
		}
		// Removed whether it fired or was cancelled, so the list holds only timers still waiting.
		tutorialThreads.Remove(t);
			
	}

	public void Undarken()
	{
		w.gameObject.renderer.material.color=new Color(1,1,1,1);
	}
	
	private void InitializeLocalVideos()
	{
		w.gameObject.renderer.material.color=new Color(0,0,0,0);

		// The NAME0 to NAME4 keys follow the menu order below: Controls, Misc, Survival, Quest,
		// BustAFriend.
		videoNames.Add(TutorialVideo.Controls,Localizer.GiveText("UI_TUTORIAL_NAME0"));
		videoNames.Add(TutorialVideo.Misc,Localizer.GiveText("UI_TUTORIAL_NAME1"));		
		videoNames.Add(TutorialVideo.Survival,Localizer.GiveText("UI_TUTORIAL_NAME2"));
		videoNames.Add(TutorialVideo.Quest,Localizer.GiveText("UI_TUTORIAL_NAME3"));
		videoNames.Add(TutorialVideo.BustAFriend,Localizer.GiveText("UI_TUTORIAL_NAME4"));

		LeveltypeDict.Add(GameMode.None,MenuSequence);
		LeveltypeDict.Add(GameMode.BustAFriend,BustAFriendSequence);
		LeveltypeDict.Add(GameMode.Quest,QuestSequence);
		LeveltypeDict.Add(GameMode.Survival,SurvivalSequence);

		// Seconds each page stays up before auto-advance, looked up by LoadTutorial for the
		// current sequence entry.
		VideoLength.Add(TutorialVideo.Controls,24.9f);
		VideoLength.Add(TutorialVideo.BustAFriend,16.9f);
		VideoLength.Add(TutorialVideo.Misc,34.9f);
		VideoLength.Add(TutorialVideo.Quest,20.9f);
		VideoLength.Add(TutorialVideo.Survival,16.9f);


		MenuSequence.Add(TutorialVideo.Controls);
		MenuSequence.Add(TutorialVideo.Misc);
		MenuSequence.Add(TutorialVideo.Survival);
		MenuSequence.Add(TutorialVideo.Quest);
		MenuSequence.Add(TutorialVideo.BustAFriend);

		// Each mode list starts with Controls, so CheckFirstTime's start index 1 skips it for
		// players who have already seen it.
		QuestSequence.Add(TutorialVideo.Controls);
		QuestSequence.Add(TutorialVideo.Quest);
		QuestSequence.Add(TutorialVideo.Misc);

		SurvivalSequence.Add(TutorialVideo.Controls);
		SurvivalSequence.Add(TutorialVideo.Survival);
		SurvivalSequence.Add(TutorialVideo.Misc);

		BustAFriendSequence.Add(TutorialVideo.Controls);
		BustAFriendSequence.Add(TutorialVideo.BustAFriend);
		BustAFriendSequence.Add(TutorialVideo.Misc);



		baselocation="file:///"+Application.dataPath+"/StreamingAssets/TutorialVideos/";
	}

	public void CheckFirstTime()
	{
		if (LevelManager.currentLevelType==LevelType.Menu){
			return;
		}
		if (!Profile.current.ModesPlayed.ContainsKey(LevelManager.mode.ToString()))
		{
			Profile.current.ModesPlayed.Add(LevelManager.mode.ToString(),true);
			isModeFirstTime=true;
		}
		else{
			isModeFirstTime=false;
		}

		// A profile whose FirstTimeTutorial is still 0 gets its mode's whole list from index 0 and
		// the counter is raised; otherwise a first visit to the mode starts at index 1, past
		// Controls.
		isGameFirstTime = (Profile.current.FirstTimeTutorial>0)?false:true;

		if (isGameFirstTime){
			Profile.current.FirstTimeTutorial++;
		}

		if (isGameFirstTime)
		{
			currentPos=0;
			StartTutorial();
		}
		else if (isModeFirstTime){
			currentPos=1;
			StartTutorial(LevelManager.mode,currentPos);
		}
	}

	private void InitializeFlashSecurity()
	{
		// Writes the data path to jaldanix.cfg in the Flash Player trust folder under %appdata%.
		// CreateDirectory does nothing if the folder exists, and CreateText overwrites the file.
		string templateConfigPath=Environment.GetEnvironmentVariable("appdata")+securityPath;

		System.IO.Directory.CreateDirectory (templateConfigPath);

		Debug.Log (templateConfigPath+"\\jaldanix.cfg");
		using (StreamWriter sw = File.CreateText(templateConfigPath+"\\jaldanix.cfg")){
			sw.WriteLine (Application.dataPath.ToString());
		}
	}
	/// <summary>
	/// Time and cursor are set after CloseTutorial, whose SetValues(false) may have unfrozen the
	/// game, so the failsafe dialog opens with the game frozen and the cursor shown.
	/// </summary>
	public void FlashFailed(){
		CloseTutorial();
		Time.timeScale=0;
		Screen.showCursor=true;
		failsafeObject.SendMessage("OnActivate");
		
	}

	private void HandleMac(){
		CloseTutorial ();
		Time.timeScale = 0;
		Screen.showCursor = true;
		macObject.SendMessage ("OnActivate");

		}

	/// <summary>
	/// StartProgress swaps itself for EndProgress, so the loading indicator is turned on once per
	/// load; EndProgress reverses the swap when loading finishes, so the next load shows it again.
	/// </summary>
	private void StartProgress(int i){

		w.View.LoadProgress -=StartProgress;
		w.View.LoadFinished +=EndProgress;

		loading.Activate(true);
	}

	private void EndProgress(UWKView view){

		
		view.LoadProgress +=StartProgress;
		view.LoadFinished -=EndProgress;

		loading.Activate(false);

	}
}
