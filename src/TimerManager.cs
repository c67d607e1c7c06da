/*
 * Counts down a 480-second round, and during fixed windows of remaining time it clears
 * canSendMessages and shows icon_off; the chat reads that flag to block messages. When the
 * countdown reaches zero, GameOver sets isGameOver, which halts the countdown and leaves the flag
 * and icon as they were last set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;

[RequireComponent(typeof(PostProcessingBehaviour))]
public class TimerManager : MonoBehaviour {

    private float current_time;
    private float seconds = 480;

    private bool isGameOver;

    public GameObject icon_on;
    public GameObject icon_off;

    private PostProcessingProfile m_Profile;

    private bool isGameStarted = true;

    public bool canSendMessages = true;

    private float pp_min = 0.2f;
    private float pp_max = 0.6f;

    // Use this for initialization
    void Start () {
        current_time = seconds;

    }
	
	// Update is called once per frame
	void Update () {
        if(isGameStarted && !isGameOver)
        {
            current_time -= Time.deltaTime;

            //controllo intervalli noData
            if ((current_time <= 410 && current_time >= 380) ||
                (current_time <= 330 && current_time >= 320) ||
                (current_time <= 300 && current_time >= 270) ||
                (current_time <= 240 && current_time >= 230) ||
                (current_time <= 200 && current_time >= 170) ||
                (current_time <= 150 && current_time >= 140) ||
                (current_time <= 100 && current_time >= 70) ||
                (current_time <= 040 && current_time >= 030))
            {
                // The bounds are inclusive: with 400 s left (80 s played) the 380–410 window
                // applies and messages are blocked, and at 379 s they are allowed again.
                canSendMessages = false;
                icon_off.SetActive(true);
            }
            else
            {
                canSendMessages = true;
                icon_off.SetActive(false);
            }


            if (current_time <= 0)
            {
                GameOver();
            }
        }


    }

    /// <summary>
    /// isGameStarted already starts true, so the countdown runs from the first frame whether or not
    /// this is called.
    /// </summary>
    public void StartTimer()
    {
        isGameStarted = true;
    }

    private void GameOver()
    {
        isGameOver = true;
        print("game over");
    }
}
