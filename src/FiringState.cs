/*
 * State for an InstantAttack: entering fires the attack, input is ignored, and Update returns to
 * ActiveState once _duration seconds have passed.
 */
using UnityEngine;
using InControl;

public class FiringState : BaseState {

    float _enterTime;
    float _duration;
    public FiringState(PlayerController player, float duration = 0) : base(player) {
        _duration = duration;
    }

    public override void OnEnter() {
        controller.AttackInstance.OnButtonPressed(controller);
        _enterTime = Time.time;
    }

    public override BaseState Update() {

        // With the default duration of zero this is true on the first later frame, since Time.time
        // does not change within one frame.
        if(Time.time-_enterTime>_duration)
        return new ActiveState(controller);

       

        return null;
    }

    public override void OnExit() {

    }

    public override BaseState HandleInput() {

       

        return null;
    }
}
