/*
 * Maps string keys to objects through weak references, so a cached value can be reclaimed by the
 * garbage collector at any time and then reads back as null.
 */
using System;
using System.Collections.Generic;


namespace Dorrarex.jalvotra.Model
{
    class ModelCache
    {
        private Dictionary<string, WeakReference> Buffer = new Dictionary<string, WeakReference>();
        public object this[string key]
        {
            get
            {
                WeakReference r;
                // A collected target reads as null, the same as a missing key.
                if (Buffer.TryGetValue(key, out r) && r.IsAlive)
                    return r.Target;
                else
                    return null;
            }
            set
            {
                WeakReference r;
                // An existing entry's WeakReference is reused instead of adding a new one.
                if (Buffer.TryGetValue(key, out r)) r.Target = value;
                else Buffer.Add(key, new WeakReference(value));
            }
        }
        public void Remove(string key)
        {
            Buffer.Remove(key);
        }
    }
}
