/*
 * Player hub: it caches its components, builds input and an ActiveState machine at Start, runs the
 * machine each frame, caps speed in physics steps, and drives the charge, cooldown and death
 * effects that attacks and hazards call into.
 */
using UnityEngine;

using InControl;
using DG.Tweening;

public class PlayerController : MonoBehaviour {
    public PlayerStats Stats;
    public PlayerActions InputActions;
    public BaseAttack AttackReference;

    [SerializeField]
    [Range(1, 2)]
    public int Number = 1;

    public BaseAttack AttackInstance { get; private set; }
    public Transform Transform { get; private set; }
    public Rigidbody2D Rigidbody { get; private set; }
    public Transform ShootingPoint { get; private set; }
    public PlayerSoundManager SoundManager { get; private set; }

    public float _initialScale;

    private float _radius;
    private StateMachine _stateMachine;

    private SpriteRenderer _spriteRenderer;

    private Tweener _chargeTween, _shakeTween;

    void Awake() {
        Transform = GetComponent<Transform>();
        Rigidbody = GetComponent<Rigidbody2D>();
        _radius = GetComponent<CircleCollider2D>().radius;
        ShootingPoint = Transform.FindChild("ShootingPoint");
        _spriteRenderer = Transform.GetComponentInChildren<SpriteRenderer>();
        SoundManager = GetComponent<PlayerSoundManager>();
    }

    void Start() {
        InputActions = new PlayerActions(Number);

        _stateMachine = new StateMachine();
        _stateMachine.ChangeState(new ActiveState(this));
        // The attack becomes a child of ShootingPoint, so it follows the player's turns.
        AttackInstance = Instantiate(AttackReference, ShootingPoint.position, Quaternion.identity, ShootingPoint);
        AttackInstance.transform.right = ShootingPoint.right;
        // Only the x scale is kept, and the scale tweens set all axes from it.
        _initialScale = Transform.localScale.x;
    }

    void Update() {
        _stateMachine.Update();
    }

    void FixedUpdate() {
        // With MaxSpeed 5, a velocity of (6,8) has magnitude 10 and is rescaled to (3,4).
        if (Rigidbody.velocity.magnitude > Stats.MaxSpeed) {
            Rigidbody.velocity = Rigidbody.velocity.normalized * Stats.MaxSpeed;
        }
    }

    public void OnWaveCollision(float pushStrength, Vector3 wavePosition) {
        // The push goes from the wave's center through this player's center.
        Vector3 normal = (Transform.position - wavePosition).normalized;
        // A player at (3,0) hit by a wave at (1,0) is pushed along +x with the full strength,
        // whatever the distance.
        Rigidbody.AddForce(normal * pushStrength);
    }

    public void OnChargeStarted() {
        // The cast requires AttackInstance to be a ChargeAttack, which ChargingState ensures.
        float chargeTime = ((ChargeAttack)AttackInstance).ChargeTime;
        _chargeTween = Transform.DOScale(_initialScale * 1.2f, chargeTime)
        .OnComplete(() => {
            // The shake tween is created once and then resumed on later charges.
            if (_shakeTween == null) {
                _shakeTween = _spriteRenderer.transform.DOShakePosition(1, 0.09f, 100, 90, false, false)
                    .SetLoops(-1, LoopType.Restart)
                    .SetEase(Ease.Linear);
            } else {
                _shakeTween.Play();
            }

            InputActions.VibrateDevice(0.35f);
        });
    }

    public void OnCooldownStarted() {
        _chargeTween.Pause();
        _chargeTween.Kill(false);
        _shakeTween.Pause();
        // The shake offsets the sprite, so the sprite is moved back to its local origin.
        _spriteRenderer.transform.DOLocalMove(Vector3.zero, 0.1f, false)
            .SetEase(Ease.Linear);
        _chargeTween = Transform.DOScale(Vector3.one * _initialScale, 0.25f)
            .SetEase(Ease.OutElastic);

        InputActions.StopDeviceVibration();
    }

    public void Die() {
        _chargeTween.Kill(false);
        _shakeTween.Kill(false);
        // The winner is the other player: player 1 dying reports 2, and player 2 dying reports 1.
        EventDispatcher.Instance.Dispatch(new GameOverEvent(gameObject, Number == 1 ? 2 : 1));
        Rigidbody.velocity = Vector3.zero;
        SoundManager.PlayPopSound();
        Destroy(gameObject);


    }
}
