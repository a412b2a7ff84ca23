using UnityEngine;

public class AnalyticsManager
{
	public AnalyticsManager()
	{
		// Each constructed instance records a launch event.
		RecordEvent("Application Launched");
	}
	
	// The analytics service is not rebuilt: each event goes to the log as one line.
	public void RecordEvent(string name)
	{
		Debug.Log("Analytics: " + name);
	}
	public void RecordEvent(string name, string dataName, int data)
	{
		Debug.Log("Analytics: " + name + " (" + dataName + ": " + data + ")");
	}
	
	public void RecordPurchaseEvent(string name, float price)
	{
		Debug.Log("Analytics: " + name + " (price: " + price + ")");
	}
}
