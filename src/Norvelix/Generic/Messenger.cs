/*
 * Delivers events to observers by type. Observers are kept as plain objects in the order they were
 * added, and SendMessage passes an event only to those implementing IObserver of exactly T, the
 * type the event was sent as; an observer added twice is called twice. The attribute records a
 * source field name and a hide flag for the inspector.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Norvelix.Generic
{
    public interface IObserver<T>
    {
        void ReceiveMessage(T ev);
    }

    public class Messenger
    {
        List<object> m_observers = new List<object>();

        public void AddObserver<T>(IObserver<T> observer)
        {
            m_observers.Add(observer);
        }

        public void SendMessage<T>(T ev)
        {
            foreach (IObserver<T> observer in m_observers.OfType<IObserver<T>>())
            {
                observer.ReceiveMessage(ev);
            }
        }
    }

    // Its inspector drawer is editor code.
    public class ConditionalHideAttribute : PropertyAttribute
    {
        public string m_conditionalSourceField;
        public bool m_hideInInspector;

        public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
        {
            m_conditionalSourceField = conditionalSourceField;
            m_hideInInspector = hideInInspector;
        }
    }
}
