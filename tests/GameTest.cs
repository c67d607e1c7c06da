// Tests through the example's scene and commands; one class, as the engine's state is shared.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so every test starts from a fresh Build with 8
/// citizens.
/// </summary>
public class GameTest
{
    readonly StringWriter log = new();

    public GameTest()
    {
        // Redirected before Build, so whatever the scripts print from their first Start on lands
        // in log.
        Console.SetOut(log);
        Host.Build(8);
    }

    /// <summary>
    /// The first live Player-tagged object is the local player, made before OtherPlayer.
    /// </summary>
    static Transform Player() => GameObject.FindGameObjectWithTag("Player").transform;
    /// <summary>
    /// With an empty path this gives the phone's Canvas itself.
    /// </summary>
    static GameObject Phone(string path) => Player().Find("FirstPersonCharacter/SMARTPHONE_Unity/Canvas" + path).gameObject;
    static Cittadino[] Citizens() => GameObject.FindGameObjectWithTag("People").transform.GetComponentsInChildren<Cittadino>();

    [Fact]
    public void CrowdSpreadsOverTheWaypoints()
    {
        foreach (GameObject waypoint in GameObject.FindGameObjectsWithTag("Waypoint"))
        {
            // 8 citizens over 4 waypoints gives 2 at each right after Build; a squared distance
            // under 0.1 means closer than about 0.32 units.
            Assert.Equal(2, Citizens().Count(c => (c.transform.position - waypoint.transform.position).sqrMagnitude < 0.1f));
        }
    }

    [Fact]
    public void CitizensShowOneModelAndRunFromWaypointToWaypoint()
    {
        // 20 s is 1000 frames, enough for every citizen to reach a waypoint and set out again.
        Host.Run("wait 20");
        foreach (Cittadino citizen in Citizens())
        {
            NavMeshAgent agent = citizen.GetComponent<NavMeshAgent>();
            // The search covers active objects only, so exactly one of the three models must
            // remain active.
            Assert.Single(citizen.transform.GetComponentsInChildren<Transform>(), t => t.gameObject.CompareTag("Cittadino"));
            Assert.InRange(citizen.GetComponent<Animator>().GetInteger("runLevel"), 1, 4);
            Assert.InRange(agent.speed, 2, 5);
            Assert.True(agent.hasPath); // after arriving once at least
        }
    }

    [Fact]
    public void LocalPlayerSeesAndHears()
    {
        Assert.Contains("camera on", Host.Status());
        Assert.True(Player().GetComponentInChildren<AudioListener>().enabled);
    }

    [Fact]
    public void ArrowsMoveAndTurnTheLocalPlayerOnly()
    {
        // Two seconds forward to z 10 is 5 units a second, 0.1 a frame; after the left turn,
        // forward points along negative x.
        Assert.Contains("player (0.0, 0.0, 10.0)", Host.Run("hold UpArrow 2"));
        Host.Run("hold LeftArrow 1");
        Assert.Contains("player (-5.0, 0.0, 10.0)", Host.Run("hold UpArrow 1"));
        // The second Player-tagged object is OtherPlayer; a PlayerController on it must leave it
        // in place, as it is not the local player.
        GameObject remote = GameObject.FindGameObjectsWithTag("Player")[1];
        remote.AddComponent<PlayerController>();
        Host.Run("hold UpArrow 1");
        Assert.Equal(new Vector3(0, 0, 5), remote.transform.position);
    }

    [Fact]
    public void AvatarRunsWhileMovingAndWinsOnMeetingAnotherPlayer()
    {
        // Walking forward carries the avatar through OtherPlayer at z 5, within the 1-unit trigger
        // range.
        Assert.Contains("runLevel 2", Host.Run("hold UpArrow 2"));
        Assert.Contains("Hai vinto", log.ToString());
        // 0.1 s is 5 frames after the key was released.
        Assert.Contains("runLevel 0", Host.Run("wait 0.1"));
    }

    [Fact]
    public void EscapeLowersAndRaisesThePhone()
    {
        Assert.Contains("phone raised, walking off", Host.Status());
        Assert.Contains("phone lowered, walking on", Host.Run("Escape"));
        Assert.False(Phone("").activeSelf);
        Assert.Contains("phone raised, walking off", Host.Run("Escape"));
        RectTransform chat = Phone("/Chat/ChatObject").GetComponent<RectTransform>();
        chat.offsetMax = new Vector2(5, 5);
        Host.Run("wait 0.02");
        // One frame later the chat's offsetMax is back to 0.
        Assert.Equal(0, chat.offsetMax.x);
    }

    [Fact]
    public void SignalDropsInTheNoDataWindowsUntilGameOver()
    {
        // The waits add up to 75, 105 and then 485 seconds; "game over" must be logged exactly
        // once.
        Assert.Contains("signal off, icon_off on", Host.Run("wait 75"));
        Assert.Contains("signal on, icon_off off", Host.Run("wait 30"));
        Host.Run("wait 380");
        Assert.Single(log.ToString().Split('\n'), line => line == "game over");
    }

    [Fact]
    public void ChatPostsTheNameAndAllowedMessagesOrNoSignal()
    {
        Host.Run("name ");
        Assert.Contains("chat \"Ann connected!\\n\"", Host.Run("name Ann"));
        Assert.False(Phone("/Chat/ChatObject/NamePanel").activeSelf);
        Assert.True(Phone("/Chat/ChatObject/ChatPanel").activeSelf);
        string said = Host.Run("say hello");
        Assert.Contains("\\n> hello\\n", said);
        // "!" is outside the allowed characters, and the message after it is empty; both leave the
        // status, chat included, as it was after hello.
        Assert.Equal(said, Host.Run("say hi!"));
        Assert.Equal(said, Host.Run("say "));
        Host.Run("wait 75");
        // After 75 s the signal is off, as in the signal test, so the chat shows NO SIGNAL.
        Assert.Contains("NO SIGNAL", Host.Run("say x"));
    }

    [Fact]
    public void StoppingTheHostLogsTheDisconnection()
    {
        NetworkManager.singleton.StopHost();
        Assert.Contains("Player disconnected!", log.ToString());
    }

    [Fact]
    public void FunctionKeysStepTheScreensAndSpaceFades()
    {
        Assert.Contains("screens START1", Host.Run("F9"));
        Assert.Contains("screens START2", Host.Run("F10"));
        Assert.Contains("screens START3", Host.Run("F11"));
        Host.Run("F1");
        Assert.Contains("END1 END2", Host.Run("F2"));
        Assert.Contains("screens END1 END2", Host.Run("F12"));
        Host.Run("Space");
        // Each "wait 3" is 150 frames; the fade reaches alpha 0.5 after the first and 1.0 after
        // the second.
        Assert.Contains("fade 0.50", Host.Run("wait 3"));
        Assert.Contains("fade 1.00", Host.Run("wait 3"));
        Host.Run("F5");
        // F5 and 2 s bring alpha back to 0 with no screen active.
        Assert.Contains("fade 0.00, screens none", Host.Run("wait 2"));
    }
}
