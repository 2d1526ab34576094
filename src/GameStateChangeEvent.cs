/*
 * Game event carrying the state GameManager has just switched to.
 */
using UnityEngine;

class GameStateChangeEvent : GameEvent {
    public GameStateChangeEvent(GameObject owner, GameState newState) : base(owner) {
        NewState = newState;
    }

    public GameState NewState {
        get;
        private set;
    }
}
