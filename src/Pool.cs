/*
 * Holds pooled members in a FIFO queue and hands them out through next, telling each member when
 * it enters or leaves the pool. Subclasses can override TryRefill to supply members when the queue
 * is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Pool<T> : IPool<T> where T : IPooled<T> {
  private int defaultSize;
  private Queue<T> _members;

  public Pool(string inName, int inSize) {
    name = inName;
    defaultSize = inSize;
  }

  public string name { get; private set; }
  public int memberCount { get { return members.Count; } }
  private Queue<T> members {
    get {
      // Created on first use with defaultSize as its initial capacity, so memberCount on a fresh
      // pool is 0.
      return _members ?? (_members = new Queue<T>(defaultSize));
    }
    set {
      _members = value;
    }
  }

  public virtual T next {
    get {
      if (members.Count > 0 || TryRefill()) {
        T result = members.Dequeue();
        result.RemovedFromPool();
        return result;
      } else {
        Debug.LogWarning("Pool exhausted: " + name);
        // Returned when the queue is empty and TryRefill fails, so callers must handle the default
        // value.
        return default(T);
      }
    }
  }

  public virtual bool TryRefill() {
    return false;
  }

  public virtual void Add(T inMember) {
    members.Enqueue(inMember);
    inMember.AddedToPool(this);
  }

  public void Add(IEnumerable<T> inMembers) {
    foreach (var member in inMembers) {
      Add(member);
    }
  }

  public void Remove(IEnumerable<T> inMembers) {
    foreach (var member in inMembers) {
      Remove(member);
    }
  }
}
