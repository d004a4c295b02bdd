using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Difficulty")]
public class KovoDifficulty : MonoBehaviour
{
	public KovoDistanceMilestones MyMilestones { get; private set;}

	//constants for determining magnitudes
	private const float DIFF_PEAKMOD = 2f;
	/// <summary>
	/// Each new peak target is the previous target times 2.6 times the peak count.
	/// </summary>
	private const float PEAK_DISTANCERATIOMOD = 2.6f;
	private const float PEAK_FIRST = 250f;
	private float peakTarget = 1f;

	//static game-wide difficulties
	public static float difficulty { get; private set; }
	public static float difficultyActual { get; private set; }
	public static float peakIterations { get ; set; }
	public static bool shouldPeak { get; set; }

	void Start(){
		MyMilestones = KovoFinder.instance.kovoDistanceMilestones;
	}

	/// <summary>
	/// Must be called before peaks are meaningful; until then the target is 1, so any actual
	/// difficulty of 1 or more peaks on the first frame.
	/// </summary>
	public void ResetDifficulty(){
		//ResetTarget
		peakTarget = PEAK_FIRST; 
	}

	void Update(){
		UpdateDifficulty();
		PeakCheck(difficultyActual);

	}

	/// <summary>
	/// Difficulty grows as d*ln(d + 2*peaks); at distance 1 with no peaks this is 0, and at
	/// distance 0 with no peaks the log is negative infinity.
	/// </summary>
	float CalculateDifficulty(float inDiff){
		return inDiff * Mathf.Log(inDiff + peakIterations * DIFF_PEAKMOD);
	}

	void PeakCheck(float inDiff){
		// From the first peak target of 250 with one peak counted, the next target is 1*250*2.6 =
		// 650, then 2*650*2.6 = 3380.
		if(difficultyActual >= peakTarget){	//if we've hit the difficulty peak, flag it
			shouldPeak = true;
			peakIterations ++;	//increment iterations
			peakTarget = peakIterations * (peakTarget * PEAK_DISTANCERATIOMOD); //the new peak is more difficult to obtain by the last one by a static ratio
		}
	}

	void UpdateDifficulty(){

		difficulty = MyMilestones.currentDistance;
		
		difficultyActual = CalculateDifficulty(difficulty);
	}


}
