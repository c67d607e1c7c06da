/*
 * Drives a citizen model's animation from the speed of the CharacterController on its parent, and
 * logs a win when something tagged Player enters its trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
    public float speed;
    private Animator mechanim;
    private CharacterController charController;
    private List<GameObject> cittadini;


    void Start () {

        //scegliere quale cittadino apparire
        List<GameObject> citizen = new List<GameObject>();

        // Hides every child tagged Cittadino and then reactivates one at random, so at least one
        // such child must exist.
        foreach (Transform child in transform)
        {
            if (child.gameObject.CompareTag("Cittadino"))
            {
                child.gameObject.SetActive(false);
                citizen.Add(child.gameObject);
            }
        }

        citizen[UnityEngine.Random.Range(0, citizen.Count)].SetActive(true);


        //INPUT.KEY E GESTIONE DEL CHARACTER CONTROLLER
        //permette di dirgli la direzione da prendere
        charController = gameObject.transform.parent.gameObject.GetComponent<CharacterController>();


        //mechanim
        mechanim = GetComponent<Animator>();

	
	}
	
	// Update is called once per frame
	void Update () {
        // sqrMagnitude is the squared speed, so the threshold of 1 equals one unit per second;
        // above it runLevel is 2, otherwise 0.
        speed = charController.velocity.sqrMagnitude;

        if (speed > 1f)
        {
            mechanim.SetInteger("runLevel", 2);
        }
        else
        {
            mechanim.SetInteger("runLevel", 0);
        }
    }

    //win condition
    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
            Debug.Log("Hai vinto");
        }
    }
}
