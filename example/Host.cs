// The host's part, which Unity does in the game: builds the scene that the scripts expect, starts the
// host, and turns each line of standard input into frames, with a status after it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for the scripts. Build lays out the scene, Run turns a command into
/// whole engine frames, and Status reads the outcome back. Build alone sets the static fields, so
/// Run or Status before it fails on null.
/// </summary>
public static class Host
{
    /// <summary>
    /// Seconds per engine frame. Every wait is a whole number of these, so "wait 1" runs 50 frames.
    /// </summary>
    const float frame = 0.02f;
    static GameObject people, player, fade;
    static Animator avatar;
    static Behaviour view, walking;
    static TimerManager timer;
    static Chat chat;
    static InputField chatInput;
    static Text chatArea;

    static void Main(string[] args)
    {
        // The optional first argument is the citizen count, 100 when absent. A non-number makes
        // int.Parse throw before anything is built.
        Build(args.Length > 0 ? int.Parse(args[0]) : 100);
        Console.WriteLine(Status());
        // Answers each line with its status until end of input; only then does StopHost broadcast
        // OnStopHost to the live behaviours.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
        NetworkManager.singleton.StopHost();
    }

    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.SetActive(active);
        made.transform.SetParent(parent?.transform);
        return made;
    }

    // fills an inspector field, private ones too, as the scene does
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    // the models that a Cittadino or Player shows one of
    static Animator WithModels(GameObject owner)
    {
        // Three children tagged Cittadino for the scripts to pick from. The Animator goes on the
        // owner itself, and that is what is returned.
        for (int i = 0; i < 3; i++)
        {
            Make("Model" + i, owner, "Cittadino");
        }
        return owner.AddComponent<Animator>();
    }

    public static void Build(int citizens)
    {
        // Clears the roots, coroutines, started set and touching pairs, so each Build starts from
        // an empty scene.
        Engine.Reset();
        for (int i = 0; i < 4; i++)
        {
            // Integer division puts the four waypoints on the corners of a 20-unit square: i = 0,
            // 1, 2, 3 gives (x, z) = (-10, -10), (-10, 10), (10, -10), (10, 10).
            Make("Waypoint", null, "Waypoint").transform.position = new Vector3(i / 2 * 20 - 10, 0, i % 2 * 20 - 10);
        }
        people = Make("People", null, "People");
        // the citizen prefab, which is not in the scene
        GameObject prefab = WithModels(Make("Cittadino")).gameObject;
        prefab.AddComponent<Cittadino>();
        prefab.AddComponent<NavMeshAgent>();
        // Out of the roots, the prefab and its models are not live: tag searches miss them and
        // they get no Start or Update, yet the spawner can still copy them.
        Engine.roots.Remove(prefab.transform);
        CitizenSpawner spawner = Make("CitizenSpawner").AddComponent<CitizenSpawner>();
        spawner.numeroCittadini = citizens;
        spawner.prefabCittadino = prefab;

        player = Make("Player", null, "Player");
        player.AddComponent<CharacterController>();
        walking = player.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        player.AddComponent<PhoneController>();
        player.AddComponent<PlayerController>();
        player.AddComponent<NetworkSynch>();
        GameObject character = Make("FirstPersonCharacter", player);
        (view = character.AddComponent<Camera>()).enabled = false;
        character.AddComponent<AudioListener>().enabled = false;
        character.AddComponent<PostProcessingBehaviour>();
        timer = character.AddComponent<TimerManager>();
        GameObject canvas = Make("Canvas", Make("SMARTPHONE_Unity", character));
        timer.icon_on = Make("icon_on", canvas);
        timer.icon_off = Make("icon_off", canvas, active: false);
        GameObject chatObject = Make("ChatObject", Make("Chat", canvas));
        chatObject.AddComponent<RectTransform>();
        chat = chatObject.AddComponent<Chat>();
        chat.namePanel = Make("NamePanel", chatObject);
        chat.nameInputText = chat.namePanel.AddComponent<InputField>();
        chat.chatPanel = Make("ChatPanel", chatObject, active: false);
        // Written by reflection because the field may not be public; the same objects are kept for
        // Run and Status.
        Set(chat, "input", chatInput = chat.chatPanel.AddComponent<InputField>());
        Set(chat, "chatArea", chatArea = chat.chatPanel.AddComponent<Text>());
        chat.allowedCharacters = "a-z0-9 ";
        avatar = WithModels(Make("Avatar", player));
        avatar.gameObject.AddComponent<Collider>();
        avatar.gameObject.AddComponent<Player>();

        // A second Player-tagged root with a collider at (0,0,5), so the avatar walking through it
        // gets OnTriggerEnter. Being made after Player, it comes second in tag searches.
        Make("OtherPlayer", null, "Player").AddComponent<CharacterController>().transform.position = new Vector3(0, 0, 5);

        fade = Make("Fade");
        fade.AddComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
        Fade screens = fade.AddComponent<Fade>();
        // Only LOGO starts active; Status lists whichever are active.
        foreach (string screen in new[] { "LOGO", "START1", "START2", "START3", "END1", "END2" })
        {
            Set(screens, screen, Make(screen, fade, active: screen == "LOGO"));
        }

        // the host starts and spawns the local player
        Make("NetworkManager").AddComponent<NetworkManager>().StartHost();
        // Every active NetworkBehaviour under the player is marked local and gets OnStartClient.
        // OnStartLocalPlayer goes out only after all have had it, then one frame runs their Start.
        NetworkBehaviour[] spawned = player.transform.GetComponentsInChildren<NetworkBehaviour>();
        foreach (NetworkBehaviour behaviour in spawned)
        {
            behaviour.isLocalPlayer = true;
            behaviour.OnStartClient();
        }
        Array.ForEach(spawned, b => b.OnStartLocalPlayer());
        Frames(frame);
    }

    static void Frames(float seconds)
    {
        // Rounds to the nearest whole frame: 0.1 s gives 5 frames, while anything under half a
        // frame, such as 0.005, gives none.
        for (int i = (int)Math.Round(seconds / frame); i > 0; i--)
        {
            Engine.Frame(frame);
        }
    }

    static float Seconds(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Hold(string key, float seconds)
    {
        // The name must match a KeyCode exactly or Enum.Parse throws. Input copies the set at each
        // frame start, so the first frame reports key down and the frame after Clear reports key
        // up.
        Input.keys.Add(Enum.Parse<KeyCode>(key));
        Frames(seconds);
        Input.keys.Clear();
    }

    // one command: KEY, hold KEY SECONDS, wait SECONDS, name TEXT or say TEXT
    public static string Run(string line)
    {
        // text is everything after the first word, without leading spaces: "say hello there" gives
        // "hello there" and "name " gives "". A wait or hold with too few words throws.
        string[] words = line.Split(' ');
        string text = line.Substring(words[0].Length).TrimStart();
        switch (words[0])
        {
            case "wait":
                Frames(Seconds(words[1]));
                break;
            case "hold":
                Hold(words[1], Seconds(words[2]));
                break;
            case "name":
                chat.nameInputText.text = text;
                chat.SetName();
                break;
            case "say":
                chatInput.text = text;
                // Raises the end-of-edit event directly, as finishing typing in the field would.
                chatInput.onEndEdit.Invoke(text);
                break;
            default:
                // A bare key is held for one frame and released in a second, so both its key down
                // and its key up are seen.
                Hold(words[0], frame);
                Frames(frame);
                break;
        }
        return Status();
    }

    static string OnOff(bool on) => on ? "on" : "off";

    public static string Status()
    {
        // Only active citizens under People count. With none, FirstOrDefault gives null and the
        // position prints empty.
        Cittadino[] citizens = people.transform.GetComponentsInChildren<Cittadino>();
        // Skip(1) drops the fade's own Transform, which comes first, leaving the active screens,
        // or "none" when all are off.
        string screens = string.Join(" ", fade.transform.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject.name));
        // Newlines in the chat are escaped so each status stays on one line.
        return $"player {player.transform.position} runLevel {avatar.GetInteger("runLevel")}; camera {OnOff(view.enabled)}; " +
            $"phone {(player.GetComponent<PhoneController>().isPhoneActive ? "raised" : "lowered")}, walking {OnOff(walking.enabled)}; " +
            $"signal {OnOff(timer.canSendMessages)}, icon_off {OnOff(timer.icon_off.activeSelf)}; " +
            $"fade {fade.GetComponent<Renderer>().material.color.a:F2}, screens {(screens == "" ? "none" : screens)}; " +
            $"citizens {citizens.Length}, first at {citizens.FirstOrDefault()?.transform.position}; chat \"{chatArea.text.Replace("\n", "\\n")}\"";
    }
}
