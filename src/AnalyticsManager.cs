using UnityEngine;

public class AnalyticsManager
{
	public AnalyticsManager()
	{
		// Each constructed instance records a launch event.
		RecordEvent("Application Launched");
	}
	
	public void RecordEvent(string name)
	{
		
	}
	public void RecordEvent(string name, string dataName, int data)
	{
		
	}
	
	public void RecordPurchaseEvent(string name, float price)
	{
	}
}
