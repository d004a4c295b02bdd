using System.Collections.Generic;

/// <summary>
/// A tree keyed by sequences of keys: each key of a sequence leads one level down, and the data
/// added under a sequence is kept at the node it ends on, so sequences sharing a prefix share
/// nodes. Children are kept in key order, so data collected under a prefix comes sorted by key.
/// Each node is itself a tree.
/// </summary>
public class PermutationTree<KeyType, DataType>
{
	SortedDictionary<KeyType, PermutationTree<KeyType, DataType>> mChildren = new SortedDictionary<KeyType, PermutationTree<KeyType, DataType>>();
	List<DataType> mData = new List<DataType>();

	public PermutationTree()
	{
	}

	/// <summary>
	/// Data added twice under one sequence is kept twice.
	/// </summary>
	public void Add(KeyType[] pKeys, DataType pData)
	{
		PermutationTree<KeyType, DataType> tNode = this;

		for (int i = 0; i < pKeys.Length; i++)
		{
			PermutationTree<KeyType, DataType> tChild;
			if (!tNode.mChildren.TryGetValue(pKeys[i], out tChild))
			{
				tChild = new PermutationTree<KeyType, DataType>();
				tNode.mChildren.Add(pKeys[i], tChild);
			}
			tNode = tChild;
		}

		tNode.mData.Add(pData);
	}

	/// <summary>
	/// The data added under exactly this sequence, in the order added; a new list, empty when there
	/// is none.
	/// </summary>
	public List<DataType> GetData(KeyType[] pKeys)
	{
		PermutationTree<KeyType, DataType> tNode = Find(pKeys);

		return tNode == null ? new List<DataType>() : new List<DataType>(tNode.mData);
	}

	/// <summary>
	/// The data added under this sequence and every longer sequence starting with it; with no keys,
	/// all the data in the tree. A new list, empty when there is none.
	/// </summary>
	public List<DataType> GetDataInChildren(params KeyType[] pKeys)
	{
		List<DataType> tData = new List<DataType>();
		PermutationTree<KeyType, DataType> tNode = Find(pKeys);

		if (tNode != null)
		{
			tNode.Collect(tData);
		}

		return tData;
	}

	/// <summary>
	/// The node the sequence ends on, or null when no data was added under it or below it.
	/// </summary>
	PermutationTree<KeyType, DataType> Find(KeyType[] pKeys)
	{
		PermutationTree<KeyType, DataType> tNode = this;

		for (int i = 0; i < pKeys.Length; i++)
		{
			if (!tNode.mChildren.TryGetValue(pKeys[i], out tNode))
			{
				return null;
			}
		}

		return tNode;
	}

	/// <summary>
	/// A node's own data comes before its children's.
	/// </summary>
	void Collect(List<DataType> pInto)
	{
		pInto.AddRange(mData);

		foreach (PermutationTree<KeyType, DataType> tChild in mChildren.Values)
		{
			tChild.Collect(pInto);
		}
	}
}
