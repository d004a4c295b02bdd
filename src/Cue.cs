/*
 * Holds one music cue: its trigger score, a stem action and a stem index, settable only by
 * constructors or subclasses.
 */
using UnityEngine;

public class Cue {
	public enum STEMACTION {ADD_STEM, REMOVE_STEM, REMOVE_STEM_AT_PHRASE_END};
	public int score {get; protected set;}
	public STEMACTION action{get; protected set;}
	public int stem{get; protected set;}
	
	public Cue(){
	}
	
	public Cue (int sc, STEMACTION a , int st){
		score = sc;
		stem = st;
		action = a;
	}
}
