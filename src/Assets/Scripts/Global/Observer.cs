/*
 * Event bus: callbacks are kept per EventID on a lazily created singleton, and posting an event
 * calls each callback for that ID with the sender and an untyped parameter. The extension methods
 * route any MonoBehaviour through ObServer.Instance. An event's list is removed from the
 * dictionary once it becomes empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObServerDispatcher
{
    public class ObServer : MonoBehaviour
    {
        public static ObServer This;
        Dictionary<EventID, List<Action<Component, object>>> listener = new Dictionary<EventID, List<Action<Component, object>>>();


        /// <summary>
        /// On first access while This is null, a new GameObject holding the dispatcher is created;
        /// the setter ignores its value.
        /// </summary>
        public static ObServer Instance
        {
            get
            {
                if (This == null)
                {
                    GameObject GO = new GameObject();
                    GO.name = "Observer-Dispatcher";
                    This = GO.AddComponent<ObServer>();
                }
                return This;
            }
            set { }
        }


        /// <summary>
        /// An equal delegate (same method and target) that is already listed is logged by its
        /// method name and skipped, so one post never calls it twice.
        /// </summary>
        public void RegisterListener(EventID ev, Action<Component, object> callback)
        {
            if (listener.ContainsKey(ev))
            {
                List<Action<Component, object>> tmp = new List<Action<Component, object>>();
                listener.TryGetValue(ev, out tmp);
                if (tmp.Contains(callback))
                {
                    print("callback early added: "+callback.Method.Name);
                }
                else
                {
                    listener[ev].Add(callback);
                }
            }
            else
            {

                List<Action<Component, object>> newActions = new List<Action<Component, object>>();
                newActions.Add(callback);
                listener.Add(ev, newActions);

            }
        }

        public void PostEvent(EventID ev, Component sender, object param)
        {
            List<Action<Component, object>> actions = new List<Action<Component, object>>();
            if (listener.TryGetValue(ev, out actions))
            {
                // Loops over a copy so callbacks can add or remove listeners during dispatch; an
                // ev with no listeners does nothing.
                foreach (var action in actions.ToArray())
                {
                    try
                    {
                        action.Invoke(sender, param);
                    }
                    catch (Exception)
                    {
                        // A callback that throws is dropped and its exception swallowed, so later
                        // callbacks still run.
                        actions.Remove(action);
                        if(actions.Count == 0)
                        {
                            listener.Remove(ev);
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Removing a callback that was never registered does nothing; any exception is only
        /// printed.
        /// </summary>
        public void RemoveListener(EventID ev, Action<Component, object> callback)
        {

            try
            {
                List<Action<Component, object>> actions = new List<Action<Component, object>>();
                if (listener.TryGetValue(ev, out actions))
                {
                    if (actions.Contains(callback))
                    {
                        actions.Remove(callback);
                        if (actions.Count == 0)
                        {
                            listener.Remove(ev);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                print(e.Message);
            }

        }

    }

    public static class ObDispatcherExtension
    {
        /// <summary>
        /// The sender is ignored; the callback goes to the shared dispatcher, not to this object.
        /// </summary>
        public static void RegisterListener(this MonoBehaviour sender, EventID ev, Action<Component,object> callback)
        {
            ObServer.Instance.RegisterListener(ev, callback);
        }

        /// <summary>
        /// The calling MonoBehaviour becomes the sender Component that callbacks receive.
        /// </summary>
        public static void PostEvent(this MonoBehaviour sender, EventID ev, object param)
        {
            ObServer.Instance.PostEvent(ev,sender, param);
        }

        /// <summary>
        /// Posts with a null parameter.
        /// </summary>
        public static void PostEvent(this MonoBehaviour sender, EventID ev)
        {
            ObServer.Instance.PostEvent(ev, sender,null);
        }

        public static void RemoveListener(this MonoBehaviour sender, EventID ev, Action<Component, object> callback)
        {
            ObServer.Instance.RemoveListener(ev,  callback);
        }


    }

}
