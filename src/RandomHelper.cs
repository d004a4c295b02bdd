using System;
using UnityEngine;

public static class RandomHelper {
    public static IRandomizer<T> Make<T>(RandomType inType, int inSize) {
        switch (inType) {
            case RandomType.Simple: return new RandomSimple<T>(inSize);
            case RandomType.Bag: return new RandomBag<T>(inSize);
            case RandomType.Weighted: return new RandomWeighted<T>(inSize);
        }
        throw new NotSupportedException("Unsupported random type: " + inType);
    }
}
