/*
 * Waits secondsToWait seconds from Start, with the start time truncated to whole seconds, then
 * loads the scene named Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLogo : MonoBehaviour {
    private int startTime = 0;
    public int secondsToWait = 5;

    void Start()
    {
       startTime = (int)Time.time;
    }
    void Update()
    {
        if (Time.time - startTime >= secondsToWait)
        {
            SceneManager.LoadScene("Start");
        }
    }
}
