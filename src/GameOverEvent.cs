/*
 * Game event carrying the number of the winning player.
 */
using UnityEngine;

class GameOverEvent : GameEvent {
    public GameOverEvent(GameObject owner, int winner) : base(owner) {
        Winner = winner;
    }

    public int Winner {
        get;
        private set;
    }
}
