/*
 * Drives the arena through whole rounds, one fact per gameplay job. Each test starts a round with
 * chosen character indices, holds keys or pad controls for counted frames, then checks positions,
 * velocities, attack states, spawned waves, events and printed sound lines. Many checks are split
 * across two RunFrames calls to pin down the exact frame on which a change must happen. Tests that
 * touch shared statics, such as EventDispatcher listeners or Console output, restore them before
 * asserting.
 */
using System;
using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, through the arena the start builds.</summary>
public class JobTests : ArenaTest {
    /// <summary>
    /// Tolerance for float comparisons of directions, speeds, lifetimes and scales.
    /// </summary>
    const float Near = 1e-3f;

    [Fact]
    public void RoundStartPlacesChosenCharactersAndHazards() {
        // Character 1 for the first player and 3 for the second; the asserts below show these
        // indices map to ChargeAttack and SequenceAttack.
        var players = Begin(1, 3);
        var level = Live<GameLevel>().Single();
        Assert.IsType<ChargeAttack>(players[0].AttackInstance);
        Assert.IsType<SequenceAttack>(players[1].AttackInstance);
        Assert.Equal(level.SpawnPoint1.position.ToString(), players[0].transform.position.ToString());
        Assert.Equal(level.SpawnPoint2.position.ToString(), players[1].transform.position.ToString());
        Assert.Equal(2, players[1].Number);
        // The second player starts facing negative x.
        Assert.Equal(-1, players[1].transform.right.x, Near);

        var slots = Live<PopulateRandomSlots>().Single();
        var slotPositions = Enumerable.Range(0, slots.transform.childCount).Select(i => slots.transform.GetChild(i).position.ToString()).ToList();
        var hazards = Engine.Live().Where(c => c is KillPlayer || c is BounceOncollisionWithPlayer).Select(c => c.transform.position.ToString()).ToList();
        // The upper bound is MaxObjects minus one, so MaxObjects is treated as exclusive. Distinct
        // positions that all lie on slot positions mean no slot holds two hazards.
        Assert.InRange(hazards.Count, slots.MinObjects, slots.MaxObjects - 1);
        Assert.Equal(hazards.Count, hazards.Distinct().Count());
        Assert.All(hazards, h => Assert.Contains(h, slotPositions));
    }

    [Fact]
    public void TurnKeyTurnsClockwiseByTurnSpeed() {
        var player = Begin()[0];
        Hold(10, Key.D);
        // Expected heading after 10 frames of D: TurnSpeed degrees per frame, negated because the
        // turn is clockwise, then converted to radians. With TurnSpeed 5 that is -50 degrees, so
        // right becomes about (0.643, -0.766).
        var angle = 10 * -player.Stats.TurnSpeed * Math.PI / 180;
        Assert.Equal((float)Math.Cos(angle), player.transform.right.x, Near);
        Assert.Equal((float)Math.Sin(angle), player.transform.right.y, Near);
    }

    [Fact]
    public void DashPushesOncePerPressUpToMaxSpeed() {
        var player = Begin()[0];
        Hold(5, Key.F);
        // Five frames of F give only one push of MoveSpeed times Engine.Step, so holding the key
        // does not repeat it.
        Assert.Equal(player.Stats.MoveSpeed * Engine.Step, player.Rigidbody.velocity.x, Near);
        // Three more release-and-press pairs follow; the final speed equals MaxSpeed, so the extra
        // pushes are capped rather than summed.
        for (int i = 0; i < 3; i++) {
            Hold(1);
            Hold(1, Key.F);
        }
        Engine.RunFrames(1);
        Assert.Equal(player.Stats.MaxSpeed, player.Rigidbody.velocity.magnitude, Near);
    }

    [Fact]
    public void InstantAttackFiresAWaveThenCoolsDown() {
        var attack = Begin()[0].AttackInstance;
        Hold(1, Key.G);
        Assert.Single(Live<Wave>());
        // The press frame plus 24 frames still leaves the attack cooling down, and three more
        // return it to READY.
        Engine.RunFrames(24);
        Assert.Equal(AttackState.COOLDOWN, attack.State);
        Engine.RunFrames(3);
        Assert.Equal(AttackState.READY, attack.State);
    }

