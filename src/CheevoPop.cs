/*
 * Shows an achievement popup that slides onto the screen, waits, then slides back out.
 * CheevoManager reaches it through the instance property, which finds the object tagged
 * CheevoWindow on first use. Pop fills the labels and picture, starts the slide in and schedules
 * dismissal; Update moves the parent panel along the x axis while a slide runs. A click or the
 * scheduled Invoke starts the slide out from wherever the panel is at that moment.
 */
using UnityEngine;

public class CheevoPop : MonoBehaviour {
    private const float STOPTIME = 2.5f;
    private const float TIMERCONST = 0.5f;
    bool isInitialized;
    GameObject myWindow;
    [SerializeField]
    public float goal = -0.55f;
    GameObject popup;
    GameObject gPar;
    bool lerpCheevo;
    float timer = 0;
    Vector3 startVec;
    private static CheevoPop _instance;
	
	public void Awake() {
		if (goal == 0) goal = -0.55f;
	}

    /// <summary>
    /// Adds CheevoPop to the tagged object when that object lacks one; throws when no object
    /// carries the tag.
    /// </summary>
    public static CheevoPop instance{
        get{
            if (_instance == null){
                GameObject cheevoWindow = GameObject.FindGameObjectWithTag("CheevoWindow");
                if (cheevoWindow != null){
                    _instance = cheevoWindow.GetComponent<CheevoPop>();
                    if (_instance == null) _instance = cheevoWindow.AddComponent<CheevoPop>();
                    if (_instance == null) {
                        throw new System.InvalidOperationException("Could not locate CheevoPop at this time.");
                    }
                } else {
                    throw new System.InvalidOperationException("Could not locate CheevoPop at this time.");
                }
            }

            _instance.Init();
            return _instance;
        }
        set{
            _instance = value;
        }
    }
    private void Init(){
        if (!isInitialized){
            instance = this;
            gPar = new GameObject("cheevoParent");
            isInitialized = true;
        }
    }
    
    public void Pop(Cheevo inCheevo){
        // The popup window is reparented under the scene panel, and it is the panel that moves.
        popup = instance.transform.gameObject;
        if (popup.audio != null)
        popup.audio.Play();
        else Debug.Log ("that audio is nuuuuull");
        gPar = GameObject.Find("AchievementPopup Panel");
        popup.transform.parent = gPar.transform;
        gPar.transform.localPosition = new Vector3(0.85f, 0.24f, 0);
        startVec = gPar.transform.localPosition;
        
        var title = popup.transform.FindChild("Title").GetComponent<UILabel>();
        var desc = popup.transform.FindChild("Desc").GetComponent<UILabel>();
        LocalizedFontSet.Process(title);
        LocalizedFontSet.Process(desc);
        
        title.text = inCheevo.title;
        desc.text = inCheevo.description;        
        popup.transform.FindChild("Texture").GetComponent<UITexture>().material.mainTexture = inCheevo.picture;
        // The slide in runs from the panel's reset x of 0.85 to -0.45.
        goal = -0.45f;
        timer = TIMERCONST;
        lerpCheevo = true;
        PopDown(STOPTIME);
    }
    void OnClick(){
        Invoker();
    }
    private void PopDown(float inTime){
        // A dismissal still pending from an earlier popup would slide this one away early.
        CancelInvoke();
        Invoke("Invoker", inTime);
    }
    /// <summary>
    /// Starts the slide out from the panel's current x, toward a larger target when the menu is
    /// showing.
    /// </summary>
    private void Invoker(){
        startVec = gPar.transform.localPosition;
        goal = LevelManager.currentLevelType == LevelType.Menu ? 2.4f : 0.8f;
        timer = TIMERCONST;
        lerpCheevo = true;
    }
    private void Update(){
        if (lerpCheevo){
            if (timer >= 0){
                // timer / TIMERCONST falls from 1 toward 0 over half a second, moving x from
                // startVec.x toward goal.
                float lerper = Mathfx.Hermite(goal, startVec.x, timer / TIMERCONST);
                gPar.transform.localPosition = new Vector3(lerper, startVec.y, startVec.z);
                timer -= Time.deltaTime; 
            }
            else {
                timer = TIMERCONST;
                lerpCheevo = false;
            }
        }
    }
}
