/*
 * Projectile for ProjectileAttack: Throw pushes it along the thrower's shooting direction, and two
 * seconds later it reports its position through the callback and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System;

public class AttackProjectile : MonoBehaviour {
    [SerializeField]
    private float _speed;

    public void Throw(PlayerController thrower, float strength, Action<PlayerController, Vector3> callback) {
        GetComponent<Rigidbody2D>().AddForce(thrower.ShootingPoint.right * strength);
        StartCoroutine(DestroyProjectile(thrower, callback));
    }

    IEnumerator DestroyProjectile(PlayerController thrower, Action<PlayerController, Vector3> callback) {
        yield return new WaitForSeconds(2);
        callback(thrower, transform.position);
        Destroy(gameObject);
    }
}
