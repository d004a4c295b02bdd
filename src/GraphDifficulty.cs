/*
 * Adds a LineRenderer to its object at Start and logs it.
 */
using UnityEngine;

public class GraphDifficulty : MonoBehaviour {
	LineRenderer l;
	void Start(){
		l = gameObject.AddComponent<LineRenderer> ();
		Debug.Log (l);
	}

	void Update () {
	}

}
