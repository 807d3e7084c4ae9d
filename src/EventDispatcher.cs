/*
 * Routes game events by EventID. Listeners register an Action<object> for an ID, and PostEvent
 * calls the combined delegate with the posted parameter. The extension methods let any
 * MonoBehaviour register or post through Current, which creates the dispatcher on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EventFramework
{
    public enum EventID
    {
        OnTriggerStars,
        OnClickRocket,
        OnClickBoomb,
        OnClickPower,
        OnTriggerScore
    }

    /// <summary>
    /// Passes each posted event to its listeners. It is made in the scene on first use, so the
    /// listeners go away with their scene.
    /// </summary>
    public class EventDispatcher : Singleton<EventDispatcher>
    {
        /// <summary>
        /// Holds one multicast delegate per event; each registration adds to it, and no method of
        /// this class removes one.
        /// </summary>
        private Dictionary<EventID, Action<object>> listeners = new Dictionary<EventID, Action<object>>();

        public static EventDispatcher Current
        {
            get
            {
                if (Instance == null)
                {
                    instance = new GameObject("EventDispatcher").AddComponent<EventDispatcher>();
                }
                return instance;
            }
        }

        public void RegisterListener(EventID eventID, Action<object> callback)
        {
            if (this.listeners.ContainsKey(eventID))
            {
                // Registering the same callback twice makes it run twice for each post.
                this.listeners[eventID] += callback;
            }
            else
            {
                this.listeners.Add(eventID, callback);
            }
        }

        public void PostEvent(EventID eventID, object param)
        {
            Action<object> callback;
            // An event with no listeners is ignored; param is passed on as it is, so listeners
            // cast it, for example to int for OnTriggerScore.
            if (this.listeners.TryGetValue(eventID, out callback))
            {
                callback(param);
            }
        }
    }

    public static class EventDispatcherExtension
    {
        public static void RegisterListener(this MonoBehaviour listener, EventID eventID, Action<object> callback)
        {
            // The listener argument only makes this an extension call; just the callback is
            // stored.
            EventDispatcher.Current.RegisterListener(eventID, callback);
        }

        public static void PostEvent(this MonoBehaviour sender, EventID eventID, object param)
        {
            EventDispatcher.Current.PostEvent(eventID, param);
        }
    }
}
