/*
 * Charge attack that fires a burst of waves in random directions taken from the Directions child's
 * children, with the burst's length and wave count set by the charge.
 */
using UnityEngine;
using System.Collections;

public class SequenceAttack : ChargeAttack {


    [SerializeField]
    private Transform[] _directions;

    void Start() {

        Transform directions = transform.FindChild("Directions");


        // This replaces whatever _directions held from serialization.
        _directions = new Transform[directions.childCount];

        for (int i = 0; i < directions.childCount; i++) {
            _directions[i] = directions.GetChild(i);
        }
    }

    public override void OnButtonReleased(PlayerController player) {

        var frac = (Time.time - _startChargeTime) / ChargeTime;
        frac = Mathf.Clamp(frac, _timeThreshold, 1);
        // Unlike in ChargeAttack, _charge holds the bare fraction, which ExecuteCoroutine turns
        // into a duration and a count.
        _charge = frac;

        StartCoroutine(ExecuteCoroutine(player));
    }

    protected override void Execute(PlayerController player, Vector3 spawnPos) {
        // This override skips OnWaveSpawned, the cooldown and the player notification, so each
        // wave keeps the prefab's LifeTime.
        var wave = Instantiate(Wave.gameObject, spawnPos, Quaternion.identity).GetComponent<Wave>();
        wave.Launch(GetRandomDirection().right);

        // The push goes along the facing direction, not backward as in ChargeAttack.
        player.Rigidbody.AddForce(player.Transform.right * _knockBack);
    }

    IEnumerator ExecuteCoroutine(PlayerController player) {
        var duration = _charge * 5;
        // A charge of 0.5 gives 2.5 seconds and 15 waves, one about every 0.17 s.
        var steps = Mathf.FloorToInt(_charge * 30);
        // The attack is not ready during the burst, and its cooldown counts from the burst's end.
        _shootTime = Time.time + duration;
        State = AttackState.COOLDOWN;
        var waitTime = duration / steps;
        for (int i = 0; i < steps; i++) {
            Execute(player, player.ShootingPoint.position);
            yield return new WaitForSeconds(waitTime);
        }

        // The player's charge visuals are reset only after the last wave.
        State = AttackState.COOLDOWN;
        player.OnCooldownStarted();
    }

    private Transform GetRandomDirection() {
        var index = Random.Range(0, _directions.Length);
        return _directions[index];
    }
}
