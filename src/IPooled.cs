/// <summary>
/// Contract for pool members, notified when added to or removed from a pool and able to return
/// themselves.
/// </summary>
public interface IPooled<T> where T : IPooled<T>
{
	void AddedToPool(IPool<T> inPool);

	void RemovedFromPool();

	void ReturnToPool();
}
