using UnityEngine;

/// <summary>
/// Drives the taxi by throttle and steer unless it is stopped or the game is over. The axes are read
/// only while the Controller object is active, so a step that drives the car itself keeps its own throttle.
/// </summary>
public class CarDriving : MonoBehaviour
{
    public float steer;
    public float throttle;
    public bool isStopped;
    public float maxSpeed = 10f;
    public float maxTurn = 60f;
    private GameObject controller;

    private void Awake()
    {
        // Found in Awake, before Game.Start hides the controls behind the objective dialog.
        controller = GameObject.Find("Controller");
    }

    private void Update()
    {
        if (controller.activeInHierarchy)
        {
            throttle = Input.GetAxis("Vertical");
            steer = Input.GetAxis("Horizontal");
        }

        if (!isStopped && !GameConstants.isGameOver)
        {
            transform.Rotate(0, steer * throttle * maxTurn * Time.deltaTime, 0);
            transform.Translate(0, 0, throttle * maxSpeed * Time.deltaTime);
        }
    }

    public void PauseCar()
    {
        isStopped = true;
        throttle = 0;
        steer = 0;
    }

    public void ResumeCar()
    {
        isStopped = false;
    }
}
