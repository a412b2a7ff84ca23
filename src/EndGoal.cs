/*
 * Drives the level's ending barrel. When the player enters the trigger, the player object is
 * flagged and deactivated, the barrel-entry clip plays, the main camera's Follow is retargeted,
 * and the rocket is shown. Animation events then call BeginTaps and EndTaps. Between them, each
 * tap read by Player calls ExpandBarrel to speed up the tap clip. FinishLevel hands off to the
 * game when one exists and only warns otherwise.
 */
using UnityEngine;

public class EndGoal : MonoBehaviour
{
    public GameObject frocket;
    public Transform newCameraTarget;
    public float newCameraDistance;
    public Animation tapAnimation;
    public AnimationClip enteredBarrelClip;
    public AnimationClip tapAnimationClip;
    public AnimationClip endTapAnimationClip;

    Player player;

    void Awake()
    {
        if(frocket != null)
        {
            frocket.SetActiveRecursively(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            player = Utilities.GetComponent<Player>(other);
            player.inEndingBarrel = true;
            other.gameObject.SetActiveRecursively(false);

            // Animate rocket firing
            tapAnimation.Stop();
            tapAnimation.clip = enteredBarrelClip;
            tapAnimation.Play();

            // Move camera
            Follow follow = Utilities.GetComponent<Follow>(Camera.main.transform);
            follow.target = newCameraTarget;
            follow.distance = newCameraDistance;

            if(frocket != null)
            {
                frocket.SetActiveRecursively(true);
            }
        }
    }

    public void FinishLevel()
    {
        if(Director.game != null)
        {
            Director.game.FinishLevel();
        }
        else
        {
            Debug.LogWarning("Must play from Main for level to finish");
        }
    }

    public void ExpandBarrel()
    {
		// Each call adds 0.1 to the tap clip's speed, so five taps raise it from the 1 set in
		// BeginTaps to 1.5.
		tapAnimation[tapAnimationClip.name].speed += 0.1f;
	}

    // Triggered by tapAnimation animation
    public void BeginTaps()
    {
        player.inEndingBarrel = true;
        // Registering this goal on the player is what lets Player's Update send taps to
        // ExpandBarrel.
        player.endingBarrel = this;
        tapAnimation.clip = tapAnimationClip;
        tapAnimation[tapAnimationClip.name].speed = 1f;
		tapAnimation.Play();
	}

    // Triggered by tapAnimation animation
    public void EndTaps()
    {
        tapAnimation.Stop();
        tapAnimation.clip = endTapAnimationClip;
        tapAnimation[endTapAnimationClip.name].speed = 1f;
        tapAnimation.Play();
    }
}
