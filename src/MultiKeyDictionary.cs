/*
 * Maps each outer key to an inner dictionary, so values are reached by a pair of keys.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading an absent outer key adds and returns an empty inner dictionary rather than throwing.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    { get
        {
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }
            TryGetValue(key, out var result);
            return result;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        TryGetValue(key1, out var result);
        if (result == null)
        {
            return false;
        }
        return result.ContainsKey(key2);
    }
}
