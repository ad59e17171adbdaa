/*
 * Routes string-keyed messages to registered IMessageHandler objects. AddListener adds a handler
 * to a route's list once, and EmitMessage calls the route's handlers in registration order with up
 * to three untyped arguments. The Remove methods take handlers out again. One lazily created
 * instance holds the route table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageManager
{
    private static MessageManager _instance;
    public static MessageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MessageManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Lists stay in the table after removals empty them; a route with no handlers emits nothing.
    /// </summary>
    Dictionary<string, ArrayList> handlerLists = new Dictionary<string, ArrayList>();
    public void AddListener(string route, IMessageHandler handler)
    {
        if (handlerLists == null)
            return;

        if (handlerLists.ContainsKey(route))
        {
            ArrayList handlerlist = handlerLists[route];
            // IndexOf compares with Equals, so a handler registered twice on one route is stored
            // once.
            if (handlerlist.IndexOf(handler) == -1)
            {
                handlerlist.Add(handler);
            }
        }
        else
        {
            ArrayList handlerlist = new ArrayList();
            handlerlist.Add(handler);
            handlerLists.Add(route, handlerlist);
        }
    }

    public void RemoveListener(string route, IMessageHandler handler)
    {
        if (handlerLists == null)
            return;

        if (handlerLists.ContainsKey(route))
        {
            ArrayList handlerlist = handlerLists[route];
            if (handlerlist.IndexOf(handler) != -1)
            {
                handlerlist.Remove(handler);
            }
        }
    }

    /// <summary>
    /// Takes the handler off every route, so no route keeps calling it once it goes away.
    /// </summary>
    public void RemoveListenerAll(IMessageHandler handler)
    {
        if (handlerLists == null)
            return;

        foreach (KeyValuePair<string, ArrayList> kvp in handlerLists)
        {
            kvp.Value.Remove(handler);
        }
    }

    public void EmitMessage(string route, object msg0 = null, object msg1 = null, object msg2 = null)
    {
        if (handlerLists == null)
            return;

        if (handlerLists.ContainsKey(route))
        {
            foreach (IMessageHandler basicService in handlerLists[route])
            {
                // A throwing handler is logged and the remaining handlers still run.
                try
                {
                    basicService.MessageCallbackHandler(route, msg0, msg1, msg2);
                } catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }

}

public interface IMessageHandler
{
    /// <summary>
    /// The message parameter receives the route name.
    /// </summary>
    void MessageCallbackHandler(string message, object msg0 = null, object msg1 = null, object msg2 = null);
}
