using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's arena and holds keys down, as the start does.</summary>
public abstract class ArenaTest {
    static ArenaTest() {
        Arena.Register();
    }

    protected ArenaTest() {
        InputManager.HeldKeys.Clear();
        InputManager.Devices.Clear();
    }

    protected static PlayerController[] Begin(int player1 = 0, int player2 = 0) {
        PlayerPrefs.SetInt("Player1", player1);
        PlayerPrefs.SetInt("Player2", player2);
        SceneManager.LoadScene(0);
        Engine.RunFrames(2);
        return Players();
    }

    protected static PlayerController[] Players() => Live<PlayerController>().OrderBy(p => p.Number).ToArray();

    protected static T[] Live<T>() => Engine.Live().OfType<T>().ToArray();

    /// <summary>The hazard prefab, of those PopulateRandomSlots places, that carries T.</summary>
    protected static GameObject HazardPrefab<T>() where T : Component {
        return Live<PopulateRandomSlots>().Single().Hazards.Select(h => h.Prefab).Single(h => h.GetComponent<T>() != null);
    }

    protected static void Hold(int frames, params Key[] keys) {
        InputManager.HeldKeys.UnionWith(keys);
        Engine.RunFrames(frames);
        InputManager.HeldKeys.Clear();
    }
}
