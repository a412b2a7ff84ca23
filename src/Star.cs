using UnityEngine;
using System.Collections;

/// <summary>
/// The collider is forced into trigger mode so the player passes through and OnTriggerEnter fires.
/// </summary>
[RequireComponent(typeof(Collider))]
public class Star : MonoBehaviour {
	
	public float timeBeforeFading; // before starting to fade.
	public AnimationClip disappear;
	public AnimationClip collect;
	public GameObject fireflyPrefab;
	public int starOrder = 1;

	bool collected;
	bool disappearing;
	
	float startTime;
	bool started;

	GameObject plusTenClone;

	// Use this for initialization
	void Awake () {
		if (!collider.isTrigger)
		{
			collider.isTrigger = true;
		}

		// clone the firefly prefab we want to use here , to prevent this error: "Moving object to destroyed scene" later on.
		fireflyPrefab.SetActiveRecursively(false);
		ClonePlusTen();
	}

	/// <summary>
	/// Swaps in a fresh inactive copy of the spare, so the star can be collected again with a
	/// working firefly.
	/// </summary>
	public void Reset()
	{
		Destroy(fireflyPrefab);
		fireflyPrefab = Instantiate(plusTenClone) as GameObject;
	}
	
	
	/// <summary>
	/// Keeps an inactive spare of the firefly so fireflyPrefab can be rebuilt after it has been
	/// destroyed.
	/// </summary>
	void ClonePlusTen()
	{
		if (plusTenClone != null)
		{
			Destroy(plusTenClone);
		}
		plusTenClone = Instantiate(fireflyPrefab) as GameObject;
		plusTenClone.SetActiveRecursively(false);
	}

	
	void OnTriggerEnter( Collider other ) {
		// The collected check stops a second scoring from repeated trigger entries.
		if(other.CompareTag("Player") && !collected) {
			if (Director.game != null) Director.game.DoCollectedStar(starOrder);
			StartCoroutine(Collect());
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Only start the timer once the level is done panning.
		if (!started && Director.game != null 
		    && Director.game.pan != null && 
		    Director.game.pan.finishedPanning) {
			startTime = Time.time;	
			started = true;
		}
				
		// Freeze for the firefly collection screen.
		if (Director.game != null && !Director.game.freezeStars && !collected && !disappearing && started
		    && Time.time-startTime>timeBeforeFading) {
			StartCoroutine(Disappear());	
		}
	}
	
	IEnumerator Disappear() {
		// Set before anything else so Update does not start this coroutine again on each frame.
		disappearing = true;
		// play the disappear animation :
		animation.Stop();
		animation.clip = disappear;
		animation.Play();
		
		yield return new WaitForSeconds(2.5f);
		// A star touched while it fades is collected, not missed.
		if (collected) yield break;
		Director.game.MissedStar(starOrder);
		gameObject.SetActiveRecursively(false);
		
	}
	
	IEnumerator Collect()
	{

		if (collect != null)
		{
			animation.Stop();
			animation.clip = collect;
			animation.Play();
		}
		
		collected = true;
		collider.enabled = false;
		if (Director.game != null) Director.game.DoCollectedCoin(10);
		
		// instantiate the firefly:
		
		if (fireflyPrefab==null)
		{
			fireflyPrefab = Instantiate(plusTenClone) as GameObject;
		}
		

		GameObject firefly = Instantiate(fireflyPrefab, transform.position, Quaternion.identity) as GameObject;

		Vector3 rot = firefly.transform.eulerAngles;
		// Rotation starts as identity, so the firefly ends at (-90, 0, 0).
		Vector3 newRot = new Vector3(-90f, rot.y, rot.z);

		firefly.transform.eulerAngles = newRot;

		// The copy inherits the inactive state set in Awake, so it must be switched on.
		firefly.SetActiveRecursively(true);

		yield return new WaitForSeconds(1.5f);
		gameObject.SetActiveRecursively(false);

		
		
	}	
}
