/*
 * Level singleton that spawns both players at Start from prefab indexes stored in PlayerPrefs, the
 * second one turned 180 degrees and numbered 2.
 */
using UnityEngine;

public class GameLevel : MonoBehaviour {

    public static GameLevel Instance;
    public GameObject[] Characters;
    public Transform SpawnPoint1;
    public Transform SpawnPoint2;

    /// <summary>
    /// A second instance destroys its object and leaves Instance to the first.
    /// </summary>
    void Awake() {
        if (Instance != null) {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;

       

    }

    void OnDisable() {
        // Clearing only when this object is the instance lets a later GameLevel register itself.
        if (Instance == this) {
            Instance = null;
        }
    }

    void Start() {
        SpawnCharacters();
    }

    void Update() {

    }

    void SpawnCharacters() {

        var p1 = PlayerPrefs.GetInt("Player1");
        var p2 = PlayerPrefs.GetInt("Player2");

        Instantiate(Characters[p1], SpawnPoint1.position, Quaternion.identity);
        // Number is set after Instantiate but before the player's Start, which builds its input
        // from Number.
        Instantiate(Characters[p2], SpawnPoint2.position, Quaternion.Euler(0,0,180)).GetComponent<PlayerController>().Number = 2 ;
    }
}
