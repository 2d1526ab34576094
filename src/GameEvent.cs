using UnityEngine;

/// <summary>
/// Base of the events passed through the EventDispatcher; Owner is the object that raised it.
/// </summary>
public class GameEvent {
    public GameEvent(GameObject owner) {
        Owner = owner;
    }

    public GameObject Owner {
        get;
        private set;
    }
}
