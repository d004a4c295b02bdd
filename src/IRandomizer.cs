/*
 * Contract for a random picker built from a sequence, with GetNext, membership test, add, remove
 * and count.
 */
using System.Collections.Generic;

public interface IRandomizer<T>
{
	T GetNext();

	void BuildFrom(IEnumerable<T> inList);

	bool Contains(T inValue);

	void Add(T inValue);

	void Remove(T inValue);

	int GetCount();
}
