/*
 * Base for attacks: Execute spawns and launches a Wave and starts a cooldown, and Update sets
 * READY again once Cooldown seconds have passed since _shootTime.
 */
using UnityEngine;

public abstract class BaseAttack : MonoBehaviour {
    public Wave Wave;
    public float Cooldown;


    public AttackState State;
    protected float _shootTime;

    public bool IsReady { get { return State == AttackState.READY; } }

    void Update() {
        // With Cooldown 1.5 and a shot at time 10, the attack becomes ready on the first frame
        // after time 11.5.
        if (!IsReady && Time.time - _shootTime > Cooldown) {
            State = AttackState.READY;
        }
    }

    public void SetDirection(Vector3 direction) {
        transform.right = direction;
    }

    protected virtual void Execute(PlayerController player, Vector3 spawnPos) {
        var wave = Instantiate(Wave.gameObject, spawnPos, Quaternion.identity).GetComponent<Wave>();
        // The hook runs before Launch, so a subclass can change the wave's LifeTime before Launch
        // reads it.
        OnWaveSpawned(wave);
        wave.Launch(player.Transform.right);
        _shootTime = Time.time;
        State = AttackState.COOLDOWN;

        player.OnCooldownStarted();
    }

    protected virtual void OnWaveSpawned(Wave wave) {

    }

    public abstract void OnButtonPressed(PlayerController player);
}
