public enum AttackState {
    READY,
    COOLDOWN
}
