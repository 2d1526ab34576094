/*
 * Attack that fires a single wave from the shooting point on each press.
 */
using UnityEngine;

public class InstantAttack : BaseAttack {
    public override void OnButtonPressed(PlayerController player) {
        Execute(player, player.ShootingPoint.position);
    }
}
