/*
 * Shuffles any IList in place with a Fisher–Yates pass. The int Random.Range excludes count, so r
 * is always a valid index.
 */
using System.Collections.Generic;
using UnityEngine;
public static class IListExtensions
{
    public static void Shuffle<T>(this IList<T> ts)
    {
        var count = ts.Count;
        var last = count - 1;
        for (var i = 0; i < last; ++i)
        {
            var r = Random.Range(i, count);
            var tmp = ts[i];
            ts[i] = ts[r];
            ts[r] = tmp;
        }
    }
}
