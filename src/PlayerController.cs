/*
 * Moves the locally owned networked player with the arrow keys; other instances return at once, so
 * each client steers only its own player.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerController : NetworkBehaviour
{
    public float velocita = 5.0f;

	public override void OnStartLocalPlayer()
	{

	}

    void FixedUpdate()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so movement is velocita units
            // per second and rotation is 90 degrees per second.
            transform.Translate(Vector3.forward * velocita *Time.deltaTime);
        }
        if(Input.GetKey(KeyCode.DownArrow))
        {
            transform.Translate(-Vector3.forward * velocita*Time.deltaTime);
        }
        if(Input.GetKey(KeyCode.RightArrow))
        {
            transform.Rotate(Vector3.up * 90.0f * Time.deltaTime);
        }
        if(Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Rotate(Vector3.up * -90.0f * Time.deltaTime);
        }
    }
}
