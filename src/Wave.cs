/*
 * Expanding wave driven by tweens: Launch slows it to a stop, grows and fades it, and decays its
 * push strength to zero over LifeTime before destroying it, while player triggers read the current
 * strength.
 */
using UnityEngine;
using DG.Tweening;

public class Wave : MonoBehaviour {
    public const float STRENGTH_PER_SECOND = 50f;

    public WaveParameters Parameters;

    private float _currentStrength;

    private Rigidbody2D _rigidbody;

    private void Awake() {
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    void Start() {
        // Strength is 50 per second of life, so a 0.6 s wave starts at 30.
        _currentStrength = Parameters.LifeTime * STRENGTH_PER_SECOND;

    }

    public void SetDuration(float duration) {
        Parameters.LifeTime = duration;
        _currentStrength = Parameters.LifeTime * STRENGTH_PER_SECOND;
    }

    public void Launch(Vector3 direction, Ease scaleEasing = Ease.OutQuad) {
        transform.right = direction;

        float currentSpeed = Parameters.Speed;

        // The setter writes the velocity along the facing, so speed eases from Parameters.Speed
        // down to zero.
        DOTween.To(() => currentSpeed, x => _rigidbody.velocity = transform.right * x, 0, Parameters.LifeTime)
            .SetEase(Ease.OutQuad);
        transform.DOScale(Parameters.FinalScale, Parameters.LifeTime)
            .SetEase(scaleEasing);

        var sprite = transform.FindChild("Sprite");
        if (sprite != null) {
            sprite.GetComponent<SpriteRenderer>().DOFade(0, Parameters.LifeTime)
                .SetEase(scaleEasing);
        }

        // Strength uses the scale easing, so a player touched early is pushed harder than one
        // touched late.
        DOTween.To(() => _currentStrength, x => _currentStrength = x, 0, Parameters.LifeTime)
            .SetEase(scaleEasing)
            .OnComplete(() => {
                Destroy(gameObject);
            });
    }


    private void OnTriggerEnter2D(Collider2D other) {
        // Only players are pushed; other triggers, such as another wave, are ignored.
        PlayerController player = other.GetComponent<PlayerController>();
        if (player != null) {
            player.OnWaveCollision(_currentStrength, transform.position);
        }
    }
}
