using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	private float accum = 0f; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	public float updateInterval = 0.5f;
	
	private string output = string.Empty;
	
	void  Start ()
	{
		timeleft = updateInterval;	
	}
	
	void  Update ()
	{
		timeleft -= Time.deltaTime;
		// Sums each frame's rate scaled by timeScale, e.g. 30 frames of 1/60 s at scale 1 sum to
		// 1800, averaging 60.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			output = string.Format("{0:F2} FPS",fps);
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
	
	void OnGUI() {
		// Flexible space on both sides centers the label across the full screen width.
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
		GUILayout.FlexibleSpace();
		GUILayout.Label(output);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
}
