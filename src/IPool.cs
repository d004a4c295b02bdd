/*
 * Contract for a pool that exposes next, adds or removes members singly or in bulk, and reports
 * TryRefill.
 */
using System.Collections.Generic;

public interface IPool<T> where T : IPooled<T>
{
	T next { get; }

	void Add(T inMember);

	void Remove(T inMember);

	void Add(IEnumerable<T> inMembers);

	void Remove(IEnumerable<T> inMembers);

	bool TryRefill();
}
