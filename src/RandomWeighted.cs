using System;
using System.Collections.Generic;
using System.Linq;

public class RandomWeighted<T> : IRandomizer<T> {
	private int defaultSize;
    private List<IWeighted<T>> _nodes;
	protected List<IWeighted<T>> nodes { 
		get {
			if (_nodes == null) {
				_nodes = new List<IWeighted<T>>(defaultSize);
			}
			return _nodes;
		}
		set { _nodes = value; }
 	}
	
    private float total;
	private bool bDirty = true;
	
	public RandomWeighted(int inSize) {
		defaultSize = inSize;
	}

    public T GetNext() {
        if (IsDirty()) Rebuild();

        float ran = UnityEngine.Random.value * total;
        float acc = 0f;

        foreach (IWeighted<T> n in nodes)
        {
            acc += n.GetWeight();
            if (acc > ran) return n.GetWeighted();
        }

        return default(T);
    }

    public void BuildFrom(IEnumerable<T> inValues) {
        nodes = new List<IWeighted<T>>();
        foreach (T t in inValues) {
            Add(t);
        }
        Rebuild();
    }

    private bool IsDirty() {
        if (bDirty) return true;
        foreach (IWeighted<T> n in nodes) {
            if (n.IsWeightDirty()) return true;
        }
        return false;
    }

    public void Rebuild() {
        total = 0f;
        foreach (IWeighted<T> n in nodes) {
            total += n.GetWeight();
            n.SetWeightDirty(false);
        }
		bDirty = false;
    }

    private IWeighted<T> ForceWeighted(T inValue) {
        return (inValue as IWeighted<T>) ?? Weighted<T>.Create(inValue);
    }

    public void Add(T inValue) {
        nodes.Add(ForceWeighted(inValue));
        bDirty = true;
    }

    public void Remove(T inValue) {
        if (inValue is IWeighted<T>) {
            nodes.Remove(inValue as IWeighted<T>);
        } else {
            for (int i = nodes.Count - 1; i >= 0; i--) {
                if (nodes[i].GetWeighted().Equals(inValue)) nodes.RemoveAt(i);
            }
        }
        bDirty = true;
    }

    public bool Contains(T inValue) {
        if (inValue is IWeighted<T>) {
            return nodes.Contains(inValue as IWeighted<T>);
        }
        bool bFound = false;
        nodes.ForEach(n => bFound = bFound || n.GetWeighted().Equals(inValue));
        return bFound;
    }
	
	public int GetCount() {
		return nodes.Count;
	}
}
