/*
 * Maps a T1 key to an inner dictionary of T2 to T3 values and adds a test for whether both keys
 * are present.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public MultiKeyDictionary()
    {
    }

    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading a missing outer key adds an empty inner dictionary, so the getter never
            // returns null but does grow the outer dictionary.
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> result;
            TryGetValue(key, out result);
            return result;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> test;
        this.TryGetValue(key1, out test);
        if (test == null)
        {
            return false;
        }
        else
        {
            return (test.ContainsKey(key2));
        }
    }
}
