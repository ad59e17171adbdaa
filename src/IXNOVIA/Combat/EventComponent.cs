/*
 * Keeps event listeners per event name and calls them when an event fires. The enum overloads
 * convert EventTriggerType with ToString, so enum and string calls share the same lists. Each
 * handler is stored once per name, and handlers are called in reverse order of registration.
 */
using System.Collections.Generic;
namespace IXNOVIA.Combat
{
    public sealed class EventComponent : Component
    {
        private Dictionary<string, List<IEventHandler>> mListen = new Dictionary<string, List<IEventHandler>>();
        public void AddListener(string eventType, IEventHandler handler)
        {
            if (!mListen.ContainsKey(eventType))
            {
                mListen.Add(eventType, new List<IEventHandler>());
            }
            // Adding the same handler twice for a name has no effect.
            if (!mListen[eventType].Contains(handler))
            {
                mListen[eventType].Add(handler);
            }
        }
        public void AddListener(EventTriggerType eventType, IEventHandler handler)
        {
            AddListener(eventType.ToString(), handler);
        }

        public void RemoveListener(string eventType, IEventHandler handler)
        {
            if (mListen.ContainsKey(eventType))
            {
                mListen[eventType].Remove(handler);
            }
        }
        public void RemoveListener(EventTriggerType eventType, IEventHandler handler)
        {
            RemoveListener(eventType.ToString(), handler);
        }
        public void RemoveAllListener(IEventHandler handler)
        {
            // Removes the handler under every name; emptied lists stay in the dictionary.
            foreach (KeyValuePair<string, List<IEventHandler>> item in this.mListen)
            {
                item.Value.Remove(handler);
            }
        }

        public void TriggerEvent(string eventType,TriggerDataBase triggerData)
        {
            // An unknown name or an empty list does nothing.
            if (this.mListen.ContainsKey(eventType) && this.mListen[eventType].Count > 0)
            {
                // Walking backward lets a handler remove itself during dispatch without skipping
                // the rest, and handlers added meanwhile are not called until the next trigger.
                for (int i = this.mListen[eventType].Count - 1; i >= 0; --i)
                {
                    this.mListen[eventType][i].EventHandler(eventType, triggerData);
                }
                return;
            }
        }
        public void TriggerEvent(EventTriggerType eventTrigger, TriggerDataBase triggerData = null)
        {
            this.TriggerEvent(eventTrigger.ToString(), triggerData);
        }
    }
}
