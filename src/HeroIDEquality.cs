/*
 * Treats two Hero objects as equal when their IDs match, hashing by ID to agree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroIDEquality : IEqualityComparer<Hero>
{
    public bool Equals(Hero x, Hero y)
    {
        return x.ID.Equals(y.ID);
    }

    public int GetHashCode(Hero obj)
    {
        return obj.ID.GetHashCode();
    }
}
