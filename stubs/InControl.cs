// Stand-in for the InControl input plug-in: the keys and pad controls that the host holds down are
// read into every action set once a frame by the engine stand-in's frame loop, before Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl {
    public enum Key {
        A, D, F, G, O, P, S, W, LeftArrow, RightArrow, UpArrow, DownArrow, Escape
    }

    public enum InputControlType {
        LeftStickLeft, LeftStickRight, LeftStickUp, LeftStickDown, DPadLeft, DPadRight, DPadUp, DPadDown, Action1, Action2, Action3
    }

    public class InputDevice {
        public bool IsAttached = true;
        public readonly HashSet<InputControlType> HeldControls = new HashSet<InputControlType>();

        public float Vibration { get; private set; }

        public void Vibrate(float intensity) => Vibration = intensity;

        public void StopVibration() => Vibration = 0;
    }

    public static class InputManager {
        /// <summary>The attached pads; the host adds them.</summary>
        public static readonly List<InputDevice> Devices = new List<InputDevice>();
        /// <summary>The keyboard: the keys the host holds down.</summary>
        public static readonly HashSet<Key> HeldKeys = new HashSet<Key>();
        internal static readonly List<PlayerActionSet> Sets = new List<PlayerActionSet>();

        internal static void Update() => Sets.ForEach(set => set.Update());
    }

    /// <summary>Updated every frame from when it is made until Destroy.</summary>
    public class PlayerActionSet {
        readonly List<PlayerAction> _actions = new List<PlayerAction>();

        public PlayerActionSet() {
            InputManager.Sets.Add(this);
        }

        /// <summary>With none, the set reads the keyboard alone.</summary>
        public InputDevice Device { get; set; }

        protected PlayerAction CreatePlayerAction(string name) {
            var action = new PlayerAction();
            _actions.Add(action);
            return action;
        }

        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negative, PlayerAction positive) => new PlayerOneAxisAction(negative, positive);

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction left, PlayerAction right, PlayerAction down, PlayerAction up) => new PlayerTwoAxisAction(left, right, down, up);

        public void Destroy() => InputManager.Sets.Remove(this);

        internal void Update() => _actions.ForEach(action => action.Update(Device));
    }

    public class PlayerAction {
        readonly List<Key> _keys = new List<Key>();
        readonly List<InputControlType> _controls = new List<InputControlType>();
        bool _wasPressed;

        public bool IsPressed { get; private set; }
        public bool WasPressed => IsPressed && !_wasPressed;
        public bool HasChanged => IsPressed != _wasPressed;
        public float Value => IsPressed ? 1 : 0;

        public void AddDefaultBinding(Key key) => _keys.Add(key);

        public void AddDefaultBinding(InputControlType control) => _controls.Add(control);

        public void ClearBindings() {
            _keys.Clear();
            _controls.Clear();
        }

        internal void Update(InputDevice device) {
            _wasPressed = IsPressed;
            IsPressed = _keys.Any(InputManager.HeldKeys.Contains) || device != null && _controls.Any(device.HeldControls.Contains);
        }
    }

    public class PlayerOneAxisAction {
        readonly PlayerAction _negative, _positive;

        internal PlayerOneAxisAction(PlayerAction negative, PlayerAction positive) {
            _negative = negative;
            _positive = positive;
        }

        public float StateThreshold { get; set; }
        public float Value => _positive.Value - _negative.Value;

        public static implicit operator float(PlayerOneAxisAction action) => action.Value;
    }

    public class PlayerTwoAxisAction {
        readonly PlayerAction _left, _right, _down, _up;

        internal PlayerTwoAxisAction(PlayerAction left, PlayerAction right, PlayerAction down, PlayerAction up) {
            _left = left;
            _right = right;
            _down = down;
            _up = up;
        }

        public float X => _right.Value - _left.Value;
        public float Y => _up.Value - _down.Value;
    }

    /// <summary>
    /// Writes to the console what it would send to the selected UI element when its actions are
    /// newly pressed.
    /// </summary>
    public class InControlInputModule : MonoBehaviour {
        public PlayerAction SubmitAction;
        public PlayerAction CancelAction;
        public PlayerTwoAxisAction MoveAction;
        Vector3 _move;

        void Update() {
            if (SubmitAction != null && SubmitAction.WasPressed) {
                Console.WriteLine("Submit");
            }
            if (CancelAction != null && CancelAction.WasPressed) {
                Console.WriteLine("Cancel");
            }
            var move = MoveAction == null ? Vector3.zero : new Vector3(MoveAction.X, MoveAction.Y);
            if (move.magnitude > 0 && (move - _move).magnitude > 0) {
                Console.WriteLine("Move " + move.x + ", " + move.y);
            }
            _move = move;
        }
    }
}
