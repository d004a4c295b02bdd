/*
 * Checks for a game update at startup and installs it if the player accepts. Awake hides the
 * panels and starts a coroutine that downloads a JSON manifest and looks up this build's version.
 * With no entry it moves on; otherwise it shows the release notes and the accept panel. Accepting
 * downloads the patch with a progress bar, checks its SHA-1, writes it to the temp folder as an
 * executable, starts it and quits. Every failure goes through PreHide, which shows a message and
 * loads the main menu after preHideTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

using Debug = UnityEngine.Debug;
using Path = System.IO.Path;

public class Patcher : MonoBehaviour
{
	private Patcher _instance;
	/// <summary>
	/// On first read while unset, creates a Patcher on a new GameObject kept across level loads.
	/// Awake assigns the scene's own component instead.
	/// </summary>
	public Patcher instance 
	{
		get 
		{
			if (_instance == null) 
			{
				var go = new GameObject("Patcher");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<Patcher>();
			}
			
			return _instance;
		}
		protected set
		{
			_instance = value;
		}
	}

	/// <summary>
	/// Set by Check, and cleared on a no-update result or through PreHide.
	/// </summary>
	public static bool isPatching
	{ get; protected set; }

	private PatchManifestEntry currentPatchEntry;

	[SerializeField]
	private UIPanel acceptPanel;

	[SerializeField]
	private UIPanel patchPanel;

	[SerializeField]
	private UILabel notesLabel;

	[SerializeField]
	private UILabel messageLabel;

	private string message {
		get {
			return messageLabel.text;
		}
		set {
			if(messageLabel != null)
				messageLabel.text = value;
		}
	}

	[SerializeField]
	private UISlider progressBar;

	[SerializeField]
	private bool checkOnAwake = true;

	[SerializeField]
	private bool loadMenuAfter = true;

	[SerializeField]
	private float preHideTime = 2.0f;

	[SerializeField]
	private float stealthTime = 1.0f;
	private bool isUnstealthed = false;

	private void Awake()
	{
		// If any of these four references is unassigned, the patcher disables itself and goes to
		// the main menu through PreHide without checking.
		var panels = new UnityEngine.Object[] {acceptPanel, patchPanel, notesLabel, messageLabel};
		for(int i=0; i<panels.Length; i++)
		{
			if(panels[i]==null)
			{
				Debug.LogError("Patcher is missing one or more scene references!");
				enabled = false;
				PreHide("Patcher configuration error");
				return;
			}
		}
		
		notesLabel.text = " ";

		acceptPanel.gameObject.SetActiveRecursively(false);
		messageLabel.gameObject.SetActiveRecursively(false);
		progressBar.gameObject.SetActiveRecursively(false);
		patchPanel.gameObject.SetActiveRecursively(false);
		progressBar.sliderValue = 0.0f;

		// Registers the scene component so the lazy getter does not create another.
		instance = this;

		if(checkOnAwake)
			Check();
	}

	private void Update()
	{
		if(!isUnstealthed && Time.timeSinceLevelLoad > stealthTime)
		{
			messageLabel.gameObject.SetActiveRecursively(true);
			isUnstealthed = true; 
		}
	}	

	private void Check()
	{
		isPatching = true;
		StartCoroutine(CheckManifestFromWeb( GetPatchManifestURL() ));
	}

	private string GetPatchManifestURL()
	{
		// A manifest file in the persistent data folder takes priority over the remote one and is
		// read through a file URL.
		String jaldanixPatchLoc = System.IO.Path.Combine(Application.persistentDataPath, "__testpatch.txt");
		
		if (System.IO.File.Exists(jaldanixPatchLoc))
		{
			var filelocalurl = "file:///" + jaldanixPatchLoc;
			Debug.Log("NOTE: using local patch manifest override: " + filelocalurl);
			return filelocalurl;
		}
		else
		{
			Debug.Log("No file at " + jaldanixPatchLoc);
		}

		return "https://cdn.patches.example/bustnrush/patchmanifest.txt";
	}

	IEnumerator CheckManifestFromWeb(string inManifestURL)
	{
		message = "Checking for updates: downloading manifest...";

		var www = new WWW(inManifestURL);
		yield return www;

		// A fetch without errors marks the profile as online. Any error leads to the main menu
		// with a blank message.
		if(string.IsNullOrEmpty(www.error))
		{
			//we are officially online in as much as we know... connected to a website
			Profile.globals.isOnline = true;

			CheckManifestFromJson(www.text);
		}
		else
		{
			Debug.LogWarning("WWW error during manifest load: " + www.error);
			PreHide(" ");
		}
	}

	/// <summary>
	/// Checks the manifest from JSON.
	/// </summary>
	/// <param name="inJson">In json.</param>
	private void CheckManifestFromJson(String inJson)
	{
		message = "Checking for updates: reading manifest...";

	
		Debug.Log("HEY HERE IS THE MANIFEST");
		Debug.Log(inJson);

		// The manifest maps version strings to entries. Any exception while parsing or handling it
		// ends with an error message and the main menu.
		try
		{
			var reader = new JsonFx.Json.JsonReader(inJson);
			var manifest = reader.Deserialize<Dictionary<string, PatchManifestEntry>>();
						
			CheckManifest(manifest);
		}
		catch(Exception e)
		{
			Debug.LogError("Exception during patcher manifest read: " + e, this);
			PreHide("Couldn't check for updates (2)");
		}
	}

	private void CheckManifest(Dictionary<string, PatchManifestEntry> inManifest)
	{
		message = "Checking for updates: checking manifest...";

		PatchManifestEntry entry;
		// A version missing from the manifest means no patch applies. The player then moves on, to
		// the main menu only when loadMenuAfter is set.
		if(!inManifest.TryGetValue(GlobalConstants.version, out entry))
		{
			Debug.LogWarning("Patcher manifest does not include our version: " + GlobalConstants.version, this);

			message = "Up to date";
			isPatching = false;
			
			if(loadMenuAfter)
			{
				LevelManager.GotoLevel("MainMenu_SA", false);
			}
			return;
		}

		NotifyPatchAvailable(entry);
	}

	private void NotifyPatchAvailable(PatchManifestEntry inEntry)
	{
		message = " ";
		currentPatchEntry = inEntry;

		// The window is set to 800 by 600 before the patch panels appear.
		OptionsManager.ApplyResolution(new ResolutionEXT(800, 600), false);

		acceptPanel.gameObject.SetActiveRecursively(true);
		patchPanel.gameObject.SetActiveRecursively(true);
		progressBar.gameObject.SetActiveRecursively(false);

		notesLabel.text = string.Join("\n", inEntry.notes.ToArray());
	}

	private IEnumerator ApplyPatchFromWeb(string inPatchURL)
	{
		message = "Downloading patch...";

		var www = new WWW(inPatchURL);
		progressBar.gameObject.SetActiveRecursively(true);
		
		Application.runInBackground = true;

		float lastProgress = 0.0f;
		while(!www.isDone)
		{
			// Updates the UI only when progress grows by at least 0.01. After 0.305, for example,
			// the next update waits for 0.315, which is shown as 31%.
			if(www.progress >= lastProgress + 0.01f)
			{
				lastProgress = www.progress;
				progressBar.sliderValue = lastProgress;
				message = "Downloading patch... " + Mathf.FloorToInt(lastProgress * 100f) + "%";
			}
			yield return null;
		}
		message = "Almost there...";
		progressBar.sliderValue = 1f;

		if(string.IsNullOrEmpty(www.error))
		{
			// The bytes are written and run only when their SHA-1 matches the manifest checksum.
			if(VerifyPatchBytes(www.bytes, currentPatchEntry.checksum))
			{
				ApplyPatchFromBytes(www.bytes);
			}
			else
			{
				PreHide("Corrupt patch download.");
			}
		}
		else
		{
			Debug.LogWarning("WWW error during patch binary load: " + www.error, this);
			PreHide("Couldn't download patch");
		}
	}

	public static bool VerifyPatchBytes(byte[] inBytes, string inChecksum)
	{
		var sha = new SHA1CryptoServiceProvider();
		
		// BitConverter produces uppercase hex pairs joined by dashes, so the manifest checksum
		// must be in that form. Case is ignored in the comparison.
		string hashString = BitConverter.ToString(sha.ComputeHash(inBytes));

		if(inChecksum.Equals(hashString, StringComparison.OrdinalIgnoreCase)){
			Debug.Log("Patch file matches checksum");
			return true;
		}
		Debug.LogWarning("Patch file does not match expected checksum! \n(patch:"+hashString+") \n(expected:"+inChecksum+")");
		return false;
	}

	private void ApplyPatchFromBytes(byte[] inBytes)
	{
		message = "Applying patch...";

		var path = Path.GetTempPath();
		// The current time in file-time form keeps the names from separate runs apart.
		var filename = "jaldanix-patch-" + DateTime.Now.ToFileTime() + ".exe";
		var fullpath = Path.Combine(path, filename);
		try
		{
			if(!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			
			File.WriteAllBytes(fullpath, inBytes);
			ApplyPatchFromFile(fullpath);
		}
		catch(Exception e)
		{
			Debug.LogError("Exception during patch binary write: " + e, this);
			PreHide("Couldn't save patch");
		}
	}

	private void ApplyPatchFromFile(string inFilePath)
	{
		try
		{
			Debug.Log("Running patch: " + inFilePath);
			// Launches the saved executable and then quits. If the launch fails, the main menu
			// loads instead.
			Process.Start(inFilePath);
			Application.Quit();
		}
		catch(Exception e)
		{
			Debug.LogError("Exception during patch binary run: " + e, this);
			PreHide("Couldn't run patch");
		}
	}

	private void PreHide(string inMessage)
	{
		isPatching = false;
		message = inMessage;
		// Hide runs after preHideTime seconds, which leaves the message readable in the meantime.
		Invoke("Hide", preHideTime);
	}


	private void Hide()
	{
		enabled = false;
		LevelManager.GotoLevel("MainMenu_SA", false);
	}
	

	/// <summary>
	/// Declining skips the delay and loads the main menu at once.
	/// </summary>
	private void OnPatchDeclined()
	{
		Hide();
	}

	private void OnPatchAccepted()
	{
		// Uses the entry stored by NotifyPatchAvailable and hides the accept panel while the
		// download runs.
		StartCoroutine(ApplyPatchFromWeb(currentPatchEntry.downloadURL));
		acceptPanel.gameObject.SetActiveRecursively(false);
	}
}
