/*
 * Holds the current player state; each update lets input choose the next state before the
 * time-based Update does, and ChangeState runs OnExit and OnEnter around the switch.
 */
using UnityEngine;


public class StateMachine {
    public BaseState CurrentState { get; private set; }
    public BaseState PreviousState { get; private set; }

    public void Update() {
        BaseState state = CurrentState.HandleInput();
        if (state != null) {
            ChangeState(state);
            return;
        }
        state = CurrentState.Update();
        if (state != null) {
            ChangeState(state);
            return;
        }
    }

    public void ChangeState(BaseState newState) {
        if (CurrentState != null) {
            // A new state of the same concrete type is rejected, so neither OnExit nor OnEnter
            // runs.
            if (newState.GetType() == CurrentState.GetType()) {
                Debug.LogWarning("Attempting to change state to the same state you're in (" + newState + ")!");
                return;
            }
        }

        // On the first change there is no state to exit.
        if(CurrentState!=null)
        CurrentState.OnExit();

        PreviousState = CurrentState;
        CurrentState = newState;

        CurrentState.OnEnter();
    }
}
