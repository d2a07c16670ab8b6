/*
 * A string-keyed publish and subscribe hub held in one lazily created instance. Listeners are
 * stored per event name in the order added, and Emit calls them in that order with the given
 * payload. EmitOnce calls them and then drops every listener for that name.
 */
using System;
using System.Collections.Generic;

public class EventBus
{
    private EventBus()
    {

    }
    static EventBus _instance;
    public static EventBus GetInstance()
    {
        if (_instance == null)
        {
            _instance = new EventBus();
        }
        return _instance;
    }
    readonly Dictionary<string, List<Action<object>>> _dic = new Dictionary<string, List<Action<object>>>();

    public void Emit(string eventName, object eventData = null)
    {
        if (_dic.ContainsKey(eventName))
        {
            // Null entries are skipped; a listener that adds or removes listeners for this same
            // event while it runs makes List.ForEach throw.
            _dic[eventName].ForEach(x => x?.Invoke(eventData));
        }
    }

    public void EmitOnce(string eventName, object eventData = null)
    {
        if (_dic.ContainsKey(eventName))
        {
            _dic[eventName].ForEach(x => x?.Invoke(eventData));
            RemoveAllListener(eventName);
        }
    }

    public void AddOnceListener(string eventName, Action<object> listener)
    {
        if (!_dic.ContainsKey(eventName))
        {
            _dic.Add(eventName, new List<Action<object>>());
        }

        // Unlike AddListener, this skips a delegate already in the list; the delegate stays
        // registered after events fire.
        if (!_dic[eventName].Contains(listener))
        {
            _dic[eventName].Add(listener);
        }
    }

    public void AddListener(string eventName, Action<object> listener)
    {
        if (!_dic.ContainsKey(eventName))
        {
            _dic.Add(eventName, new List<Action<object>>());
        }

        // Duplicates are allowed, so adding the same delegate twice makes it run twice per emit.
        _dic[eventName].Add(listener);
    }

    public void RemoveListener(string eventName, Action<object> listener)
    {
        if (_dic.ContainsKey(eventName))
        {
            _dic[eventName].Remove(listener);
        }
    }

    public void RemoveAllListener(string eventName)
    {
        if (_dic.ContainsKey(eventName))
        {
            _dic.Remove(eventName);
        }
    }
}
