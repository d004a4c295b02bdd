/*
 * A pool whose members come out in an order chosen by an IRandomizer, which RandomHelper builds
 * from the given RandomType. Members are told when they enter or leave the pool, and subclasses
 * can override TryRefill to supply members when it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomPool<T> : IPool<T> where T : IPooled<T> {
  private int defaultSize;
  private RandomType randomType;
  private IRandomizer<T> _randomizer;

  public RandomPool(string inName, int inSize, RandomType inType) {
    name = inName;
    defaultSize = inSize;
    randomType = inType;
  }

  public string name { get; protected set; }
  private IRandomizer<T> randomizer {
    get {
      return _randomizer ??
        (_randomizer = RandomHelper.Make<T>(randomType, defaultSize));
    }
    set {
      _randomizer = value;
    }
  }

  public virtual T next {
    get {
      if (randomizer.GetCount() > 0 || TryRefill()) {
        T member = randomizer.GetNext();
        // Removing the drawn member means it cannot be returned again until it is added back.
        randomizer.Remove(member);
        member.RemovedFromPool();
        return member;
      } else {
        Debug.LogWarning("Warning! Pool '" + name + "' is exhausted!");
        return default(T);
      }
    }
  }

  public virtual bool TryRefill() {
    return false;
  }

  public void Add(T inMember) {
    randomizer.Add(inMember);
    inMember.AddedToPool(this);
  }

  public void Add(IEnumerable<T> inMembers) {
    foreach (var member in inMembers) {
      Add(member);
    }
  }

  public void Remove(T inMember) {
    randomizer.Remove(inMember);
    inMember.RemovedFromPool();
  }

  public void Remove(IEnumerable<T> inMembers) {
    foreach (var member in inMembers) {
      Remove(member);
    }
  }
}
