/*
 * On trigger entry, attaches a MoveAlongCurve that arcs the entering object from this waypoint to
 * the next one; the last waypoint does nothing.
 */
using UnityEngine;

public class JumpWaypoint : MonoBehaviour
{
	public GameObject nextWaypoint;    // Will be blank if we're at the end of the path
	public float height = 20f;
	public float speed = 1f;

	Vector3 start;
	Vector3 end;
	Vector3 middle;

	Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	void OnTriggerEnter(Collider other)
	{
        if(nextWaypoint == null)
        {
            return;
        }
        
		start = myTransform.position;
		end = nextWaypoint.transform.position;
		// The control point sits above the horizontal midpoint at start height plus height; start
		// (0,0,0), end (10,0,4) and height 20 give (5,20,2).
		middle = start + new Vector3((end.x - start.x)/2, height, (end.z - start.z)/2);
		
		MoveAlongCurve mac = other.gameObject.AddComponent<MoveAlongCurve>();
		mac.Init(start, end, middle, speed); 
	}
}
