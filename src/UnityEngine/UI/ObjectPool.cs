using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps released objects for reuse. Get hands out a kept object, or a new one when none is
    /// kept; the optional actions run on every Get and Release.
    /// </summary>
    internal class ObjectPool<T> where T : new()
    {
        private readonly Stack<T> _free = new Stack<T>();
        private readonly Action<T> _onGet;
        private readonly Action<T> _onRelease;

        public ObjectPool(Action<T> actionOnGet, Action<T> actionOnRelease)
        {
            _onGet = actionOnGet;
            _onRelease = actionOnRelease;
        }

        public T Get()
        {
            T item = _free.Count > 0 ? _free.Pop() : new T();
            if (_onGet != null)
                _onGet(item);
            return item;
        }

        public void Release(T item)
        {
            if (_onRelease != null)
                _onRelease(item);
            _free.Push(item);
        }
    }
}
