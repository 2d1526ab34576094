using System;

/// <summary>
/// A struct, so that a spawned wave's SetDuration changes that wave alone and never its prefab.
/// </summary>
[Serializable]
public struct WaveParameters {
    public float LifeTime;
    public float Speed;
    public float FinalScale;
}
