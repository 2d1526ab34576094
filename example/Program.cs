using System;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part on the stand-ins in stubs/. The arguments are the two
/// character indexes; each input line "FRAMES [KEY ...]" holds those keys down for FRAMES frames.
/// </summary>
public class Program {
    public static void Main(string[] args) {
        // Stands for the character selection screen, which is not part of these scripts.
        PlayerPrefs.SetInt("Player1", args.Length > 0 ? int.Parse(args[0]) : 0);
        PlayerPrefs.SetInt("Player2", args.Length > 1 ? int.Parse(args[1]) : 0);
        Arena.Register();
        SceneManager.LoadScene(0);
        Engine.RunFrames(1);

        string line;
        while ((line = Console.ReadLine()) != null) {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames;
            if (words.Length == 0 || !int.TryParse(words[0], out frames)) {
                Console.WriteLine("error: a line is FRAMES [KEY ...]: " + line);
                continue;
            }
            var unknown = words.Skip(1).FirstOrDefault(w => !Enum.IsDefined(typeof(Key), w));
            if (unknown != null) {
                Console.WriteLine("error: unknown key " + unknown + "; keys: " + string.Join(" ", Enum.GetNames(typeof(Key))));
                continue;
            }
            InputManager.HeldKeys.Clear();
            InputManager.HeldKeys.UnionWith(words.Skip(1).Select(Enum.Parse<Key>));
            Engine.RunFrames(frames);
            Print();
        }
    }

    static void Print() {
        Console.WriteLine(FormattableString.Invariant($"time {Time.time:F2}"));
        foreach (var body in Engine.Live().OfType<Rigidbody2D>()) {
            var facing = body.transform.right;
            var text = FormattableString.Invariant($"  {body.name} at {body.transform.position} facing {Math.Atan2(facing.y, facing.x) * 180 / Math.PI:F0} scale {body.transform.localScale.x:F2}");
            var player = body.GetComponent<PlayerController>();
            if (player != null && player.AttackInstance != null) {
                text += " player " + player.Number + " attack " + player.AttackInstance.State;
            }
            Console.WriteLine(text);
        }
    }
}
