using System.Collections.Generic;

/// <summary>
/// The single-member Remove of Pool, the counterpart of Add.
/// </summary>
public partial class Pool<T> {
  /// <summary>
  /// Takes the member out of the queue wherever it stands, keeping the order of the others, and
  /// tells it it has left the pool, the same notice it gets when handed out by next.
  /// </summary>
  public virtual void Remove(T inMember) {
    Queue<T> kept = new Queue<T>(defaultSize);
    bool removed = false;
    foreach (T member in members) {
      if (!removed && EqualityComparer<T>.Default.Equals(member, inMember)) {
        removed = true;
      } else {
        kept.Enqueue(member);
      }
    }
    members = kept;
    inMember.RemovedFromPool();
  }
}