    [Fact]
    public void ChargeAttackScalesTheWaveAndKnocksBack() {
        var player = Begin(1)[0];
        // Holding G for 25 frames charges the attack and swells the player's scale past 1.1.
        Hold(25, Key.G);
        Assert.True(player.transform.localScale.x > 1.1f);
        Engine.RunFrames(1);
        var prefab = player.AttackReference.Wave;
        // On the frame after release the wave spawns with half the prefab's lifetime, which is 0.5
        // given the prefab lifetime of 1 checked next.
        Assert.Equal(prefab.Parameters.LifeTime * 0.5f, Live<Wave>().Single().Parameters.LifeTime, Near);
        Assert.Equal(1, prefab.Parameters.LifeTime);
        // Releasing the charge kicks the player toward negative x.
        Assert.True(player.Rigidbody.velocity.x < 0);
        Engine.RunFrames(20);
        // Twenty frames later the scale is back to 1.
        Assert.Equal(1, player.transform.localScale.x, Near);

        // A tap charges up to the threshold set on the prefab.
        Engine.RunFrames(10);
        Hold(1, Key.G);
        Engine.RunFrames(1);
        // With a prefab lifetime of 1, the tap's wave lives 0.2.
        Assert.Equal(prefab.Parameters.LifeTime * 0.2f, Live<Wave>().Single().Parameters.LifeTime, Near);
    }

    [Fact]
    public void ProjectileBurstsIntoAWaveTwoSecondsLater() {
        Begin(2);
        // Character 2 throws a projectile when the charge is released, and it exists from the
        // frame after release.
        Hold(50, Key.G);
        Engine.RunFrames(1);
        var projectile = Live<AttackProjectile>().Single();
        Engine.RunFrames(99);
        // A UnityEngine.Object converts to false once destroyed, so these checks bracket the
        // burst: the projectile is alive after 99 frames and gone on the 100th.
        Assert.True(projectile);
        Assert.Empty(Live<Wave>());
        Engine.RunFrames(1);
        Assert.False(projectile);
        // The wave appears where the destroyed projectile last stood.
        Assert.Equal(projectile.transform.position.ToString(), Live<Wave>().Single().transform.position.ToString());
    }

    [Fact]
    public void SequenceAttackFiresChargeTimesThirtyWavesThenCoolsDown() {
        var player = Begin(3)[0];
        Hold(26, Key.G);
        Engine.RunFrames(1);
        var released = Time.time;
        // A set keeps each wave once, since waves stay live across many frames of the loop.
        var waves = new System.Collections.Generic.HashSet<Wave>(Live<Wave>());
        // Runs until the attack is READY again, with 200 frames as a cap so that a stuck state
        // ends the loop instead of running forever.
        for (int frame = 1; player.AttackInstance.State != AttackState.READY && frame < 200; frame++) {
            // A second charge during the burst starts no second burst.
            Hold(1, frame > 10 && frame < 40 ? new[] { Key.G } : new Key[0]);
            waves.UnionWith(Live<Wave>());
        }
        Assert.Equal(15, waves.Count);
        // The burst plus cooldown lasts between 3.1 and 3.2 seconds of game time after release.
        Assert.InRange(Time.time - released, 3.1f, 3.2f);
    }

    [Fact]
    public void WavePushesAPlayerAwayAndIsDestroyed() {
        var players = Begin();
        // Puts the second player at (0.5, 0), within reach of the wave.
        players[1].transform.position = new Vector3(0.5f, 0);
        // A bumper beside the player does not turn the push.
        UnityEngine.Object.Instantiate(HazardPrefab<BounceOncollisionWithPlayer>(), new Vector3(0.5f, -0.85f), Quaternion.identity);
        Hold(1, Key.G);
        Engine.RunFrames(30);
        // After 30 frames the push is purely along positive x, with no y part from the bumper.
        Assert.True(players[1].Rigidbody.velocity.x > 0);
        Assert.Equal(0, players[1].Rigidbody.velocity.y, Near);
        Engine.RunFrames(25);
        // Twenty-five frames later every wave is gone.
        Assert.Empty(Live<Wave>());
    }

