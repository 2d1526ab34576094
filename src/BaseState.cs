/// <summary>
/// Base of the player's states; StateMachine calls OnEnter and OnExit on a change, and HandleInput
/// then Update every frame, each returning the state to change to or null.
/// </summary>
public abstract class BaseState {
    protected PlayerController controller;

    public BaseState(PlayerController player) {
        controller = player;
    }

    public abstract void OnEnter();

    public abstract BaseState Update();

    public abstract void OnExit();

    public abstract BaseState HandleInput();
}
