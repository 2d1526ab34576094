/*
 * Kills any colliding object tagged Player through its Die method, which triggers game over.
 */
using UnityEngine;

public class KillPlayer : MonoBehaviour {

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag != "Player")
            return;


        PlayerController player = collision.gameObject.GetComponent<PlayerController>();

        player.Die();


    }
}
