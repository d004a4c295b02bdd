using System;
using System.Collections.Generic;

public class RandomSimple<T> : IRandomizer<T> {
	private int defaultSize;
    private List<T> _values;
	protected List<T> values {
		get {
			if (_values == null) {
				_values = new List<T>(defaultSize);
			}
			return _values;
		}
		set { _values = value; }
	}
	
	public RandomSimple(int inSize) {
		defaultSize = inSize;
	}

    public T GetNext() {
        if (values.Count > 0) return values[UnityEngine.Random.Range(0, values.Count)];
        return default(T);
    }

    public void BuildFrom(IEnumerable<T> inValues) {
        values = new List<T>(inValues);
    }

    public void Add(T inValue) {
        values.Add(inValue);
    }

    public void Remove(T inValue) {
        values.Remove(inValue);
    }

    public bool Contains(T inValue) {
        return values.Contains(inValue);
    }
	
	public int GetCount() {
		return values.Count;
	}
}
