/*
 * Checks the edge rules behind the arena's jobs: state machine transitions, listener removal and
 * event type filtering, the cap on charge, ignoring attack input during cooldown, and a projectile
 * outliving its thrower.
 */
using System;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : ArenaTest {
    /// <summary>
    /// Minimal state whose HandleInput hands back Next and whose Update only counts calls, to show
    /// which of the two the machine runs.
    /// </summary>
    class InputState : BaseState {
        public BaseState Next;
        public int Updates;

        public InputState(BaseState next) : base(null) {
            Next = next;
        }

        public override void OnEnter() {
        }

        public override BaseState Update() {
            Updates++;
            return null;
        }

        public override void OnExit() {
        }

        public override BaseState HandleInput() {
            return Next;
        }
    }

    [Fact]
    public void StateMachineRefusesTheSameStateAndEntersInputStatesWithoutUpdate() {
        var player = Begin()[0];
        var machine = new StateMachine();
        var active = new ActiveState(player);
        machine.ChangeState(active);
        // A new ActiveState for the same player is refused too, so the first instance stays
        // current; sameness here is not reference identity.
        machine.ChangeState(new ActiveState(player));
        Assert.Same(active, machine.CurrentState);
        var input = new InputState(active);
        machine.ChangeState(input);
        // One Update moves to the state that HandleInput returns, and the input state's own Update
        // never runs.
        machine.Update();
        Assert.Same(active, machine.CurrentState);
        Assert.Equal(0, input.Updates);
    }

    [Fact]
    public void RemovedListenersAndOtherEventTypesHearNothing() {
        int heard = 0;
        Action<GameOverEvent> listener = e => heard++;
        EventDispatcher.Instance.AddListener(listener);
        // A GameStateChangeEvent does not reach a GameOverEvent listener. After removal the second
        // GameOverEvent goes unheard, leaving a count of one.
        EventDispatcher.Instance.Dispatch(new GameStateChangeEvent(null, GameState.INTRO));
        EventDispatcher.Instance.Dispatch(new GameOverEvent(null, 1));
        EventDispatcher.Instance.RemoveListener(listener);
        EventDispatcher.Instance.Dispatch(new GameOverEvent(null, 1));
        Assert.Equal(1, heard);
    }

    [Fact]
    public void ChargeBeyondChargeTimeIsClampedToTheFullWave() {
        var player = Begin(1)[0];
        // Seventy-five frames is three times the 25-frame charge used elsewhere, yet the wave gets
        // exactly the prefab lifetime.
        Hold(75, Key.G);
        Engine.RunFrames(1);
        Assert.Equal(player.AttackReference.Wave.Parameters.LifeTime, Live<Wave>().Single().Parameters.LifeTime);
    }

    [Fact]
    public void AttackKeyIsIgnoredDuringCooldown() {
        Begin();
        Hold(1, Key.G);
        // The second press lands during cooldown, so there is still only one wave.
        Hold(1);
        Hold(1, Key.G);
        Assert.Single(Live<Wave>());
    }

    [Fact]
    public void ProjectileOfADeadThrowerStillBursts() {
        var player = Begin(2)[0];
        Hold(10, Key.G);
        Engine.RunFrames(1);
        // The thrower dies on the frame after release; 110 frames later the projectile is gone and
        // has still burst into one wave.
        player.Die();
        Engine.RunFrames(110);
        Assert.Empty(Live<AttackProjectile>());
        Assert.Single(Live<Wave>());
    }
}
