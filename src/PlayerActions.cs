/*
 * Per-player InControl action set: Left and Right combine into the Rotate axis, Move and Attack
 * are single buttons, and the constructor picks a gamepad and binds defaults by player number.
 */
using InControl;


public class PlayerActions : PlayerActionSet {

    public PlayerActions(int playerNumber) {
        Left = CreatePlayerAction("Move Left");
        Right = CreatePlayerAction("Move Right");
        Rotate = CreateOneAxisPlayerAction(Left, Right);
        // Rotate counts as pressed only when the axis magnitude goes above 0.2.
        Rotate.StateThreshold = 0.2f;
        Move = CreatePlayerAction("Jump");
        Attack = CreatePlayerAction("Interact");

        SetGamepad(playerNumber);

        SetDefaultValues(playerNumber);
    }

    public PlayerAction Left { get; private set; }
    public PlayerAction Right { get; private set; }
    public PlayerOneAxisAction Rotate { get; private set; }
    public PlayerAction Move { get; private set; }
    public PlayerAction Attack { get; private set; }

    private void SetGamepad(int playerNumber) {
        // Player 1 takes the first attached device; any other number skips the first attached
        // device and takes the second, so with two pads player 2 gets the second, and with one pad
        // it gets none.
        bool usedFirstGamepad = false;
        foreach (var gamepad in InputManager.Devices) {
            if (gamepad.IsAttached) {
                //this is the first controller
                if (Device == null && playerNumber == 1) {
                    Device = gamepad;
                    break;
                } else {
                    if (!usedFirstGamepad) {
                        usedFirstGamepad = true;
                    } else {
                        if (Device == null) {
                            Device = gamepad;
                            break;
                        }
                    }
                }
            }
        }


    }



    public void VibrateDevice(float intensity) {
        // Without an assigned device, these vibration calls do nothing.
        if (Device != null) {
            Device.Vibrate(intensity);
        }
    }

    public void StopDeviceVibration() {
        if (Device != null) {
            Device.StopVibration();
        }
    }

    /// <summary>
    /// Each action is cleared before binding, so calling this again replaces the defaults instead
    /// of adding duplicates.
    /// </summary>
    public void SetDefaultValues(int playerNumber) {
        Left.ClearBindings();
        Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        Left.AddDefaultBinding(InputControlType.DPadLeft);
        // Player 1 uses A, D, F and G, and player 2 uses the arrows, P and O; both share the
        // stick, the D-pad, Action1 for Move and Action3 for Attack.
        Left.AddDefaultBinding(playerNumber == 1 ? Key.A : Key.LeftArrow);

        Right.ClearBindings();
        Right.AddDefaultBinding(InputControlType.LeftStickRight);
        Right.AddDefaultBinding(InputControlType.DPadRight);
        Right.AddDefaultBinding(playerNumber == 1 ? Key.D : Key.RightArrow);


        Move.ClearBindings();
        Move.AddDefaultBinding(InputControlType.Action1);
        Move.AddDefaultBinding(playerNumber == 1 ? Key.F : Key.P);

        Attack.ClearBindings();
        Attack.AddDefaultBinding(InputControlType.Action3);
        Attack.AddDefaultBinding(playerNumber == 1 ? Key.G : Key.O);
    }
}
