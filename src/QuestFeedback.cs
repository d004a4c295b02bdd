using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestFeedback : MonoBehaviour {
	
	[SerializeField] private AudioClip genericProgressClip;
	[SerializeField] private AudioClip genericSuccessClip;
	[SerializeField] private AudioClip bustStartClip;
	[SerializeField] private AudioClip dodgeStartClip;
	[SerializeField] private AudioClip dodgeProgressClip;
	[SerializeField] private AudioClip jumpStartClip;
	[SerializeField] private AudioClip jumpProgressClip;
	[SerializeField] private AudioClip collectStartClip;
	[SerializeField] private AudioClip timeStartClip;
	[SerializeField] private AudioClip timeProgressClip;
	
	[SerializeField] private SuperAudioSource explosionSound;
	
	public Dictionary<Quest.Type, FeedbackAssetList> assetMap;
	public Dictionary<Quest.Object, GameObject> iconMap;
	
	private FeedbackAssetList bustAssets;
	private FeedbackAssetList timeAssets;
	private FeedbackAssetList dodgeAssets;
	private FeedbackAssetList jumpAssets;
	private	FeedbackAssetList collectAssets;
	
	private Vector3 questDialogPosition;
	
	private List<FeedbackObject> feedbackObjects = new List<FeedbackObject>();
	
	#region singleton
	private static QuestFeedback _instance;
	public static QuestFeedback instance {
		get {
			return _instance;
		}
		set {
			_instance = value;
		}
	}
	
	private bool isInitialized = false;
	#endregion
	
	#region private methods
	
	private void Awake(){
		Init();
		
		GameObject QuestDialog = GameObject.Find("Quest Dialog Panel");
		if (QuestDialog != null) {
			questDialogPosition = QuestDialog.transform.position;
		}
		
		bustAssets = new FeedbackAssetList(bustStartClip, genericProgressClip, genericSuccessClip);
		collectAssets = new FeedbackAssetList(collectStartClip, genericProgressClip, genericSuccessClip);
		dodgeAssets = new FeedbackAssetList(dodgeStartClip, dodgeProgressClip, genericSuccessClip);
		jumpAssets = new FeedbackAssetList(jumpStartClip, jumpProgressClip, genericSuccessClip);
		timeAssets = new FeedbackAssetList(timeStartClip, timeProgressClip, genericSuccessClip);
		
		
		assetMap = new Dictionary<Quest.Type, FeedbackAssetList>(8);
		assetMap.Add(Quest.Type.Bust, bustAssets);
		assetMap.Add(Quest.Type.Collect, collectAssets);
		assetMap.Add(Quest.Type.Dodge, dodgeAssets);
		assetMap.Add(Quest.Type.Jump, jumpAssets);
		assetMap.Add(Quest.Type.Timed, timeAssets);
		assetMap.Add(Quest.Type.Tutorial, bustAssets);
		assetMap.Add(Quest.Type.RunOn, dodgeAssets);
		
		
		iconMap = new Dictionary<Quest.Object, GameObject>(30);
		
		QuestFeedbackIcon[] icons = GetComponentsInChildren<QuestFeedbackIcon>();
		foreach(QuestFeedbackIcon icon in icons){
			if(!iconMap.ContainsKey(icon.questObjective)){
				iconMap.Add(icon.questObjective, icon.gameObject);
				icon.transform.position = questDialogPosition;
			}else{
				Debug.LogWarning("QuestFeedback found multiple icons for objective: " + icon.questObjective);
			}
		}
		
	}
	
	void Init() {
        if (!isInitialized) {
            instance = this; 
            isInitialized = true;
        }
    }
	
	private IEnumerator Explosion(FeedbackObject questToExplode){
		yield return new WaitForSeconds(1.5f);
		
		questToExplode.ExplodeIcon();
		
		KovoFinder.instance.particleRoot.PlayParticle(5040, questDialogPosition, Vector3.zero, Quaternion.identity);
		
		explosionSound.Play();
		
		GameObject icon;
		if(iconMap.TryGetValue(questToExplode.quest.questObject, out icon)){
			icon.SetActiveRecursively(false);
		}else{
			Debug.LogWarning("QuestFeedback couldn't find icon for: " + questToExplode.quest.questObject);
		}
		
	}
	#endregion
	
	#region public methods
	public void StartFeedback(Quest myQuest){
		FeedbackObject newFeedbackObject = new FeedbackObject(myQuest);
		feedbackObjects.Add(newFeedbackObject);
		ArrangePanning(myQuest.type);
		newFeedbackObject.StartFX();
		StartCoroutine(Explosion(newFeedbackObject));
		GameObject icon;
		if(iconMap.TryGetValue(myQuest.questObject, out icon)){
			icon.SetActiveRecursively(true);
		}else{
			Debug.LogWarning("QuestFeedback couldn't find icon for: " + myQuest.questObject);
		}
	}
	
	public void ProgressFeedback(Quest myQuest){
		if(myQuest.currentPoints > 0){
		FeedbackObject feedbackObject = feedbackObjects.Find(delegate(FeedbackObject f) { return f != null && f.quest == myQuest; });
				if(feedbackObject != null){
					if(myQuest.isSuccessful){
						
						SuccessFeedback (myQuest);	
						LightFXManager.Flash(Color.white, 1.3f);
					}else{
						feedbackObject.ProgressFX();
					}
				}
			}
	}
	
	public void SuccessFeedback(Quest myQuest){
		FeedbackObject feedbackObject = feedbackObjects.Find(
		  		delegate(FeedbackObject f) { return f.quest == myQuest; });
			feedbackObject.SuccessFX();
		StartCoroutine(CleanUp(feedbackObject));
		StartCoroutine(LightFlashes());
	}
	
	public void StopFeedback(Quest myQuest){
		FeedbackObject feedbackObject = feedbackObjects.Find(
		  		delegate(FeedbackObject f) { return f.quest == myQuest; });
		if(feedbackObject != null){
			StartCoroutine(CleanUp(feedbackObject));
		}
	}
	
	private IEnumerator LightFlashes(){
		LightFXManager.Flash(Color.white, 1.0f);
		yield return new WaitForSeconds(0.15f);
		LightFXManager.Flash(Color.magenta, 1.0f);
		yield return new WaitForSeconds(0.15f);
		LightFXManager.Flash(Color.yellow, 1.0f);
		yield return new WaitForSeconds(0.15f);
		LightFXManager.Flash(Color.blue, 1.0f);
		yield return new WaitForSeconds(0.15f);
		LightFXManager.Flash(Color.red, 1.0f);
		yield return new WaitForSeconds(0.15f);
		LightFXManager.Flash(Color.green, 1.0f);
		yield return new WaitForSeconds(0.15f);
		LightFXManager.Flash(Color.magenta, 1.0f);
		yield return new WaitForSeconds(0.15f);
		LightFXManager.Flash(Color.yellow, 1.0f);
		yield return new WaitForSeconds(0.15f);
	}
	
	public void DiageticProgressFeedback(uint pObjectiveID, Transform location){
		
	}
	
	public void LogFeedback(Quest myQuest, Transform location){
		FeedbackObject feedbackObject = feedbackObjects.Find(
		  		delegate(FeedbackObject f) { return f.quest == myQuest; });
		
		feedbackObject.LogFX(location);
	}
	#endregion
	
	#region private methods
	void ArrangePanning(Quest.Type myQuestType){
		List<FeedbackObject> feedbackObjectsOfSameType = feedbackObjects.FindAll(
		  		delegate(FeedbackObject f) { return f.quest.type == myQuestType; });
		//Assumes there isn't more than 4 questFeedbackObjects going on at the same time	
		switch(feedbackObjectsOfSameType.Count){
			case 0: break;
			case 1: 
					feedbackObjectsOfSameType[0].pan = 0.0f;
					break;
			case 2: 
					feedbackObjectsOfSameType[0].pan = -0.15f;
					feedbackObjectsOfSameType[1].pan = 0.15f; 
					break;
			case 3: 
					feedbackObjectsOfSameType[0].pan = -0.75f; 
					feedbackObjectsOfSameType[1].pan = 0.0f;
					feedbackObjectsOfSameType[2].pan = 0.75f;
					break;
			case 4: 
					feedbackObjectsOfSameType[0].pan = -0.75f;
					feedbackObjectsOfSameType[1].pan = -0.25f;
					feedbackObjectsOfSameType[2].pan = 0.25f;
					feedbackObjectsOfSameType[3].pan = 0.75f;
					break;
			default: 
					Debug.LogWarning("panning and staggering of feedback objects not defined for " + feedbackObjectsOfSameType.Count + " feedback objects");
					break;
		}
		for(int index = 0; index < feedbackObjectsOfSameType.Count; index++){
			feedbackObjectsOfSameType[index].staggerFactor = (ulong)index;
		}
	}
	
	private IEnumerator CleanUp(FeedbackObject myFeedbackObject){
		feedbackObjects.Remove(myFeedbackObject);
		yield return new WaitForSeconds(myFeedbackObject.timeToDie);
		Quest.Type myQuestType = myFeedbackObject.quest.type;
		Destroy(myFeedbackObject.myGameObject);
		ArrangePanning(myQuestType);
	}
	#endregion
}
