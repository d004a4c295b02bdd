using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("JALDANIX/Sound/Music/Music Manager (Endless)")]
public class EndlessMusicManager : MusicManager
{
	private const float 	baseLineScore = 50000f;
	private KovoScore 		myLittleKovoScore;

	public TextAsset		cueList;				//The text asset that I wrote - can be edited
	private int				numberOfCues;			//This gets filled in MakeCueList
	public List<Cue> 		cuesToPlay = new List<Cue>(12);
	private int				cuesToPlayIterator;		//An iterator for the cuesToPlay[] 

	[UnityEngine.SerializeField]
	private int scoreThatArrangmentWasMadeTo = 200000;

	private List<float> lastThreeScores = new List<float>(3);
	private float highishAverageScore = 50000f;

	void Awake()
	{
		myLittleKovoScore = GameObject.FindWithTag("Player").GetComponentInChildren<KovoScore>();
	}

	/// <summary>
	/// This is overwritten from the Mother Class
	/// </summary>
	protected override void Start()
	{
		base.Start();
		MakeCueList();
	}

	private void MakeCueList()
	{
		//Empty the cueList to start off with
		cuesToPlay.Clear();
		// The text is a flat comma list of triples: score, action number, stem index. Trailing
		// values short of a full triple are ignored.
		var splitCues = cueList.text.Split(new char[]{','});
		numberOfCues = splitCues.Length/3;

		int listPosition = -1;

		//Check to make sure that the lastThreeScores is full. If not, fill with one 6th of your high score
		while(lastThreeScores.Count < 3)
		{
			lastThreeScores.Add(myLittleKovoScore.score.highest/6f);
		}

		// The three recent scores and the highest score weigh equally. With highest 120000 and
		// three scores of 20000, (60000 + 120000) / 4 = 45000, which the floor below raises to
		// 50000.
		highishAverageScore = (lastThreeScores[0] + lastThreeScores[1] + lastThreeScores[2] + myLittleKovoScore.score.highest ) / 4f; 

		//check to make sure the averageScore is not lower than the base line score
		if (highishAverageScore < baseLineScore)
		{
			highishAverageScore = baseLineScore;
		}

		// Cue scores are written for scoreThatArrangmentWasMadeTo. With 50000 / 200000 = 0.25, a
		// cue written at 80000 fires at 20000.
		float scoreScaleFactor = highishAverageScore / scoreThatArrangmentWasMadeTo;

		//Parse the score list
		for (int i=0;i<numberOfCues; i++)
		{
			float unscaledCueScore = System.Convert.ToSingle(splitCues[++listPosition]);
			float scaledCueScore = unscaledCueScore * scoreScaleFactor;
			cuesToPlay.Add( new Cue( (int)scaledCueScore,(Cue.STEMACTION)System.Convert.ToInt32(splitCues[++listPosition]), System.Convert.ToInt32(splitCues[++listPosition])));
		}
	}

	void Update()
	{
		CheckArrangement();
		SyncStems();
		LightFXPulse();
	}

	/// <summary>
	/// Cues fire in list order, at most one per frame. A cue waits until every earlier cue has
	/// fired, even if its own score is lower.
	/// </summary>
	void CheckArrangement(){
		if(cuesToPlayIterator < numberOfCues)
		{
			//Get each field of the current record
			Cue c = cuesToPlay[cuesToPlayIterator];
			if (c.score <= myLittleKovoScore.currentScore)
			{
				PerformCue(c.action,c.stem);
				cuesToPlayIterator++;
			}
		}
	}

	void PerformCue(Cue.STEMACTION ca, int cStem)
	{
		switch(ca)
		{
			case Cue.STEMACTION.ADD_STEM:
				slaveStems[cStem].Play();
				break;
			case Cue.STEMACTION.REMOVE_STEM:
				slaveStems[cStem].Stop();
				// Taking the stem out of droppedStems keeps UnDoDrop from starting it again.
				if (droppedStems.Count > 0 && droppedStems.Contains(slaveStems[cStem]))
				{
					droppedStems.Remove(slaveStems[cStem]);
				}
				break;
			case Cue.STEMACTION.REMOVE_STEM_AT_PHRASE_END:
				slaveStems[cStem].StopAtPhraseEnd();
				break;
			default:
				Debug.LogError("Undefined Stem action - music manager error");
				break;
		}

	}

	public void ResetCues()
	{
		//remove the drop stem that you are currently dropping ... and a general cleanup
		ResetStems();
		
		cuesToPlayIterator = 0;
		// The history stays at three entries: the oldest goes out and this run's score comes in
		// before the cues are rebuilt.
		lastThreeScores.RemoveAt(0);		//Remove the first one - FIFO
		lastThreeScores.Add(myLittleKovoScore.currentScore);
		MakeCueList();
	}

}
