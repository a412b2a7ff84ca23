/*
 * Shows the helmet only when the player owns it: hidden in Awake, restored in Start or by
 * GotHelmet.
 */
using UnityEngine;

public class VikingHelmet : MonoBehaviour 
{
	
	public GameObject helmet;
	[HideInInspector]
	public bool hasHelmet = false;
	
	void Awake () 
	{
		helmet.SetActiveRecursively(false);
	}
	
	void Start () 
	{
		// With no Director.player the helmet stays hidden from Awake.
		if (Director.player != null) {
			if (Director.player.HasVikingHelmet()) {
				hasHelmet = true;
				helmet.SetActiveRecursively(true);
			}
			else {
				helmet.SetActiveRecursively(false);
			}
		}
	}
	
	public void GotHelmet() {
		hasHelmet = true;
		helmet.SetActiveRecursively(true);
	}
}
