// Stand-in for the engine's modules and packages that the scripts use, not those packages: navigation,
// UI, scene management, post-processing, the first-person controller; the called members only.
using System;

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
            velocity = (transform.position - start) * (1 / Time.deltaTime);
        }
    }
}

namespace UnityEngine.UI
{
    public class InputField : Component
    {
        public class SubmitEvent
        {
            Action<string> listeners;
            public void AddListener(Action<string> listener) => listeners += listener;
            public void Invoke(string text) => listeners?.Invoke(text);
        }

        public string text = string.Empty;
        public SubmitEvent onEndEdit = new();
        public void ActivateInputField() { }
        public void Select() { }
    }

    public class Text : Component { public string text = string.Empty; }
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

namespace UnityEngine.Networking.NetworkSystem
{
    public class StringMessage : MessageBase
    {
        public string value;
        public StringMessage(string value) { this.value = value; }
    }
}