    [Fact]
    public void HazardsSpinKillAndPunch() {
        var player = Begin()[0];
        var spinner = UnityEngine.Object.Instantiate(HazardPrefab<KillPlayer>(), new Vector3(0, 8), Quaternion.identity);
        var bumper = UnityEngine.Object.Instantiate(HazardPrefab<BounceOncollisionWithPlayer>(), player.transform.position + new Vector3(0, 0.9f), Quaternion.identity);
        // A StringWriter captures the sound lines the engine prints. The finally block restores
        // the old writer so that a failed assert cannot leave output redirected for later tests.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try {
            Engine.RunFrames(2);
            // Two frames after contact, the bumper's scale has moved away from 1.
            Assert.NotEqual(1, bumper.transform.localScale.x);
            // Steps the player away for one frame and then back. The single Bump line asserted
            // below shows the return plays no second bump.
            player.transform.position += new Vector3(0, -1);
            Engine.RunFrames(1);
            player.transform.position += new Vector3(0, 1);
            Engine.RunFrames(20);
            Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("sound Bump"));
            Assert.Equal(1, bumper.transform.localScale.x, Near);

            // The spinner's heading must move measurably over 100 frames.
            var before = spinner.transform.right;
            Engine.RunFrames(100);
            Assert.True((spinner.transform.right - before).magnitude > 0.01f);
            // Touching the spinner kills the player, destroying it and printing Pop.
            player.transform.position = spinner.transform.position + new Vector3(0.9f, 0);
            Engine.RunFrames(1);
        } finally {
            Console.SetOut(console);
        }
        Assert.False(player);
        Assert.Contains("sound Pop", output.ToString());
    }

    [Fact]
    public void DeathNamesTheWinnerAndReloadsTheArena() {
        var players = Begin();
        int winner = 0;
        // The listener records the winner and is removed before asserting, so it cannot outlive
        // the test.
        Action<GameOverEvent> listener = e => winner = e.Winner;
        EventDispatcher.Instance.AddListener(listener);
        players[1].Die();
        EventDispatcher.Instance.RemoveListener(listener);
        // Player 2 died, so player 1 wins.
        Assert.Equal(1, winner);
        // Through 149 frames only the survivor is live. Within two more frames the scene reloads
        // with two fresh players, and the old survivor is destroyed.
        Engine.RunFrames(149);
        Assert.Equal(new[] { players[0] }, Players());
        Engine.RunFrames(2);
        Assert.Equal(2, Players().Length);
        Assert.False(players[0]);
    }

    [Fact]
    public void GameManagerDispatchesItsStateOnStart() {
        GameStateChangeEvent change = null;
        Action<GameStateChangeEvent> listener = e => change = e;
        // The listener is added before Begin so that the dispatch made while the round starts is
        // caught.
        EventDispatcher.Instance.AddListener(listener);
        Begin();
        EventDispatcher.Instance.RemoveListener(listener);
        Assert.Equal(GameState.GAMEPLAY, change.NewState);
    }

    [Fact]
    public void MenuControlsReachTheInputModule() {
        Begin();
        var module = Live<InControlInputModule>().Single();
        // P, Escape and the left arrow drive submit, cancel and horizontal move on the menu input
        // module.
        Hold(1, Key.P);
        Assert.True(module.SubmitAction.IsPressed);
        Hold(1, Key.Escape);
        Assert.True(module.CancelAction.IsPressed);
        Hold(1, Key.LeftArrow);
        Assert.Equal(-1, module.MoveAction.X);
    }

    [Fact]
    public void PadsGoToPlayersInOrderAndVibrateAtFullCharge() {
        // Pads added before the round go to players in list order. The constructor clears Devices,
        // so these are the only pads.
        var pads = new[] { new InputDevice(), new InputDevice() };
        InputManager.Devices.AddRange(pads);
        var players = Begin(1);
        Assert.Same(pads[0], players[0].InputActions.Device);
        Assert.Same(pads[1], players[1].InputActions.Device);
        // Holding Action3 for 55 frames charges character 1's attack and sets vibration to 0.35;
        // releasing it drops vibration to 0 on the next frame.
        pads[0].HeldControls.Add(InputControlType.Action3);
        Engine.RunFrames(55);
        Assert.Equal(0.35f, pads[0].Vibration);
        pads[0].HeldControls.Clear();
        Engine.RunFrames(1);
        Assert.Equal(0, pads[0].Vibration);

        // With one pad left, the next round gives the second player no device.
        InputManager.Devices.Remove(pads[1]);
        Assert.Null(Begin()[1].InputActions.Device);
    }
}
