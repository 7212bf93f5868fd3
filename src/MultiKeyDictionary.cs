/*
 * Dictionary of dictionaries keyed by two keys: reading the indexer with an unknown outer key adds
 * and returns an empty inner dictionary, while the two-key ContainsKey only checks and never adds.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // The hiding indexer only applies through a MultiKeyDictionary-typed reference;
            // through a base Dictionary reference the original indexer runs.
            if (!this.ContainsKey(key))
            {
                base.Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> tmp;
            base.TryGetValue(key, out tmp);
            return tmp;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> tmp;
        base.TryGetValue(key1, out tmp);
        // A missing outer key leaves tmp null, so this returns false without creating an entry.
        if (tmp == null) return false;
        return tmp.ContainsKey(key2);
    }

}
