/*
 * Gives a renderer that uses light probes an anchor transform, which TreePooledSubchunk later
 * moves to shift where probes are sampled.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Pools/Subchunk Lit Child")]
public class SubchunkLitChild : MonoBehaviour 
{
	private const string ANCHOR_NAME = "lsAnchor";

	public float lsOffset = 0.5f;

	public Transform anchor { get; protected set; }
	
	public void Reset()
	{
		Renderer ren = renderer;

		if (ren.useLightProbes)
		{
			if (ren.lightProbeAnchor != null)
				anchor = ren.lightProbeAnchor;
			else
			if (anchor == null)
			{
				// With no renderer anchor and none of its own, creates a child at local zero and
				// hands it to the renderer.
				anchor = new GameObject(ANCHOR_NAME).transform;
				ren.lightProbeAnchor = anchor;
				anchor.parent = transform;
				anchor.localPosition = Vector3.zero;
			}
			
		}
		else
			Debug.LogWarning(string.Format("SubchunkLitChild attached to '{0}', but renderer doesn't use light probes", name), gameObject);
	}

	void Awake()
	{
		if (anchor == null)
			Reset();

	}
}
