/*
 * Tracks which pooled chunk Kovo is in and keeps a light-probe anchor at that chunk's offset. A
 * respawn starts at the handler's first chunk. Each physics step either adopts the last spawned
 * chunk when none is set, or follows the next link once Kovo's z passes the current chunk's far
 * edge. Awake builds the anchor before Start's respawn uses it.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Chunk Finder")]
[RequireComponent(typeof(EndlessHandler))]
public class KovoChunkFinder : KovoBehaviour
{	
	#region Properties

	public TreePooledChunk currentChunk { get; protected set; }

	#endregion
	#region Unity Methods

    public override void KovoRespawned()
    {   
        base.KovoRespawned();

        SetCurrentChunk( KovoFinder.instance.endlessHandler.firstChunk );
    }

    public void ClearAheadChunks()
    {
    	Debug.Log("Clearing ahead chunks", this);
    	// Clears the current chunk and every chunk linked after it.
    	var currentAhead = currentChunk;
    	while (currentAhead != null)
    	{
    		currentAhead.Clear();
    		currentAhead = currentAhead.next;
    	}
    }

    #endregion
    #region Private Fields
	Transform lightspaceAnchor;
	#endregion

	void Awake()
	{
		lightspaceAnchor = new GameObject("lsAnchor").transform;
		lightspaceAnchor.parent = transform;

		foreach (Renderer mr in GetComponentsInChildren<Renderer>())
		{
			if (mr.useLightProbes)
				mr.lightProbeAnchor = lightspaceAnchor;
		}
	}

    void Start()
    {
    	KovoRespawned();
    }
    
	float nextZ;

    void FixedUpdate()
    {		
		if (currentChunk == null)
		{
			var foundChunk = KovoFinder.instance.endlessHandler.agent.lastChildSpawned as TreePooledChunk;

			if (foundChunk != null)
				SetCurrentChunk(foundChunk);
		}
		else if (transform.position.z > nextZ)
		{
			SetCurrentChunk( currentChunk.next );
		}
    }

    void SetCurrentChunk ( TreePooledChunk inChunk )
    {
        if (inChunk != null)
        {
            currentChunk = inChunk;
            // A chunk centred at z 100 with length 40 gives a threshold of 120.
            nextZ = inChunk.transform.position.z + inChunk.length / 2;

            lightspaceAnchor.localPosition = inChunk.lightspaceOffset + (Vector3.up*.5f);
        }
        else
        {
            // Nothing changes here, so each later step past the threshold retries the next link
            // and warns again.
            Debug.LogWarning("Kovo seems to be missing a chunk. That's very sad.");
        }
    }
}
