using UnityEngine;

/// <summary>
/// Counts whole seconds of game time. It reads the scaled Time.time, so it stands still while the
/// game is paused with timeScale 0.
/// </summary>
public class Timer : MonoBehaviour
{
    public float timeDuration;
    private float startTime;
    private bool isRunning;

    public void SetTimeDuration(float seconds)
    {
        timeDuration = seconds;
    }

    public void StartTimer()
    {
        startTime = Time.time;
        isRunning = true;
    }

    public int GetElapsedTime()
    {
        return isRunning ? (int)(Time.time - startTime) : 0;
    }

    public void reset()
    {
        isRunning = false;
    }
}
