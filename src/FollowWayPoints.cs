/*
 * Pushes a 2D rigidbody toward one waypoint at a time on each physics step, and when its trigger
 * touches that waypoint it targets the next one, looping back to the first.
 */
using UnityEngine;

public class FollowWayPoints : MonoBehaviour
{
    public GameObject [] WayPoints;
    int CurrentWayPointIndex;
    Rigidbody2D rb;
    Vector3 Direction3D;
    Vector2 Direction;
    float Speed =10f;

    // Start is called before the first frame update
    void Start()
    {
        rb =GetComponent<Rigidbody2D>();
        // Starts on waypoint 0 and then targets the next one. An empty array throws here.
        transform.position = WayPoints[CurrentWayPointIndex].transform.position;
        transform.parent = null;
        NextWaypoint();

    }

    private void AddSpeed() 
    {
       
        // The force magnitude stays at Speed whatever the distance, because the direction is
        // normalized.
        Direction3D = (WayPoints[CurrentWayPointIndex].transform.position - transform.position).normalized;
        Direction3D.z = 0;
        Direction = new Vector2(Direction3D.x, Direction3D.y);
        rb.AddForce(Direction*Speed);
    }
    // A continuous force, so it is added once per physics step
    void FixedUpdate()
    {
        AddSpeed();
    }

    private void NextWaypoint() 
    {
        // With three waypoints the index runs 0, 1, 2, 0.
        if (CurrentWayPointIndex < WayPoints.Length-1)
        {
            CurrentWayPointIndex++;
        }
        else
        {
            CurrentWayPointIndex = 0;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == WayPoints[CurrentWayPointIndex])
        {
            NextWaypoint();
           
        }
    }
}
