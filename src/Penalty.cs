/*
 * Abstract base component whose subclasses apply a penalty for a KovoCollision, with a BustHandler
 * required on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(BustHandler))]
public abstract class Penalty : MonoBehaviour {
	public abstract void DoPenalty(KovoCollision inKovo);
}
