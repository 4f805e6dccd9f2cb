using System;
using System.Collections.Generic;
using System.Linq;

namespace Trident.TypeRegistration
{
    /// <summary>
    /// Maps the key of each concrete AutoInstantiable type derived from T to that type, so an object
    /// can be created from the key read off a stream. The types are found in T's assembly.
    /// </summary>
    public class Registrar<K, T> where T : class, AutoInstantiable<K>
    {
        private readonly Dictionary<K, Type> types = new Dictionary<K, Type>();

        public Registrar()
        {
            foreach (var type in typeof(T).Assembly.GetTypes().Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
                types[((T)Activator.CreateInstance(type)).GetKey()] = type;
        }

        /// <summary>
        /// A new instance of the type registered under key, or null for an unregistered key.
        /// </summary>
        public T CreateObject(K key)
        {
            Type type;
            return types.TryGetValue(key, out type) ? (T)Activator.CreateInstance(type) : null;
        }
    }
}
