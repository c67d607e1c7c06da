using UnityEngine;

public class CitizenSpawner : MonoBehaviour {

    private GameObject[] waypoints;
    public int numeroCittadini = 100;

    public GameObject prefabCittadino;

    private GameObject PeopleContainer;

	// Use this for initialization
	void Start ()
    {
        //container dei Waypoints
        waypoints = GameObject.FindGameObjectsWithTag("Waypoint");
 
        //numero di cittatini per waypoint
        float spawnFactor = Mathf.Floor(numeroCittadini / waypoints.Length);
        
        //container padre del prefab
        PeopleContainer = GameObject.FindGameObjectWithTag("People");

        // The division is integer, so Floor has no effect: 100 citizens over 30 waypoints gives 3
        // each and 90 total, and the remainder is never spawned. Zero waypoints throws before this
        // loop.
        for (int i=0; i<waypoints.Length; i++)
        {
            for(int j=0; j< spawnFactor; j++)
            {
                GameObject instance = Instantiate(prefabCittadino);
                instance.transform.position = waypoints[i].transform.position;
                instance.transform.SetParent(PeopleContainer.transform);

            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
