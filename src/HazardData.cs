using System;
using UnityEngine;

/// <summary>
/// A hazard that PopulateRandomSlots may place, with its Chance in percent.
/// </summary>
[Serializable]
public class HazardData {
    public float Chance;
    public GameObject Prefab;
}
