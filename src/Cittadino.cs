using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Cittadino : MonoBehaviour {

    private GameObject[] waypoints;
    private NavMeshAgent navAgent;
    private Animator mechanim;
    private List<GameObject> cittadini;

    void Start()
    {
        List<GameObject> citizen = new List<GameObject>();

        foreach(Transform child in transform)
        {
            if(child.gameObject.CompareTag("Cittadino"))
            {
                child.gameObject.SetActive(false);
                citizen.Add(child.gameObject);
            }
        }

        // Shows one random child tagged "Cittadino" as this citizen's look. With no tagged child
        // the list is empty and this throws.
        citizen[Random.Range(0, citizen.Count)].SetActive(true);

        Transform[] childs;
        childs = GetComponentsInChildren<Transform>();

        // The result includes this object's own transform and by default skips the children
        // deactivated above.
        childs[Random.Range(0, childs.Length)].gameObject.SetActive(true);

        //Find Waypoint by tag
        waypoints = GameObject.FindGameObjectsWithTag("Waypoint");

        //Componente NaveAgent  
        navAgent = GetComponent<NavMeshAgent>();

        //Componente Mechanim
        mechanim = GetComponent<Animator>();

        //funzione che da la destinazione al cittadino
        runToPoint();
    }

    void Update()
    {
        //se la destinazione è settata ma è a zero
        if (!navAgent.pathPending && navAgent.remainingDistance <= navAgent.stoppingDistance)
        {
            //ma la velocità è inferiore a 5 si cambia velocità
            //per la rotazione
            if (!navAgent.hasPath || navAgent.velocity.sqrMagnitude < 5f)
            {
                // Picks a new goal once the agent has arrived, or has nearly stopped there
                // (sqrMagnitude 5 is about 2.24 units/s).
                runToPoint();
            }
        }
    }

    //funzione per la destinazione
    private void runToPoint()
    { 
        //random runLevel per nimazione
        int runLevel = Random.Range(1, 5);
        // The int Range excludes its upper bound, so runLevel is 1 to 4 and speed is 2 to 5.
        mechanim.SetInteger("runLevel", runLevel);

        //random velocità 2, 5
        navAgent.speed = Random.Range(2, 6);

        //random waypoint scelta
        int randomWaypoint = Random.Range(0, waypoints.Length);
        // An empty waypoint array makes this index throw.
        navAgent.SetDestination(waypoints[randomWaypoint].transform.position);


    }
}
