/*
 * Base for pooled world pieces. It caches its start position and child components on Awake, and
 * the pool callbacks reset it. On return it goes back to its origin with sleepers and particle
 * emitters off; on spawn its bust handlers reset, symbols are randomized and sleepers come back
 * on. recoveryTime is set by subclasses and read by TreePool.CheckRecovery.
 */
using UnityEngine;

public abstract class TreePooledAbstract : MonoBehaviour, IPooled<TreePooledAbstract>
{
	public int ID;

	public abstract float length { get; }
	public virtual float padLength { get { return 0.0f; } }

	public float recoveryTime { get; protected set; }
	public Vector3 origin {	get; protected set; }
	public BustHandler[] bustHandlers { get; protected set; }

	private IPool<TreePooledAbstract> lastPool;
	private Sleeper[] sleepers;
	private Symbol[] symbols;
	private ParticleEmitter[] emitters;

	protected virtual void Awake() 
	{
		// origin is where the piece sits in the scene; AddedToPool moves it back there each time.
		origin = transform.position;
		sleepers = GetComponentsInChildren<Sleeper>();
		bustHandlers = GetComponentsInChildren<BustHandler>();
		symbols = GetComponentsInChildren<Symbol>();
		emitters = GetComponentsInChildren<ParticleEmitter>();
	}

	public virtual void AddedToPool(IPool<TreePooledAbstract> inPool)
	{
		lastPool = inPool;
		SetSleepersActive(false);
	
		transform.position 	= origin; 
	}

	public virtual void RemovedFromPool()
	{
		ResetBustHandlers();
	}

	public virtual void PostRemovedFromPool(float inTotalUnits)
	{
		// Symbols with First and Default priority randomize while sleepers are still off, Late and
		// VeryLate after they are switched on.
		RandomizeSymbols(SymbolPriority.First);
		RandomizeSymbols(SymbolPriority.Default);
		SetSleepersActive(true);

		RandomizeSymbols(SymbolPriority.Late);
		RandomizeSymbols(SymbolPriority.VeryLate);
	}

	public virtual void ApplyOffsets(Vector3 inOffset) {}
	public virtual void SetNext(TreePooledAbstract inNext) {}
	public virtual void AddChild(TreePooledAbstract inChild) {}

	public virtual void Clear()
	{
		for (int i = 0; i < bustHandlers.Length; i++)
			bustHandlers[i].ApplyBust(true);
	}

	public void ReturnToPool()
	{
		// lastPool is set only through AddedToPool, so a piece that was never pooled just warns.
		if (lastPool != null)
		{
			lastPool.Add(this);
			CleanupSymbols(); 
		}
		else
			Debug.LogWarning("No pool to return to!", gameObject);
	}

	private void SetSleepersActive(bool inActive)
	{
		for (int i = 0; i < sleepers.Length; i++)
			sleepers[i].enabled = inActive;

		for (int i=0; i < emitters.Length; i++)
		{
			emitters[i].emit = inActive;
			emitters[i].enabled = inActive;
			// Emitters are switched at three levels: emission, component and GameObject.
			emitters[i].gameObject.active = inActive;
		}
	}

	private void ResetBustHandlers()
	{
		for (int i = 0; i < bustHandlers.Length; i++)
			bustHandlers[i].ResetHandler();
	}
	
	private void RandomizeSymbols(SymbolPriority inPrio)
	{
		for (int i = 0; i < symbols.Length; i++)
			symbols[i].TryRandomize(inPrio);
	}

	private void CleanupSymbols()
	{
		for (int i = 0; i < symbols.Length; i++)
			symbols[i].Cleanup();
	}
}
