using UnityEngine;

/// <summary>
/// One world of levels, as shown on the world and level select screens. Director collects the
/// World components on its own object. Data only.
/// </summary>
public class World : MonoBehaviour {
	
	public string title = string.Empty;
	// "soon" and "full" mark placeholder slots.
	public string[] levelNames = new string[0];
	public int minStarsNeeded = 0;
	public bool hasScoreAttack = false;
	
	// World select
	public Texture2D icon;
	public Texture2D lockedIcon;
	public Texture2D scoreIcon;
	
	// Level select
	public Texture2D levelOrb;
	public Texture2D levelCompleteOrb;
	public Texture2D levelLocked;
	public Texture2D levelNextLocked;
	public Texture2D comingSoon;
	public Texture2D fullVersion;
	
	// End screen
	public Texture2D winDecorator;
}
