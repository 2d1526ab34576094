using System.Reflection;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The arena, scene 0, and the prefabs it uses, built as the game's scene and prefab files would
/// hold them, in plain shapes with no art.
/// </summary>
public static class Arena {
    public static void Register() {
        var characters = new GameObject[4];
        for (int i = 0; i < characters.Length; i++) {
            characters[i] = Character(i);
        }
        var spinner = new GameObject("Spinner");
        spinner.AddComponent<Rigidbody2D>();
        spinner.AddComponent<CircleCollider2D>();
        spinner.AddComponent<KillPlayer>();
        spinner.AddComponent<RotateTween>();
        var bumper = new GameObject("Bumper");
        bumper.AddComponent<Rigidbody2D>();
        bumper.AddComponent<CircleCollider2D>();
        bumper.AddComponent<BounceOncollisionWithPlayer>().Sound = new InAudioNode("Bump");

        var level = new GameObject("Level");
        var gameLevel = level.AddComponent<GameLevel>();
        gameLevel.Characters = characters;
        gameLevel.SpawnPoint1 = Child(level, "SpawnPoint1", -3, 0, 0).transform;
        gameLevel.SpawnPoint2 = Child(level, "SpawnPoint2", 3, 0, 0).transform;
        SetField(level.AddComponent<GameManager>(), "_state", GameState.GAMEPLAY);

        var slots = new GameObject("Slots");
        var populate = slots.AddComponent<PopulateRandomSlots>();
        populate.Hazards = new[] { new HazardData { Chance = 60, Prefab = spinner }, new HazardData { Chance = 40, Prefab = bumper } };
        populate.MinObjects = 2;
        populate.MaxObjects = 5;
        for (int i = 0; i < 6; i++) {
            Child(slots, "Slot" + i, i % 3 * 5 - 5, i < 3 ? 4 : -4, 0);
        }

        var eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<InControlInputModule>();
        eventSystem.AddComponent<UIInputManager>();

        SceneManager.Loaders[0] = () => {
            foreach (var root in new[] { level, slots, eventSystem }) {
                Object.Instantiate(root, Vector3.zero, Quaternion.identity);
            }
        };
    }

    /// <summary>Characters 0 to 3 carry the instant, charge, projectile and sequence attacks.</summary>
    static GameObject Character(int index) {
        var wave = new GameObject("Wave");
        wave.AddComponent<Rigidbody2D>();
        var trigger = wave.AddComponent<CircleCollider2D>();
        trigger.radius = 1;
        trigger.isTrigger = true;
        wave.AddComponent<Wave>().Parameters = new WaveParameters { LifeTime = 1, Speed = 6, FinalScale = 2 };
        wave.transform.localScale = Vector3.one * 0.2f;
        Child(wave, "Sprite", 0, 0, 0).AddComponent<SpriteRenderer>();

        var attack = new GameObject("Attack" + index);
        BaseAttack baseAttack;
        if (index == 0) {
            baseAttack = attack.AddComponent<InstantAttack>();
        } else {
            ChargeAttack charge = index == 1 ? attack.AddComponent<ChargeAttack>() : index == 2 ? attack.AddComponent<ProjectileAttack>() : attack.AddComponent<SequenceAttack>();
            charge.ChargeTime = 1;
            SetField(charge, "_timeThreshold", 0.2f);
            SetField(charge, "_knockBack", index == 3 ? 20f : 100f);
            baseAttack = charge;
        }
        baseAttack.Wave = wave.GetComponent<Wave>();
        baseAttack.Cooldown = 0.5f;
        if (index == 2) {
            var projectile = new GameObject("Projectile");
            projectile.AddComponent<Rigidbody2D>();
            ((ProjectileAttack)baseAttack).Projectile = projectile.AddComponent<AttackProjectile>();
            SetField(baseAttack, "_throwStrength", 300f);
        }
        if (index == 3) {
            var directions = Child(attack, "Directions", 0, 0, 0);
            for (int angle = -30; angle <= 30; angle += 30) {
                Child(directions, "Direction" + angle, 0, 0, angle);
            }
        }

        var character = new GameObject("Character" + index);
        character.tag = "Player";
        character.AddComponent<Rigidbody2D>();
        character.AddComponent<CircleCollider2D>();
        var player = character.AddComponent<PlayerController>();
        player.Stats = new PlayerStats { MoveSpeed = 150, TurnSpeed = 5, MaxSpeed = 6 };
        player.AttackReference = baseAttack;
        var sound = character.AddComponent<PlayerSoundManager>();
        sound.MoveSound = new InAudioNode("Move");
        sound.ChargeSound = new InAudioNode("Charge");
        sound.PopSound = new InAudioNode("Pop");
        Child(character, "ShootingPoint", 1, 0, 0);
        Child(character, "Sprite", 0, 0, 0).AddComponent<SpriteRenderer>();
        return character;
    }

    static GameObject Child(GameObject parent, string name, float x, float y, float angle) {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(x, y);
        child.transform.Rotate(Vector3.forward, angle);
        return child;
    }

    /// <summary>Sets a private [SerializeField] field, as the engine's serializer would.</summary>
    static void SetField(object target, string name, object value) {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
