/*
 * Shares one pool of lists per element type for reuse. Released lists are cleared on return, so
 * callers must not keep using a list after passing it to Release.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    internal static class ListPool<T>
    {
        // Object pool to avoid allocations.
        private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());
    
        public static List<T> Get()
        {
            return s_ListPool.Get();
        }
    
        public static void Release(List<T> toRelease)
        {
            s_ListPool.Release(toRelease);
        }
    }
}
