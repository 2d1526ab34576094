/*
 * Spins the object endlessly about z, each full turn taking a random 1.25 to 1.75 seconds at
 * constant speed.
 */
using UnityEngine;
using DG.Tweening;

public class RotateTween : MonoBehaviour {

    // Use this for initialization
    void Start() {
        transform.DORotate(Vector3.forward * 360, Random.Range(1.25f, 1.75f), RotateMode.FastBeyond360)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Incremental);

    }


}
