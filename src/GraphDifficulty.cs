using UnityEngine;

public class GraphDifficulty : MonoBehaviour {
	LineRenderer l;
	void Start(){
		// The LineRenderer is created directly rather than added as a component.
		l = new LineRenderer ();
		Debug.Log (l);
	}

	void Update () {
	}

}
