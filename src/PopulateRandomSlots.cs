/*
 * At Start it fills randomly chosen child slots with hazards picked by weighted chance, using each
 * slot at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;

using UnityEngine;

public class PopulateRandomSlots : MonoBehaviour {

    public HazardData[] Hazards;
    public int MinObjects;
    public int MaxObjects;

    // Use this for initialization
    void Start() {

        // The integer overload excludes MaxObjects, so Min 2 and Max 5 spawn 2 to 4 objects.
        var objectsToSpawn = Random.Range(MinObjects, MaxObjects);

        Hazards = Hazards.OrderBy(item => item.Chance).ToArray();

        List<Transform> availableSlots = new List<Transform>();

        for (int i = 0; i < transform.childCount; i++) {
            availableSlots.Add(transform.GetChild(i));
        }

        for (int i = 0; i < objectsToSpawn; i++) {
            var slot = Random.Range(0, availableSlots.Count);

            int hazard = -1;
            var val = Random.Range(0f, 100f);

            float total = 0;
            for (int j = 0; j < Hazards.Length; j++) {
                // Chances act as percent slices of a 0 to 100 roll: sorted chances 20, 30 and 50
                // give totals 20, 50 and 100, so a roll of 35 picks index 1.
                total += Hazards[j].Chance;
                if (val < total) {
                    hazard = j;
                    break;
                }
            }

            Instantiate(Hazards[hazard].Prefab, availableSlots[slot].position, Quaternion.identity);
            availableSlots.RemoveAt(slot);
        }


    }
}
