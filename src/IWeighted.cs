/// <summary>
/// Contract for an item carrying a float weight, its weighted value and a dirty flag.
/// </summary>
public interface IWeighted<T>
{
	float GetWeight();

	T GetWeighted();

	void SetWeight(float inWeight);

	bool IsWeightDirty();

	void SetWeightDirty(bool inDirty);
}
