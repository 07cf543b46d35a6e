/*
 * Keeps one lazily created instance per persister type, so every caller asking for the same T gets
 * the same object; SaveAll flushes PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using Norvelix.Core;
using UnityEngine;

namespace Norvelix.Serialization
{
    public class GamePersisters : GameSystem
    {
        Dictionary<Type, object> m_persisters = new Dictionary<Type, object>();

        public T GetPersister<T>() where T : new()
        {
            if (!m_persisters.ContainsKey(typeof(T)))
            {
                m_persisters[typeof(T)] = new T();
            }
            return (T)m_persisters[typeof(T)];
        }

        public void SaveAll()
        {
            PlayerPrefs.Save();
        }
    }
}
