/*
 * Pooled subchunk with its own length and a padding length that TreeContainer.Tick scales and adds
 * to the gap after it; offsets move its lit children's light-probe anchors.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Pools/Subchunk")]
public class TreePooledSubchunk : TreePooledAbstract
{
	public override float length { get { return subchunkLength; } }
	public override float padLength { get { return paddedLength; } }

	public SubchunkLitChild[] litChildren { get; protected set; }

	[SerializeField] private float subchunkLength = 10.0f;
	[SerializeField] private float paddedLength = 0.0f;

	private const float SUBCHUNK_RECOVERY_DELAY = 122.88f; 

	protected override void Awake()
	{
		base.Awake();

		litChildren = GetComponentsInChildren<SubchunkLitChild>();
	}

	public override void PostRemovedFromPool(float inTotalUnits)
	{
		base.PostRemovedFromPool(inTotalUnits);
		
		recoveryTime = inTotalUnits + SUBCHUNK_RECOVERY_DELAY;
	}

	public override void ApplyOffsets(Vector3 inOffset)
	{
		OffsetLitChildren(inOffset);
	}

	private void OffsetLitChildren(Vector3 inOffset)
	{
		for (int i = 0; i < litChildren.Length; i++)
		{
			// Example: a child at (0,0,50) with offset (1,0,0) and lsOffset 0.5 gets its anchor at
			// (1,0.5,50).
			litChildren[i].anchor.position =   
			litChildren[i].transform.position + inOffset + Vector3.up * litChildren[i].lsOffset; 
		}
	}
}
