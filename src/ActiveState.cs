/*
 * Default player state: each frame it pushes and turns the player from input, and hands over to
 * ChargingState or FiringState when a ready attack is pressed.
 */
using UnityEngine;
using InControl;

public class ActiveState : BaseState {
    public ActiveState(PlayerController player) : base(player) {

    }

    public override void OnEnter() {

    }

    public override BaseState Update() {


        return null;
    }

    public override void OnExit() {

    }

    public override BaseState HandleInput() {

        //Moving logic
        bool pressed = controller.InputActions.Move.HasChanged && controller.InputActions.Move.IsPressed;
        if (pressed) {
            controller.Rigidbody.AddForce(controller.Transform.right * controller.Stats.MoveSpeed);
            controller.SoundManager.PlayMoveSound();
        }

        //Attack logic
        pressed = controller.InputActions.Attack.HasChanged && controller.InputActions.Attack.IsPressed;
        if (controller.AttackInstance.IsReady && pressed) {

            // ProjectileAttack and SequenceAttack pass this test as ChargeAttack subclasses;
            // returning here skips this frame's rotation.
            if (controller.AttackInstance is ChargeAttack)
                return new ChargingState(controller);
            if(controller.AttackInstance is InstantAttack)
                return new FiringState(controller);

            
        }

        if (controller.InputActions.Rotate != 0) {
            // Full Right gives an axis value of 1, so with TurnSpeed 3 the player turns by -3
            // degrees that frame.
            controller.Transform.Rotate(controller.Transform.forward, -controller.InputActions.Rotate.Value * controller.Stats.TurnSpeed);
        }

        return null;
    }
}
