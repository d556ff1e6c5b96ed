/*
 * Lays out a preview of a ball's flight using totalBalls copies of refObj parented under this
 * object. Awake first derives gravity from maxHeight, maxVelocity and maxHeightTime, then creates
 * the copies, then places them. Each copy is stepped along x by the horizontal velocity for one
 * fixed timestep. Its first child is raised to the projectile height at that time, and the arc
 * restarts from zero height after each ground contact.
 */
using UnityEngine;

public class TestingBal : MonoBehaviour {

    public float gravity;
    public float directionAngle;
    public Vector2 ballVelocity;
    private float ballInitialHeight;


    public float maxHeight = 10f;
    public float maxVelocity = 5f;
    public float maxHeightTime = 1f;

    public float velocity = 10f;
    public float heightAngle = 5.0f;

    public GameObject refObj;
    public GameObject[] ballPaths;

    public int totalBalls = 100;

	private void Awake () {

        // gravity must be set before updateBallPath, which divides by it.
        calculateGravity();
        createBallPath();
        updateBallPath();
	}

    private void Update()
    {

    }

 
    public void updateBallPath()
    {

        // Splits the launch speed by heightAngle in degrees: 10 at 5 degrees gives about (9.96,
        // 0.87).
        ballVelocity = new Vector2(velocity * Mathf.Cos(heightAngle * Mathf.Deg2Rad),
                                   velocity * Mathf.Sin(heightAngle * Mathf.Deg2Rad));

        ballInitialHeight = refObj.transform.GetChild(0).transform.localPosition.y;

        // calculated parametes ..
        float time = 0;
        Vector2 pos = Vector3.zero;
        

        // Time to rise and come back down to launch height.
        float flightTime = 2 * ballVelocity.y / gravity;    

        // Extra time to fall from launch height h to zero while moving down at vy, solving h =
        // vy·t + g·t²/2; added to the previous term it gives the time to first ground contact.
        float fallTime = (-ballVelocity.y + Mathf.Sqrt(ballVelocity.y * ballVelocity.y - 2 * gravity * -1 * ballInitialHeight)) / (1.0f * gravity);
        flightTime = flightTime + fallTime;

        for (int i = 0 ; i < totalBalls ; i++)
        {

            // setting pos x (starting p os x)
            pos.x += ballVelocity.x * Time.fixedDeltaTime;

            // Each copy keeps its own y; only x advances.
            pos.y = ballPaths[i].transform.position.y;

            ballPaths[i].transform.position = pos;

            // After contact the arc restarts at height 0 with the same vertical speed, so each
            // later bounce lasts 2·vy/g.
            if (time >= flightTime ) 
            {
                time = 0;
                ballInitialHeight = 0;

                flightTime = 2 * ballVelocity.y / gravity;
            }

            float y = ballInitialHeight + ballVelocity.y * time - 0.5f * gravity * time * time;


            GameObject actualBall = ballPaths[i].transform.GetChild(0).gameObject;

            Vector3 actBallPos = actualBall.transform.localPosition;

            actBallPos.y = y;

            actualBall.transform.localPosition = actBallPos;

            // Consecutive copies are one fixed physics step apart in time.
            time += Time.fixedDeltaTime;
        }       

    }

    private void calculateGravity()
    {

        // Solves y = v·t − g·t²/2 for g at t = maxHeightTime and y = maxHeight, giving g = 2(v·t −
        // h)/t²; for v = 15, t = 1, h = 10 that is 2 · 5 / 1 = 10.
        gravity = ((maxVelocity * maxHeightTime - maxHeight) * 2) / (maxHeightTime * maxHeightTime);      
    }

    void createBallPath()
    {
        ballPaths = new GameObject[totalBalls];

        for (int i = 0; i < totalBalls; i++)
        {
            ballPaths[i] = Instantiate(refObj);
            // Assigning transform.parent keeps each copy's world position.
            ballPaths[i].transform.parent = this.transform;
        }
    }

}
