/*
 * Two-level dictionary from an outer key to an inner dictionary whose indexer creates an empty
 * inner dictionary on first access instead of throwing.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<A, B, C> : Dictionary<A, Dictionary<B, C>>
{
    public new Dictionary<B, C> this[A a]
    {
        get
        {
            if (!ContainsKey(a))
            {
                Add(a, new Dictionary<B, C>());
            }

            Dictionary<B, C> result;
            TryGetValue(a, out result);
            return result;
        }
    }

    public bool ContainsKey(A a, B b)
    {
        Dictionary<B, C> result;
        TryGetValue(a, out result);
        // A missing outer key leaves result null; this check answers false without adding an
        // entry.
        if (result == null)
        {
            return false;
        }
        
        return result.ContainsKey(b);
    }
}
