/*
 * Holds the play flags and the score; Start turns on playing and time counting and calls
 * holeController.UpSize, so holeController must be set beforehand.
 */
using UnityEngine;

public class GameController : Singleton<GameController>
{
    public HoleController holeController;
    public bool isPlaying;
    public bool isCountingTime;
    public int currentScore;

    private void Start()
    {
        isPlaying = true;
        isCountingTime = true;
        // The hole takes size 1's scale and speed.
        holeController.UpSize();
    }

    public void OnResume()
    {
        isPlaying = true;
    }
}
