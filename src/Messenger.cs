/*
 * Routes named messages to listeners through a static table that maps each message name to one
 * combined delegate. Adding a listener checks it first against MessageDefinition, then against the
 * delegate already stored, and then combines it in. Removing a listener subtracts it and drops the
 * entry once no listener is left. Broadcast looks the name up, casts the stored delegate to the
 * callback type that matches its own type arguments, invokes it, and does nothing when the name
 * has no entry. Cleanup clears every entry except names marked permanent.
 */
using System;
using System.Collections.Generic;

public static class Messenger
{
    /// <summary>
    /// Holds one entry per message name. The value is a multicast delegate of a single Callback
    /// type, and its listeners run in the order they were added.
    /// </summary>
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
    private static MessageDefinition _def = new MessageDefinition();
    /// <summary>
    /// Lists the names Cleanup keeps. Adding a name twice only creates a duplicate, which changes
    /// nothing.
    /// </summary>
    public static List<string> permanentMessages = new List<string>();

    public static void MarkAsPermanent(string eventType)
    {
        permanentMessages.Add(eventType);
    }

    /// <summary>
    /// Listeners of non-permanent names are dropped wholesale, without calling RemoveListener on
    /// them.
    /// </summary>
    public static void Cleanup()
    {
        // Keys are collected first and removed afterwards because a Dictionary cannot be modified
        // while it is being enumerated.
        List<string> messagesToRemove = new List<string>();

        foreach (KeyValuePair<string, Delegate> pair in eventTable)
        {
            bool wasFound = false;

            foreach (string message in permanentMessages)
            {
                if (pair.Key == message)
                {
                    wasFound = true;
                    break;
                }
            }

            if (!wasFound)
                messagesToRemove.Add(pair.Key);
        }

        foreach (string message in messagesToRemove)
        {
            eventTable.Remove(message);
        }
    }

    public static void PrintEventTable()
    {
        Log.Debug("\t\t\t=== MESSENGER PrintEventTable ===");

        foreach (KeyValuePair<string, Delegate> pair in eventTable)
        {
            // Concatenating pair.Value prints the delegate's type name, not its individual
            // handlers.
            Log.Debug("\t\t\t" + pair.Key + "\t\t" + pair.Value);
        }

        Log.Debug("\n");
    }

    public class BroadcastException : Exception
    {
        public BroadcastException(string msg)
            : base(msg)
        {
        }
    }

    public class ListenerException : Exception
    {
        public ListenerException(string msg)
            : base(msg)
        {
        }
    }
    ///////////////////////////////////////////
    // Helper methods
    ///////////////////////////////////////////
    public static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
    {
        // Creates a null entry so that the combine in AddListener always finds a key. Combining
        // null with a handler yields just that handler.
        if (!eventTable.ContainsKey(eventType))
        {
            eventTable.Add(eventType, null);
        }

        Delegate d = eventTable[eventType];
        // Keeps one delegate type per name. For example, adding a Callback<int> where a
        // Callback<int, string> is stored throws.
        if (d != null && d.GetType() != listenerBeingAdded.GetType())
        {
            throw new ListenerException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
        }
    }

