/*
 * Performs one configurable action on objectToTrigger (enable, disable, destroy, spawn, call a
 * method, or control animation) when the player enters, stays, presses a key, leaves, or on start.
 * The action, timing mode and animation are chosen by string lookups into action, timeBehaviour
 * and animationsRuntime. Activation can be delayed with Invoke, and after an action a chained
 * delayedAction trigger is activated, inheriting objectToTrigger when it has none. Deactivate only
 * disables the component, which makes later Activate calls do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class Trigger : MonoBehaviour {
	
	[HideInInspector]
	public float updateInterval;
	
	public string functionName = string.Empty;
	public Trigger delayedAction = null;
	public Trigger spawnedObjectAction = null;
	public Transform spawnPoint = null;
	public Object objectToTrigger = null;
	public string inputKeyName = string.Empty;
	public TriggerType triggeredBy = TriggerType.Proximity;
	public float timeDelay = 0f;
	public bool delayAction = false;
	public bool doActionToSpawnedObject = false;
	public string[] animations = null;
	public AnimationClip animationTarget = null;
	public string[] animationsRuntime = new string[0];
	public float animationSpeed = 1f;
	public bool loopAnimation = false;
	/// <summary>
	/// Labels in the same order as TriggerType.
	/// </summary>
	public string[] triggeredByNames = new string[] { "Proximity", "Stay", "Button", "On Start", "On Exit", "None" };
	/// <summary>
	/// DoAction compares action[b] to these exact strings; an entry matching no case performs
	/// nothing but still fires delayedAction.
	/// </summary>
	public string[] action = new string[] { "Enable", "Disable", "Destroy", "Call Function", "Spawn Object", "Play Animation", "Stop Animation", "Pause Animation", "Resume Animation" };
	public string[] timeBehaviour = new string[] { "Start Trigger", "Deactivate Trigger", "None" };
	/// <summary>
	/// b picks the action, c the timing mode and e the animation entry.
	/// </summary>
	public int a, b, c, d, e; // These are indexes
	private Object spawnedObject = null;
	public float pausedAnimationSpeed = 1f;
	
	public enum TriggerType { Proximity, Stay, Button, Start, Exit, None}
	
	void Awake() {
		StartCoroutine(Refresh());
	}
	
	/// <summary>
	/// Restarts itself instead of looping, so each ten-second cycle begins a new coroutine.
	/// </summary>
	IEnumerator Refresh() {
		updateInterval++;
		yield return new WaitForSeconds(10f);
		StartCoroutine(Refresh());
	}
	
	void Start() {
		// If this trigger's own action is a pause, the chained trigger's saved speed is seeded
		// with this trigger's animationSpeed.
		if (delayedAction != null && action[b] == "Pause Animation") {
			delayedAction.pausedAnimationSpeed = animationSpeed;
		}
		
		if (triggeredBy == TriggerType.Start) {
			DoAction();	
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag != "Player") return;

		// Stay triggers start on entry and are disabled again on exit.
		if (triggeredBy == TriggerType.Proximity || triggeredBy == TriggerType.Stay) {
			Activate();
		}	
		
	}

	void OnTriggerStay(Collider other) {
		if (other.tag != "Player") return;
		
		if (triggeredBy == TriggerType.Button && Input.GetKeyUp(inputKeyName)) Activate();
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag != "Player") return;
		
		// Button triggers are deactivated on exit as well.
		if (triggeredBy == TriggerType.Stay || triggeredBy == TriggerType.Button) {
			Deactivate();
		}
		
		if (triggeredBy == TriggerType.Exit) {
			Activate();	
		}
			
	}
	
	public void Activate() {
				
		// A disabled component ignores activation, which is how Deactivate stops the trigger.
		if (enabled) {
			if (delayAction) {
				// With delayAction set, timeBehaviour[c] chooses whether the delay leads to the
				// action or to disabling this trigger; the None entry does nothing at all.
				if (timeBehaviour[c] == "Start Trigger") {
					// Invoke finds the method by name, so these strings must match the method
					// names.
					Invoke("DoAction",timeDelay);
				}
				else if (timeBehaviour[c] == "Deactivate Trigger") {
					Invoke("Deactivate",timeDelay);
				}
			}
			else {
				DoAction();	
			}
		}
	}
	
	public void Deactivate() {
		enabled = false;
	}
	
	void DoAction() {
		switch(action[b]) {
			case "Enable":
				// A MonoBehaviour is enabled; a GameObject is activated together with all its
				// children.
				if (objectToTrigger is MonoBehaviour) {
					(objectToTrigger as MonoBehaviour).enabled = true;
				}
				else if (objectToTrigger is GameObject) {
					(objectToTrigger as GameObject).SetActiveRecursively(true);
				}
				break;
			case "Disable":
				if (objectToTrigger is MonoBehaviour) {
					(objectToTrigger as MonoBehaviour).enabled = false;
				}
				else if (objectToTrigger is GameObject) {
					(objectToTrigger as GameObject).SetActiveRecursively(false);	
				}
				break;
			case "Spawn Object":
				// objectToTrigger serves as the template here, and spawnPoint must be set.
				spawnedObject = Instantiate(objectToTrigger, spawnPoint.position, spawnPoint.rotation);
				// Should we do an action with our spawned object?
				if (doActionToSpawnedObject) {
					// Setting None means none of the collider callbacks can fire the follow-up
					// trigger; it is then pointed at the new instance and activated at once.
					spawnedObjectAction.triggeredBy = TriggerType.None;
					spawnedObjectAction.objectToTrigger = spawnedObject;
					spawnedObjectAction.Activate();
				}
				break;
			case "Call Function":
				if (objectToTrigger is MonoBehaviour) {
					// The Auto Shoot tag overwrites the functionName field, so this and every
					// later call use Shoot.
					if ((objectToTrigger as MonoBehaviour).transform.CompareTag("Auto Shoot")) {
						functionName = "Shoot";	
					}
               		(objectToTrigger as MonoBehaviour).Invoke(functionName,0f);
				}
				else if (objectToTrigger is GameObject) {
					// GameObjects and other components receive the call through BroadcastMessage,
					// reaching their scripts and children.
					if ((objectToTrigger as GameObject).CompareTag("Auto Shoot")) {
						functionName = "Shoot";	
					}
                    (objectToTrigger as GameObject).BroadcastMessage(functionName);
				}
				else if (objectToTrigger is Component) {
					if ((objectToTrigger as Component).CompareTag("Auto Shoot")) {
						functionName = "Shoot";
					}
					(objectToTrigger as Component).BroadcastMessage(functionName);
				}
				break;
			case "Destroy":
				Destroy(objectToTrigger);
				break;
			case "Play Animation":
				// animationsRuntime is copied from animations once, on the first play, and then
				// reused.
				if (animationsRuntime.Length == 0) {
					List<string> myList = new List<string>();
					foreach(string animationName in animations) {
						myList.Add(animationName);	
					}
					animationsRuntime = myList.ToArray();
				}
				
				Animation anim = new Animation();
				
				if (objectToTrigger is Animation) {
					anim = objectToTrigger as Animation;
				}
				else if (objectToTrigger is GameObject) {
					anim = (objectToTrigger as GameObject).animation;
				}
				
				// An already playing animation is resumed at animationSpeed instead, and the early
				// return skips the chained trigger.
				if (anim.isPlaying) {
					ResumeAnimation();
					return;	
				}
				
				// Set the speed that the animation should run at
				anim[animationsRuntime[e]].speed = animationSpeed;
				// Making the chosen state the default clip lets StartAnimation start it with a
				// nameless Play().
				anim.clip = anim[animationsRuntime[e]].clip;
				StartCoroutine(StartAnimation());
				break;
			case "Stop Animation":
				if (objectToTrigger is Animation) {
					(objectToTrigger as Animation).Stop();
				}
				else if (objectToTrigger is GameObject) {
					(objectToTrigger as GameObject).animation.Stop();	
				}
				break;
			case "Pause Animation":
				if (objectToTrigger is Animation) {
					PauseAnimation((objectToTrigger as Animation),true);
				}
				else if (objectToTrigger is GameObject) {
					PauseAnimation((objectToTrigger as GameObject).animation,true);
				}
				break;
			case "Resume Animation":
				ResumeAnimation();
				break;	
		}
		
		// Take care of the action to trigger after action has occurred
		if (delayedAction) {
			if (delayedAction.objectToTrigger == null) {
				delayedAction.objectToTrigger = objectToTrigger;
			}
			
			// Going through Activate means its own enabled check and delay settings apply.
			delayedAction.Activate();
		}
	}
	
	void ResumeAnimation() {
		// Resuming uses this trigger's animationSpeed, replacing any speed saved by a pause.
		pausedAnimationSpeed = animationSpeed;
		
		if (objectToTrigger is Animation) {
			PauseAnimation((objectToTrigger as Animation),false);
		}
		else if (objectToTrigger is GameObject) {
			PauseAnimation((objectToTrigger as GameObject).animation,false);	
		}
	}
	
	/// <summary>
	/// Plays the default clip, waits its length, and starts a new coroutine for each further cycle
	/// while loopAnimation is set.
	/// </summary>
	IEnumerator StartAnimation() {
		Animation anim = new Animation();
		
		if (objectToTrigger is Animation) {
			anim = (objectToTrigger as Animation);
		}
		else if (objectToTrigger is GameObject) {
			anim = (objectToTrigger as GameObject).animation;
		}
		
		anim.Play();
		
		yield return new WaitForSeconds(anim.clip.length);
		
		if (loopAnimation) {
			StartCoroutine(StartAnimation());	
		}
	}
	
	/// <summary>
	/// Every animation state is paused, or resumed at pausedAnimationSpeed.
	/// </summary>
	void PauseAnimation(Animation anim, bool pause) {
		if (pause) {
			foreach(AnimationState animState in anim) {
				// One field holds the saved speed, so after the loop it is the last state's speed,
				// which every state gets back on resume.
				pausedAnimationSpeed = animState.speed;
				animState.speed = 0f;	
			}
		}
		else {
			foreach(AnimationState animState in anim) {
				animState.speed = pausedAnimationSpeed;	
			}
		}
	}
}
