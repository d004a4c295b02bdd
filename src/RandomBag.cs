using System;
using System.Collections.Generic;

public class RandomBag<T> : IRandomizer<T> {
	private int defaultSize;
    private List<T> _baseValues;
	private List<T> baseValues {
		get {
			if (_baseValues == null) {
				_baseValues = new List<T>(defaultSize);
			}
			return _baseValues;
		}
		set { _baseValues = value; }
	}
    private List<T> _values;
	private List<T> values {
		get {
			if (_values == null) {
				_values = new List<T>();
			}
			return _values;
		}
		set { _values = value; }
	}
	
	public RandomBag(int inSize) {
		defaultSize = inSize;
	}

    public T GetNext() {
        if (values != null && values.Count > 0) {
            int i = UnityEngine.Random.Range(0, values.Count);
			T result = values[i];
            values.RemoveAt(i);
            return result;
        }
        if (baseValues.Count > 0)
        {
            Refill();
            return GetNext();
        }
        return default(T);
    }

    public void BuildFrom(IEnumerable<T> inValues) {
        baseValues = new List<T>(inValues);
        Refill();
    }

    public void Refill() {
        values = new List<T>(baseValues);
    }

    public void Add(T inValue) {
    	AddInactive(inValue);
		AddActive(inValue);
    }
	
	public void Remove(T inValue) {
		RemoveInactive(inValue);
		RemoveActive(inValue);
	}

    public bool Contains(T inValue) {
        return ContainsInactive(inValue) || ContainsActive(inValue);
    }
	
	public void AddInactive(T inValue) {
		baseValues.Add(inValue);
	}
	
	public void RemoveInactive(T inValue) {
		baseValues.Remove(inValue);
	}
	
	public bool ContainsInactive(T inValue) {
		return baseValues.Contains(inValue);
	}
	
	public void AddActive(T inValue) {
		values.Add(inValue);
	}
	
	public void RemoveActive(T inValue) {
		values.Remove(inValue);
	}
	
	public bool ContainsActive(T inValue) {
		return values.Contains(inValue);
	}
	
	public int GetCount() {
		return baseValues.Count;
	}
}
