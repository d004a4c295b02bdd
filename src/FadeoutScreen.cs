using System.Collections.Generic;

/// <summary>
/// The full-screen fade behind the open panels, one layer per panel that pushed it: each layer sits
/// at the depth its panel passes, and popping uncovers the layer below; with no layer left nothing
/// is darkened. Kept as state only: nothing draws it.
/// </summary>
public static class FadeoutScreen
{
	static Stack<int> mDepths = new Stack<int>();

	public static void Push(int pDepth)
	{
		mDepths.Push(pDepth);
	}

	/// <summary>
	/// A pop with no layer left does nothing.
	/// </summary>
	public static void Pop()
	{
		if (mDepths.Count > 0)
		{
			mDepths.Pop();
		}
	}
}
