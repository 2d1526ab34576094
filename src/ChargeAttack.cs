/*
 * Attack charged by holding the button: the press records the start time and starts the player's
 * charge visuals, and the release fires a wave sized by the hold and pushes the player backward.
 */
using UnityEngine;

public class ChargeAttack : BaseAttack {
    public float ChargeTime;
    [SerializeField]
    [Range(0, 1)]
    protected float _timeThreshold;
    [SerializeField]
    protected float _knockBack;

    protected float _startChargeTime;

    protected float _charge;

    public override void OnButtonPressed(PlayerController player) {
        player.OnChargeStarted();
        StartCharging();
    }

    public virtual void OnButtonReleased(PlayerController player) {
        Execute(player, player.ShootingPoint.position);
        player.Rigidbody.AddForce(-player.Transform.right * _knockBack);
    }

    protected override void OnWaveSpawned(Wave wave) {
        //This updates the parameters of the wave to take into account the attack's charge.
        var frac = (Time.time - _startChargeTime) / ChargeTime;
        frac = Mathf.Clamp(frac, _timeThreshold, 1);
        _charge = frac * wave.Parameters.LifeTime;
        wave.SetDuration(_charge);

        _charge = 0;
    }

    public void StartCharging() {
        _startChargeTime = Time.time;
    }
}
