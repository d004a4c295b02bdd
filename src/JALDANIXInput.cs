using UnityEngine;

[AddComponentMenu("")]
public class JALDANIXInput : MonoBehaviour 
{
	const float INPUT_DELAY = 0.025f;
	
	//Singleton instance
	protected static JALDANIXInput _instance = null;
	
	//Internal variables
	private float iScreenWidth;
	private bool iCanJump;
	private bool iCanLeft;
	private bool iCanRight;
	private bool iCanLeftThisFrame;
	private bool iCanRightThisFrame;
	private float iGoal;
	private bool iIsTime = false;
	
	//ENUMS
	//# It's To manage the state of our fingers
	private enum fingerStates{
		NONE,
		LEFT,
		RIGHT,
		BOTH
	}
	//fingerstates variable
	fingerStates currentFingerState;
	
	//gets instance
	protected static JALDANIXInput instance {
		get {
			if(_instance == null){
				GameObject go = new GameObject("JALDANIXInput");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<JALDANIXInput>();
			}
			return _instance;
		}
		set { _instance = value; }
	}
	
	//Getter setter of our screenWidth variable
	public static float ScreenWidth {
		get { return instance.iScreenWidth; }
		protected set { instance.iScreenWidth = value; }
	}
	
	//Getter setter of our canJump variable
	public static bool canJump {
		get { return instance.iCanJump; }
		protected set { instance.iCanJump = value; }
	}
	
	//Getter setter of our canLeft variable
	public static bool canLeft {
		get { return instance.iCanLeft; }
		protected set { instance.iCanLeft = value; }
	}
	
	//Getter setter of our/ canRight variable
	public static bool canRight {
		get { return instance.iCanRight; }
		protected set { instance.iCanRight = value; }
	}
	
	//Getter setter of our canLeftThisFrame variable
	public static bool canLeftThisFrame {
		get { return instance.iCanLeftThisFrame; }
		protected set { instance.iCanLeftThisFrame = value; }
	}
	
	//Getter setter of our canRightThisFrame variable
	public static bool canRightThisFrame {
		get { return instance.iCanRightThisFrame; }
		protected set { instance.iCanRightThisFrame = value; }
	}
	
	//Getter setter of our Goal variable
	public static float Goal {
		get { return instance.iGoal; }
		protected set { instance.iGoal = value; }
	}
	
	//Getter setter of our isTime variable
	public static bool isTime {
		get { return instance.iIsTime; }
		protected set { instance.iIsTime = value; }
	}
	
	//Called on instance load
	void Start () {
		//Set the width of the screen
		ScreenWidth = Screen.width;
		
	}

	bool alarm;
	int numFingersHeldL,numFingersHeldR;

	//Called every frame
	int frameTouchCount;
	void Update ()
	{
		//Do the timer function
		Timer();
		
		//Loop through the number of touches and check them
		frameTouchCount = Input.touchCount;
		for (int i = 0; i < frameTouchCount; i++) {
			if(Input.touches[i].phase == TouchPhase.Began){	
				// Each new touch restarts the short window during which a second-side touch can
				// still become a jump.
				Goal = INPUT_DELAY;
				currentFingerState = CheckTouch(Input.touches[i]);
			}
			// A release only turns into a lateral move once the jump window has closed and no jump
			// was detected this frame.
			if(Input.touches[i].phase == TouchPhase.Ended && !isTime && !canJump){
				canMove(currentFingerState);		
			} 
			// Every touch, in any phase, is counted toward its screen side, so held fingers on
			// both halves trigger a jump.
			CheckTouchEnd(Input.touches[i]);
		}
		
	}
	
	//Timer that we use for our preemetive jump 
	void Timer()
	{
		//Reset movement for this frame
		canLeft 	= false;
		canRight 	= false;
		canJump 	= false;
		
		if(Goal > 0.001f){
			Goal -= Time.deltaTime;
			isTime = true;
			CheckJump();
		}
		else {
			// Goal is clamped to 0 once it passes below the threshold, and the alarm then releases
			// any pending side move.
			if(Goal < 0.001f){
				alarm = true;
				Goal = 0f;
			}
			isTime = false;
			canRightThisFrame = false;
			canLeftThisFrame = false;
		}
		
		//Allows movement
		if(alarm)
		{
			canMove(currentFingerState);
			alarm = false;
		}
		
		// Side counts are cleared here before the touch loop, so they reflect only the touches
		// seen in the current frame.
		numFingersHeldL = 0;
		numFingersHeldR = 0;
	}
	
	//Method to check what player is currently doing with their touches
	private fingerStates CheckTouch(Touch inT)
	{
		//Get right side
		if(inT.position.x > ScreenWidth / 2){
			return fingerStates.RIGHT;
		}
		//Get left side
		else if(inT.position.x < ScreenWidth / 2){
			return fingerStates.LEFT;
		}
		
		return fingerStates.NONE;
	}
	
	//Checks what the player is doing when they remove thier touches
	private void CheckTouchEnd(Touch inT)
	{
		//Check right side and left side and add to the number of fingers held on that side
		if(inT.position.x > ScreenWidth / 2){
			numFingersHeldR ++;
		}
		else if(inT.position.x < ScreenWidth / 2){
			numFingersHeldL ++;
		}
		CheckJump();
	}
	
	//Checks if we can jump 
	private void CheckJump()
	{
		if(CheckBoth()){
			// Clearing the finger state stops the pending side move from also firing after a jump.
			currentFingerState = fingerStates.NONE;
			canJump = true;
		}
	}
	
	//Check to see if there is a finger on either side of the screen
	private bool CheckBoth()
	{
		return numFingersHeldL >= 1 && numFingersHeldR >= 1;
	}
	
	//Function that allows the player to move left or right
	//depending on the side of the screen that was touched
	private void canMove(fingerStates inFingerState)
	{
		if(inFingerState == fingerStates.LEFT){
			canLeft = true;
			currentFingerState = fingerStates.NONE;
		}		
		if(inFingerState == fingerStates.RIGHT){
			canRight = true;		
			currentFingerState = fingerStates.NONE;
		}
	}
	
}
