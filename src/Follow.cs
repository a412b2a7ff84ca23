/*
 * Camera rig that smoothly tracks a target from distance units behind it. It also scrolls optional
 * background and midground layers for parallax and keeps a scene Audio Listener on the target.
 * While in water, the camera's height stays at the value captured by InWater. KillCam halves the
 * distance, shifts the camera left by 0.5 and starts a self-restarting coroutine that nudges the
 * camera toward the target. StopKillCam ends that loop and restores the distance read in Awake.
 */
using UnityEngine;
using System.Collections;

public class Follow : MonoBehaviour 
{
	public Transform target;
	public float distance = 10F;
	public float smooth = 30F;
	
	public Transform background;
	public float backgroundSpeed;
	public Transform midground;
	public float midgroundSpeed;

	[HideInInspector]
	public bool inWater;
	private float heightInWater;
	private float xOffset;
	
	private float origDistance;
	
	private Transform myTransform;
	private Transform audioListener;
	
	private bool doKillCam = false;
	
	private Vector3 velocity = Vector3.zero;
	private float smoothTime = 0.13F;
	
	private void Awake()
	{
		// Read before any volume or kill cam changes distance, so StopKillCam returns to this
		// starting value.
		origDistance = distance;
		myTransform = transform;
		
		GameObject listener = GameObject.Find("Audio Listener");
		if(listener == null)
		{
			Debug.LogWarning("Audio Listener prefab doesn't exist in this scene");
			return;
		}
		audioListener = listener.transform;
	}
	
	private void Update()
	{
		Parallax(background, backgroundSpeed);
		Parallax(midground, midgroundSpeed);
		if(audioListener != null) audioListener.position = target.position;
	}

	private void LateUpdate ()
	{
		Vector3 p = target.position;
		Vector3 newPosition = new Vector3(p.x + xOffset, inWater ? heightInWater : p.y, p.z - distance);
		myTransform.position = Vector3.SmoothDamp(myTransform.position, newPosition, ref velocity, smoothTime);
	}
	
	private void Parallax(Transform layer, float amount)
	{
		if(layer == null) return;
		float dist = target.position.x - myTransform.position.x;
		Vector3 origPosition = layer.position;
		Vector3 newPosition = new Vector3(origPosition.x + (dist * amount), origPosition.y, origPosition.z);
		
		// With smooth 30 and a 0.02 s frame, t is 0.6; Lerp clamps t at 1 on long frames.
		layer.position = Vector3.Lerp(origPosition, newPosition, Time.deltaTime * smooth);
	}
	
	public void OutOfWater()
	{
		inWater = false;
	}

	public void InWater()
	{
		heightInWater = myTransform.position.y;
		inWater = true;
	}
	
	public void KillCam()
	{
		distance /= 2;
		xOffset += -0.5f;
		doKillCam = true;
		StartCoroutine(DoKillCam());
	}
	
	public void StopKillCam()
	{
		distance = origDistance;
		doKillCam = false;
		xOffset = 0;
	}
	
	private IEnumerator DoKillCam()
	{
		float length = 1.5f;
		int frames = 30;
		Vector3 pos = target.position;
		Vector3 newPosition = new Vector3(pos.x + xOffset, pos.y, pos.z - distance);
		myTransform.position = Vector3.MoveTowards(myTransform.position, newPosition, 1);
		// Yields Utilities.Wait(0.05), since 1.5/30 is 0.05, then relaunches itself while
		// doKillCam is still set.
		yield return Utilities.Wait(length/frames);
		if(doKillCam) StartCoroutine(DoKillCam());
	}
}
