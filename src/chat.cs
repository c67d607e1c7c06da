/*
 * Runs a networked chat: clients send string messages with id 1000, the server handler appends
 * each one to a synced list, and every client's list callback appends the newest entry to the chat
 * text. A player first sets a name, which sends a connect notice. While TimerManager blocks
 * messages, any post is replaced by a red no-signal notice.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using NetworkSystem = UnityEngine.Networking.NetworkSystem;

public class Chat : NetworkBehaviour
{
    //calling manager
    private TimerManager timer;

    //linkning the server
    const short chatMsg = 1000;
    NetworkClient _client;

    [Header("Player Name Settings")]
    public GameObject namePanel;
    public InputField nameInputText;
    string playerName = null;

    [Header("Chat Settings")]
    //to protext the chat from sending many messages
    public bool messageProtection;
    //to define what the client can send and what cannot
    public string allowedCharacters;
    public Color nameColor;
    public Color messageColor;
    public GameObject chatPanel;
    [SerializeField]
    InputField input = null;

    [SerializeField]
    Text chatArea = null;

    [SerializeField]
    private SyncListString chatLog = new SyncListString();

    public override void OnStartClient()
    {
        chatLog.Callback = OnChatUpdated;
    }

    public void Start()
    {
        // Expects the TimerManager to sit on the object four levels up this object's hierarchy.
        timer = transform.parent.transform.parent.transform.parent.transform.parent.gameObject.GetComponent<TimerManager>();

        _client = NetworkManager.singleton.client;
        NetworkServer.RegisterHandler(chatMsg, OnServerPostChatMessage);

        //unityEvent 
        input.onEndEdit.AddListener(delegate { PostChatMessage(input.text); });
    }


    public void SetName()
    {
        if(nameInputText.text != string.Empty)
        {
            playerName = nameInputText.text;

            chatPanel.SetActive(true);
            namePanel.SetActive(false);

            var newPlayerMessage = new NetworkSystem.StringMessage(playerName + " connected!" );
            _client.Send(chatMsg, newPlayerMessage);
        }
    }


    public void OnStopHost(){
        Debug.Log("Player disconnected!");
    }

    [Client]
    public void PostChatMessage(string message)
    {
        Debug.Log("Ecco un messaggio");
        // Empty text returns before the timer check, so clearing the field sends nothing, not even
        // the no-signal notice.
        if (message.Length == 0)
            return;

        if(timer.canSendMessages)
        { 
        
            // A rejected message returns without clearing the input, so the player can still edit
            // it.
            if (!MessageAllowed(message))
                return;

            var msg = new NetworkSystem.StringMessage("> " + message + "\n");
            _client.Send(chatMsg, msg);

            input.text = string.Empty;
            input.ActivateInputField();
            input.Select();
        
        }

        //variabile per invio dei messaggi nodata
        else
        {
            // The typed text is discarded without going through the character filter; the
            // rich-text tag colours the notice red.
            var msg = new NetworkSystem.StringMessage("<color=#f00> ... NO SIGNAL ... </color>");
            _client.Send(chatMsg, msg);

            input.text = string.Empty;
            input.ActivateInputField();
            input.Select();
        }
        

    }

    bool MessageAllowed(string msg)
    {
        // allowedCharacters is placed inside a character class, so with "a-z0-9 " the text "ciao
        // 2" passes and "ciao!" fails; \z makes the match reach the very end.
        if (Regex.IsMatch(msg, "^[" + allowedCharacters + "]+\\z", RegexOptions.IgnoreCase))
            return true;
        else
            return false;
    }

    [Server]
    void OnServerPostChatMessage(NetworkMessage netMsg)
    {
        string message = netMsg.ReadMessage<NetworkSystem.StringMessage>().value;
        chatLog.Add(message);
    }

    void OnChatUpdated(SyncListString.Operation op, int index)
    {
        // Ignores op and index and appends only the last list entry, adding a line break after the
        // one the sender already included.
        chatArea.text += chatLog[chatLog.Count - 1] + "\n";
    }
}
