/*
 * Charge attack that throws a projectile instead of firing a wave directly; the throw strength
 * follows the charge, and when the projectile expires a wave spawns where it lies.
 */
using UnityEngine;
using DG.Tweening;

public class ProjectileAttack : ChargeAttack {
    public AttackProjectile Projectile;

    [SerializeField]
    private float _throwStrength;



    public override void OnButtonReleased(PlayerController player) {
        var frac = (Time.time - _startChargeTime) / ChargeTime;
        frac = Mathf.Clamp(frac, _timeThreshold, 1);
        var projectile = Instantiate(Projectile, player.ShootingPoint.position, Quaternion.identity);
        projectile.transform.right = player.ShootingPoint.right;

        projectile.Throw(player, _throwStrength * frac, ExecuteProjectile);
        // Cooldown and visual reset start at the throw, without the knockback that ChargeAttack
        // applies.
        _shootTime = Time.time;

        State = AttackState.COOLDOWN;
        player.OnCooldownStarted();
    }


    public void ExecuteProjectile(PlayerController player, Vector3 spawnPos) {
        var wave = Instantiate(Wave.gameObject, spawnPos, Quaternion.identity).GetComponent<Wave>();
        OnWaveSpawned(wave);
        // A destroyed player evaluates as false here, so the wave then launches with a zero
        // direction.
        wave.Launch(player?player.Transform.right:Vector3.zero, Ease.OutQuint);
    }
}
