/*
 * Shuttles objectToMove between the positions of child transforms named Start and End, moving at
 * most speed units each frame and, when loop is set, reversing once it is near the target.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour
{
	public Transform objectToMove;
	public float speed = 0.05f;
	public bool loop = true;
	[HideInInspector]
	public bool moveToEnd = true;

	// Once we're this close, we'll move to the next position.
	float closeness = 0.01f;

	Vector3 start;
	Vector3 end;
	Transform platformAssistant;

	void Awake()
	{
		start = transform.Find("Start").position;
		end = transform.Find("End").position;

		objectToMove.position = start;
	}

	void LateUpdate()
	{
		Vector3 target = end;

		if(!moveToEnd)
		{
			target = start;
		}

		objectToMove.position = Vector3.MoveTowards(objectToMove.position, target, speed);

		if(loop)
		{
			// closeness is compared with the squared distance, so reversal happens within 0.1
			// units.
			if((target - objectToMove.position).sqrMagnitude < closeness)
			{
				moveToEnd = !moveToEnd;
			}
		}
	}
}
