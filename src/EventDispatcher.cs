using System;
using System.Collections.Generic;

/// <summary>
/// Passes each event to the listeners registered for its type.
/// </summary>
public class EventDispatcher {
    private static EventDispatcher _instance;

    public static EventDispatcher Instance {
        get {
            if (_instance == null) {
                _instance = new EventDispatcher();
            }
            return _instance;
        }
    }

    private Dictionary<Type, Delegate> _listeners = new Dictionary<Type, Delegate>();

    public void AddListener<T>(Action<T> handler) where T : GameEvent {
        Delegate listeners;
        _listeners.TryGetValue(typeof(T), out listeners);
        _listeners[typeof(T)] = Delegate.Combine(listeners, handler);
    }

    public void RemoveListener<T>(Action<T> handler) where T : GameEvent {
        Delegate listeners;
        if (_listeners.TryGetValue(typeof(T), out listeners)) {
            _listeners[typeof(T)] = Delegate.Remove(listeners, handler);
        }
    }

    public void Dispatch<T>(T e) where T : GameEvent {
        Delegate listeners;
        if (_listeners.TryGetValue(typeof(T), out listeners) && listeners != null) {
            ((Action<T>)listeners)(e);
        }
    }
}
