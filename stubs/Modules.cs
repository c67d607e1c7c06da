// Stand-in for the engine's modules and packages that the scripts use, not the packages themselves:
// navigation, UI, scene management, post-processing, the standard first-person controller and the
// high-level networking, with the called members only. Messages go in process from client to server.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    // walks straight to its destination at its speed
    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        public float speed;
        public float stoppingDistance;
        public bool pathPending => false;
        public bool hasPath { get; private set; }
        public float remainingDistance => hasPath ? (destination - transform.position).magnitude : 0;
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Walk()
        {
            Vector3 start = transform.position;
            if (hasPath)
            {
                float left = remainingDistance, step = speed * Time.deltaTime;
                transform.position = left <= step ? destination : start + (destination - start) * (step / left);
                hasPath = left > step;
            }
            velocity = (transform.position - start) / Time.deltaTime;
        }
    }
}

namespace UnityEngine.UI
{
    public class InputField : Component
    {
        public class SubmitEvent
        {
            readonly List<Action<string>> listeners = new List<Action<string>>();
            public void AddListener(Action<string> listener) => listeners.Add(listener);
            public void Invoke(string text) => listeners.ForEach(l => l(text));
        }

        public string text = string.Empty;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public void ActivateInputField() { }
        public void Select() { }
    }

    public class Text : Component
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour { }

    public class PostProcessingProfile { }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    // the walking that the phone turns on and off; it does nothing here
    public class FirstPersonController : UnityEngine.MonoBehaviour { }
}

namespace UnityEngine.Networking
{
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
        internal static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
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
        public bool isLocalPlayer;
        public virtual void OnStartClient() { }
        public virtual void OnStartLocalPlayer() { }
    }

    public class SyncListString
    {
        public enum Operation { OP_ADD }
        public delegate void SyncListChanged(Operation op, int itemIndex);

        readonly List<string> items = new List<string>();
        public SyncListChanged Callback;
        public int Count => items.Count;
        public string this[int i] => items[i];

        public void Add(string item)
        {
            items.Add(item);
            Callback?.Invoke(Operation.OP_ADD, items.Count - 1);
        }
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    public class StringMessage : MessageBase
    {
        public string value;
        public StringMessage(string value) { this.value = value; }
    }
}
