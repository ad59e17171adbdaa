using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Serialization
{
    /// <summary>
    /// Dictionary that the save (BinaryFormatter and Json) can store; the serialization constructor
    /// is what lets a saved game load again.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary()
        {
        }

        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
