/*
 * Dictionary shared by the transfer threads (thread -> its task): every member takes one lock.
 */
using System.Collections.Generic;

namespace Evlelia.CommonTools.FtpClientMvvm.Util
{
    /// <summary>
    /// Every member holds the lock for one call on the inner dictionary only, so a check followed
    /// by an action, such as ContainsKey then Add, takes the lock twice.
    /// </summary>
    public class SafeDictionary<TKey, TValue>
    {
        private readonly object _lock = new object();
        private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

        public TValue this[TKey key]
        {
            // The getter throws KeyNotFoundException for a missing key, as Dictionary does; the
            // setter adds or overwrites, while Add throws on a duplicate key.
            get { lock (_lock) { return _dictionary[key]; } }
            set { lock (_lock) { _dictionary[key] = value; } }
        }

        public int Count
        {
            get { lock (_lock) { return _dictionary.Count; } }
        }

        public void Add(TKey key, TValue value)
        {
            lock (_lock) { _dictionary.Add(key, value); }
        }

        public bool Remove(TKey key)
        {
            lock (_lock) { return _dictionary.Remove(key); }
        }

        public bool ContainsKey(TKey key)
        {
            lock (_lock) { return _dictionary.ContainsKey(key); }
        }
    }
}
