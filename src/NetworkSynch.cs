using UnityEngine;
using UnityEngine.Networking;

//funzione dedicata alla camera ed al audio listener
public class NetworkSynch : NetworkBehaviour {

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//funzione player
	public override void OnStartLocalPlayer(){
		// Only the local player's camera and listener are enabled. This throws if either is
		// missing.
		Camera camera = transform.GetComponentInChildren<Camera>();
		camera.enabled = true;

		AudioListener Listener = transform.GetComponentInChildren<AudioListener>();
		Listener.enabled = true;


	}
}
