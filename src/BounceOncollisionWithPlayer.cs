/*
 * On a collision it plays Sound and gives a short scale punch; while the punch runs, further
 * collisions are ignored, sound included.
 */
using UnityEngine;
using DG.Tweening;

public class BounceOncollisionWithPlayer : MonoBehaviour {
    public InAudioNode Sound;
    private bool tweening = false;

    void OnCollisionEnter2D(Collision2D collision) {
        if (tweening)
            return;

        InAudio.Play(gameObject, Sound);

        tweening = true;

        transform.DOPunchScale(Vector3.one * 0.1f, 0.25f, 20, 1)
        .OnComplete(() => {
            tweening = false;
        });
        

    }
}
