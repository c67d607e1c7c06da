// Stand-in for the engine's high-level networking (UnityEngine.Networking), not that package: the
// called members only. A client's message goes in process to the handler the server registered.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking;

public class ClientAttribute : Attribute { }

public class ServerAttribute : Attribute { }

public class MessageBase { }

public class NetworkMessage
{
    internal MessageBase message;
    public T ReadMessage<T>() where T : MessageBase => (T)message;
}

public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

public static class NetworkServer
{
    internal static readonly Dictionary<short, NetworkMessageDelegate> handlers = new();
    public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) => handlers[msgType] = handler;
}

public class NetworkClient
{
    public bool Send(short msgType, MessageBase msg)
    {
        NetworkServer.handlers[msgType](new NetworkMessage { message = msg });
        return true;
    }
}

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager singleton;
    public NetworkClient client;

    /// <summary>
    /// Only sets the singleton and a client here; unlike Unity, no server or connection is started.
    /// </summary>
    public NetworkClient StartHost()
    {
        singleton = this;
        return client = new NetworkClient();
    }

    // tells the behaviours that the host stops
    public void StopHost() => Engine.Broadcast("OnStopHost");
}

public class NetworkBehaviour : MonoBehaviour
{
    /// <summary>
    /// A settable field here, whereas in Unity it is a read-only property set by the networking.
    /// </summary>
    public bool isLocalPlayer;
    public virtual void OnStartClient() { }
    public virtual void OnStartLocalPlayer() { }
}

public class SyncListString
{
    public enum Operation { OP_ADD }
    public delegate void SyncListChanged(Operation op, int itemIndex);

    readonly List<string> items = new();
    public SyncListChanged Callback;
    public int Count => items.Count;
    public string this[int i] => items[i];

    public void Add(string item)
    {
        items.Add(item);
        Callback?.Invoke(Operation.OP_ADD, items.Count - 1);
    }
}