    public static void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
    {
        // Removing from an unknown name, or from one whose stored delegate has another type,
        // throws ListenerException. Removing a handler that was never added under a known name
        // throws nothing, because subtraction leaves the delegate unchanged.
        if (eventTable.ContainsKey(eventType))
        {
            Delegate d = eventTable[eventType];
            if (d == null)
            {
                throw new ListenerException(string.Format("Attempting to remove listener with for event type \"{0}\" but current listener is null.", eventType));
            }
            else if (d.GetType() != listenerBeingRemoved.GetType())
            {
                throw new ListenerException(string.Format("Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}", eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
            }
        }
        else
        {
            throw new ListenerException(string.Format("Attempting to remove listener for type \"{0}\" but Messenger doesn't know about this event type.", eventType));
        }
    }

    public static void OnListenerRemoved(string eventType)
    {
        // Subtracting the last handler yields null. Removing the key here stops Broadcast from
        // finding a null entry, which it would report as a signature mismatch.
        if (eventTable[eventType] == null)
        {
            eventTable.Remove(eventType);
        }
    }

    public static void OnBroadcasting(string eventType)
    {
        if (!eventTable.ContainsKey(eventType))
        {
        }
    }

    /// <summary>
    /// Every Broadcast overload uses this when the stored delegate does not match the broadcaster's
    /// type arguments.
    /// </summary>
    public static BroadcastException CreateBroadcastSignatureException(string eventType)
    {
        return new BroadcastException(string.Format("Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventType));
    }
    

    ///////////////////////////////////////////
    // AddListener
    ///////////////////////////////////////////
    // No parameters
    public static void AddListener(string eventType, Callback handler)
    {
        AddListener0(eventType, handler);
    }

    public static void AddListener0(string eventType, Callback handler)
    {
        //Check whether the type is correct
        _def.CheckHandler(eventType, handler);

        // Add the event to the database if it doesn't already exist
        OnListenerAdding(eventType, handler);

        // This is delegate combination, so adding the same handler twice makes it run twice per
        // broadcast.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    // Single parameter
    public static void AddListener<T>(string eventType, Callback<T> handler)
    {
        AddListener1<T>(eventType, handler);
    }

    /// <summary>
    /// CheckHandler runs before OnListenerAdding, so a rejected handler leaves no empty entry
    /// behind in the table.
    /// </summary>
    public static void AddListener1<T>(string eventType, Callback<T> handler)
    {
        //Check whether the type is correct
        _def.CheckHandler(eventType, handler);

        // Add the event to the database if it doesn't already exist
        OnListenerAdding(eventType, handler);

        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    // Two parameters
    public static void AddListener<T, U>(string eventType, Callback<T, U> handler)
    {
        AddListener2<T, U>(eventType, handler);
    }

    public static void AddListener2<T, U>(string eventType, Callback<T, U> handler)
    {
        //Check whether the type is correct
        _def.CheckHandler(eventType, handler);

        // Add the event to the database if it doesn't already exist
        OnListenerAdding(eventType, handler);

        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }

    // Three parameters
    public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        AddListener3<T, U, V>(eventType, handler);
    }

    public static void AddListener3<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        //Check whether the type is correct
        _def.CheckHandler(eventType, handler);

        // Add the event to the database if it doesn't already exist
        OnListenerAdding(eventType, handler);

        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
    }

    ///////////////////////////////////////////
    // RemoveListener
    ///////////////////////////////////////////
    // No parameters
    public static void RemoveListener(string eventType, Callback handler)
    {
        RemoveListener0(eventType, handler);
    }

    public static void RemoveListener0(string eventType, Callback handler)
    {
        // Removal does no MessageDefinition check; it only compares the type of the stored
        // delegate.
        OnListenerRemoving(eventType, handler);
        // Subtraction removes the last matching occurrence of the handler, so one removal undoes
        // one of two identical adds.
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }

    // Single parameter
    public static void RemoveListener<T>(string eventType, Callback<T> handler)
    {
        RemoveListener1<T>(eventType, handler);
    }

    public static void RemoveListener1<T>(string eventType, Callback<T> handler)
    {
        OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }

    // Two parameters
    public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler)
    {
        RemoveListener2<T, U>(eventType, handler);
    }

    public static void RemoveListener2<T, U>(string eventType, Callback<T, U> handler)
    {
        OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }

    // Three parameters
    public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        RemoveListener3<T, U, V>(eventType, handler);
    }

    public static void RemoveListener3<T, U, V>(string eventType, Callback<T, U, V> handler)
    {
        OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
        OnListenerRemoved(eventType);
    }

    ///////////////////////////////////////////
    // Broadcast
    ///////////////////////////////////////////
    // No parameters
    public static void Broadcast(string eventType)
    {
        OnBroadcasting(eventType);

        Delegate d;
        // A name with no listeners is silently ignored rather than treated as an error.
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback callback = d as Callback;

            if (callback != null)
            {
                // A listener that throws stops the rest of the chain, and the exception reaches
                // the broadcaster.
                callback();
            }
            else
            {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }

    // Single parameter
    public static void Broadcast<T>(string eventType, T arg1)
    {
        OnBroadcasting(eventType);

        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // The cast needs the type argument to match exactly. Broadcast(name, 5) infers int, so
            // a Callback<long> listener makes it throw BroadcastException.
            Callback<T> callback = d as Callback<T>;

            if (callback != null)
            {
                callback(arg1);
            }
            else
            {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }

    // Two parameters
    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        OnBroadcasting(eventType);

        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback<T, U> callback = d as Callback<T, U>;
            
            if (callback != null)
            {
                callback(arg1, arg2);
            }
            else
            {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }

    // Three Parameters
    public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        OnBroadcasting(eventType);

        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback<T, U, V> callback = d as Callback<T, U, V>;
            
            if (callback != null)
            {
                callback(arg1, arg2, arg3);
            }
            else
            {
                throw CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
