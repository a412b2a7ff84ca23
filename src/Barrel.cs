using UnityEngine;

/// <summary>
/// A barrel that catches the player and fires it along its up axis. The collider is forced to be
/// a trigger.
/// </summary>
[RequireComponent(typeof(Collider))]
public class Barrel : MonoBehaviour {
	
	// The shot's speed; the player flies at power × 1.7 for gravityTimer × 5 seconds.
	public float power = 10f;
	public float gravityTimer = 1f;
	
	// Degrees per second about z while rotating.
	public bool rotating = false;
	public float rotationSpeed = 90f;
	
	// A barrel that travels: its animation speeds up by acceleration each physics step, up to
	// maxSpeed.
	public Animation movingAnimation = null;
	public float acceleration = 0.01f;
	public float maxSpeed = 2f;
	
	[HideInInspector]
	public Transform myTransform;
	[HideInInspector]
	public ExplodingBarrel explodingBarrel;
	[HideInInspector]
	public Barrel cloneBarrel;
	
	private Player player;
	
	void Awake() {
		if (!collider.isTrigger) collider.isTrigger = true;
		myTransform = transform;
	}
	
	void OnTriggerEnter(Collider other) {
		if (!other.CompareTag("Player")) return;
		
		Player entered = Utilities.GetComponent<Player>(other);
		if (entered == null) return;
		
		// The intact copy is made before the player can leave.
		if (cloneBarrel == null) {
			GameObject copy = Instantiate(gameObject, myTransform.position, myTransform.rotation) as GameObject;
			copy.SetActiveRecursively(false);
			// In the level, so that a replay clears it with the rest.
			copy.transform.parent = myTransform.parent;
			cloneBarrel = Utilities.GetComponent<Barrel>(copy.transform);
		}
		
		player = entered;
		player.EnteredBarrel(this);
		Utilities.TogglePlayerRenderer(player, false);
		player.AdjustPlayerRotation();
		player.CanShoot();
	}
	
	/// <summary>
	/// Fires the player, only while it sits in this barrel and may shoot.
	/// </summary>
	public void Shoot() {
		if (player == null || player.lastBarrel != this || !player.inBarrel || !player.canShoot) return;
		
		player.CanShoot(false);
		
		if (explodingBarrel != null) {
			explodingBarrel.StartCoroutine(explodingBarrel.ShootAnimation());
		}
		
		player.StartCoroutine(player.DoShot());
	}
	
	public void Rotate() {
		Vector3 euler = myTransform.eulerAngles;
		myTransform.eulerAngles = new Vector3(euler.x, euler.y, euler.z + rotationSpeed * Time.deltaTime);
	}
	
	public void AccellerateMovingBarrel() {
		AnimationState state = movingAnimation[movingAnimation.clip.name];
		state.speed = Mathf.Min(state.speed + acceleration, maxSpeed);
	}
	
	/// <summary>
	/// Switches on the copy kept where the barrel stood when the player entered it.
	/// </summary>
	public void ActivateClone() {
		cloneBarrel.gameObject.SetActiveRecursively(true);
	}
}
