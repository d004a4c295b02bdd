using UnityEngine;

public class Weighted<T> : ScriptableObject, IWeighted<T> {
	private T dude;
	private float weight = 1.0f;
    private bool bDirty;
	
	public T GetWeighted() {
		return dude;
	}

	public float GetWeight() {
		return weight;
	}

    public void SetWeight(float inWeight) {
        if (inWeight != weight) {
            weight = inWeight;
            bDirty = true;
        }
    }

    public bool IsWeightDirty() {
        return bDirty;
    }

    public void SetWeightDirty(bool inDirty) {
        bDirty = inDirty;
    }
	
	public static Weighted<T> Create(T inValue) {
		Weighted<T> w = ScriptableObject.CreateInstance(typeof(Weighted<T>)) as Weighted<T>;
		w.dude = inValue;
		return w;
	}
}
