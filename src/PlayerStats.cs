using System;

[Serializable]
public class PlayerStats {
    public float MoveSpeed;
    public float TurnSpeed;
    public float MaxSpeed;
}
