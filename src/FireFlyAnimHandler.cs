/*
 * Plays one firefly clip chosen at random when the object starts.
 */
using UnityEngine;

public class FireFlyAnimHandler : MonoBehaviour
{
	
	void Start ()
	{
		SetAndPlayAnimation();
	}
	
	void SetAndPlayAnimation() {
		string animName;
		// The integer Range excludes its maximum, so picks run 1 to clip count.
		switch(Random.Range(1,animation.GetClipCount() + 1)) {
		case 1:
			animName = "FireFly";
			break;
		case 2:
			animName = "FireFly2";
			break;
		case 3:
			animName = "FireFly3";
			break;
		case 4:
			animName = "FireFly4";
			break;
		default:
			animName = "FireFly";
			break;
		}
		animation.Play(animName);
	}
}
