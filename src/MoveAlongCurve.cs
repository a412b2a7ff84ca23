/*
 * Moves its object along a quadratic Bezier curve from start, pulled toward middle, to end. Each
 * LateUpdate advances a 0 to 1 parameter by speed per second, and the component removes itself on
 * reaching 1. Init must run right after AddComponent, as JumpWaypoint does, or every point stays
 * at zero.
 */
using UnityEngine;

public class MoveAlongCurve : MonoBehaviour 
{
    float speed = 1f;

    float curveTime = 0f;
    Vector3 start;
    Vector3 end;
    Vector3 middle;
    Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    public void Init(Vector3 start, Vector3 end, Vector3 middle, float speed)
    {
        this.start = start;
        this.end = end;
        this.middle = middle;
        this.speed = speed;
    }
    
    void LateUpdate() 
    {
        // With speed 1 the trip lasts about one second; with speed 0.5 it lasts two.
        curveTime += Time.deltaTime * speed;
        
        // The object is not snapped onto end; it keeps the last position computed before the
        // parameter reached 1.
        if (curveTime >= 1f) 
        {
            // Get there, I did
            Destroy(gameObject.GetComponent<MoveAlongCurve>());
            return;
        }
        
        // These weights are (1-t)², 2t(1-t) and t², which always sum to 1; at t = 0.5 they are
        // 0.25, 0.5 and 0.25.
        float startDistribution = Mathf.Pow(1 - curveTime, 2);
        float middleDistribution = 2 * curveTime * (1 - curveTime);
        float endDistribution = Mathf.Pow(curveTime, 2);
        
        // Percentages based on proximity
        float startAvg = startDistribution * start.x;
        float middleAvg = middleDistribution * middle.x;
        float endAvg = endDistribution * end.x;
        
        float calculatedX = startAvg + middleAvg + endAvg;
        
        // Percentages based on proximity
        startAvg = startDistribution * start.y;
        middleAvg = middleDistribution * middle.y;
        endAvg = endDistribution * end.y;
        
        float calculatedY = startAvg + middleAvg + endAvg;
        
        // Percentages based on proximity
        startAvg = startDistribution * start.z;
        middleAvg = middleDistribution * middle.z;
        endAvg = endDistribution * end.z;
        
        float calculatedZ = startAvg + middleAvg + endAvg;
        
        myTransform.position = new Vector3(calculatedX, calculatedY, calculatedZ);
    }
}
