/*
 * Swaps myObject's main texture between two textures every timeToTransition seconds, starting with
 * myTexture1, while this object is active; it counts scaled frame time, so it stops while
 * Time.timeScale is 0.
 */
using UnityEngine;

public class TutorialAnimation : MonoBehaviour {

	float timer=0;
	[SerializeField]
	GameObject myObject;
	[SerializeField]
	Texture2D myTexture1;
	[SerializeField]
	Texture2D myTexture2;
	[SerializeField]
	private float timeToTransition=0.5f;
	bool firstActive=true;
	// Use this for initialization
	void Start () {
		timer=timeToTransition;
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.active){
			timer=Timer(timer);
			if (timer<0f){
				timer=timeToTransition;
				if (firstActive){
					myObject.renderer.material.mainTexture=myTexture1;
				}else{
					myObject.renderer.material.mainTexture=myTexture2;
				}
				firstActive=!firstActive;
			}
		}
	}

	private float Timer(float inTime){
		return inTime-Time.deltaTime;
	}
}
