/*
 * Drives the player through a barrel-launch cycle. EnteredBarrel parks the player in a barrel with
 * physics off, and Update keeps it there, turning a space release or a new touch into a shot.
 * DoShot launches it, and Fly moves it along shootDirection for a time set by the barrel.
 * StartGravityTimer then hands it to the rigidbody, while Fall ramps global gravity back up. Reset
 * restores the Awake pose and clears the flags for a restart.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Handles moving the player object after firing out of a barrel.
/// </summary>
[RequireComponent(typeof(Collider))]
public class Player : MonoBehaviour
{
    [HideInInspector]
    public Barrel lastBarrel;
    [HideInInspector]
    public EndGoal endingBarrel;

    [HideInInspector]
    public GameObject lines;
    [HideInInspector]
    public Transform myTransform;
    [HideInInspector]
    public Vector3 shootDirection;
    [HideInInspector]
    public float yRot;
    [HideInInspector]
    public float flameSize;
    [HideInInspector]
    public float flameSpeed;
    [HideInInspector]
    public float shootTimer = 0f;

	[HideInInspector]
	public bool watchingEvent = false;
    [HideInInspector]
    public bool inBarrel = false;
    [HideInInspector]
    public bool canShoot = false;
    [HideInInspector]
    public bool inEndingBarrel = false;

    public SkinnedMeshRenderer character;
    public MeshRenderer rocket;
    public ParticleSystem particleEmitter1;
    public ParticleSystem particleEmitter2;
    public ParticleSystem smokeEmitter;

    Rigidbody rigid;
    bool flying = false;
    bool falling = false;
    int gravityLoops = 5;

    Vector3 origPosition;
    Vector3 origRotation;

    void Awake()
    {
        // Enforce trigger collider for performance
		if (!collider.isTrigger)
		{
			collider.isTrigger = true;
		}

        // Set up the layers / tags
        // Player masks are usually set per level, so let's not do that here.
        tag = "Player";

        // A child named Lines must exist; it is hidden at start and shown later by CanShoot.
        lines = transform.FindChild("Lines").gameObject;
        if(lines.active)
        {
            lines.SetActiveRecursively(false);
        }

        myTransform = transform;
        rigid = rigidbody;
        
        yRot = myTransform.eulerAngles.y;

        if(particleEmitter1 != null)
        {
            // Base flame size and speed are saved so that DoShot can scale them by barrel power
            // without compounding.
            flameSize = particleEmitter1.startSize;
            flameSpeed = particleEmitter1.startSpeed;
        }

        // The spawn pose is kept for Reset.
        origPosition = myTransform.position;
        origRotation = myTransform.eulerAngles;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("KillVolume"))
        {
            HitKillVolume(other.transform.name);
        }
    }

    void Update()
    {
        // Nothing runs before the first barrel is entered, and a timeScale of zero or less stops
        // both input and movement.
        if(lastBarrel == null || Time.timeScale <= 0f)
        {
            return;
        }

        // A manual shot needs the player to be in a barrel that allows shooting, with no event
        // being watched, outside the ending barrel, and in a barrel not tagged Auto Shoot.
        if(inBarrel && canShoot && !watchingEvent && !inEndingBarrel && !lastBarrel.CompareTag("Auto Shoot"))
        {
            if (Input.GetKeyUp("space"))
            {
                if(Director.game != null)
                {
                    // With a game present, the shot goes through CheckShot; without one, Shoot
                    // fires directly.
                    Director.game.CheckShot();
                }
                else
                {
                    Shoot();
                }
            }

            if(Input.touchCount > 0)
            {
                // Only a touch that began this frame counts, so a held finger fires only once.
                if(Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if(Director.game != null)
                    {
                        Director.game.CheckShot();
                    }
                    else
                    {
                        Shoot();
                    }
                }
            }
        }

        if(inEndingBarrel)
        {
            if(Input.GetKeyUp("space"))
            {
                // In the ending barrel, both a space release and a new touch speed up the tap
                // animation.
                endingBarrel.ExpandBarrel();
            }

            if(Input.touchCount > 0)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    endingBarrel.ExpandBarrel();
                }
            }
        }

        if(inBarrel)
        {
            // While seated, the player copies the barrel's position each frame and the aiming
            // lines copy its rotation, so moving or rotating barrels carry them along.
            myTransform.position = lastBarrel.myTransform.position;
            lines.transform.rotation = lastBarrel.myTransform.rotation;
        }

        if(lastBarrel.rotating)
        {
            // lastBarrel stays set after a shot, so this keeps rotating the last barrel even while
            // the player flies.
            lastBarrel.Rotate();
        }

        if(flying)
        {
            Fly();
        }

        if(falling)
        {
            Fall();
        }
    }

    void ExpandEndingBarrel()
    {
    }

    void FixedUpdate()
    {
        if(inBarrel && lastBarrel.movingAnimation != null)
        {
            // Moving-barrel acceleration runs at the physics rate, and only while the player is
            // seated.
            lastBarrel.AccellerateMovingBarrel();
        }
    }

    void HitKillVolume(string objectName)
    {
        if(rigid != null)
        {
            // Handing the body back to physics lets the player fall after touching the kill
            // volume.
            rigid.isKinematic = false;
            rigid.useGravity = true;
        }

        if(Director.game != null)
        {
            if(Director.game.hasSecondLife)
            {
                Director.game.GiveSecondLife(false);
            }
            else
            {
                Director.analytics.RecordEvent("Lost on level " + Director.currentLevel + " from object " + objectName);
                Director.game.GameOver();
            }
        }
    }

	// Here for callback from level editor so player can check audio manager is there
	public void StartLevel()
    {
		Director.game.PlaySound("level start voice", 100);
    }

    // Called from Barrel
    public void EnteredBarrel(Barrel barrel)
    {
        inBarrel = true;
        // Clearing flying stops Fly from carrying the player away from the barrel that caught it.
        flying = false;
        lastBarrel = barrel;

        Utilities.GetComponent<Light>(myTransform).enabled = false;

		// Kinematic with no gravity keeps the rigidbody from pulling the player off the barrel.
		rigid.useGravity = false;
        rigid.isKinematic = true;

        if(particleEmitter1 != null)
        {
            particleEmitter1.enableEmission = false;
            particleEmitter2.enableEmission = false;
            smokeEmitter.enableEmission = false;
        }

        if(Director.game != null)
        {
            Director.game.PlaySound("impact", 20);
            Director.game.StopSound("flame");
            Director.game.StopSound("flame stop");
        }

        // Render everything except layer 8 while sitting in the barrel
        Camera.main.cullingMask = ~(1 << 8);
    }

    public void Shoot()
    {
        lastBarrel.Shoot();
    }

    public IEnumerator DoShot()
    {
        Utilities.TogglePlayerRenderer(this, true);

		lines.SetActiveRecursively(false);

        rigid.useGravity = false;
        rigid.isKinematic = true;

        if(particleEmitter1 != null)
        {
            particleEmitter1.enableEmission = true;
            particleEmitter2.enableEmission = true;

            // The multiplier is power - 8 clamped to 1..3: power 9 or less gives 1, power 10 gives
            // 2, and power 11 or more gives 3.
            particleEmitter1.startSpeed = flameSpeed * Mathf.Clamp(lastBarrel.power - 8, 1, 3);
            particleEmitter1.startSize = flameSize * Mathf.Clamp(lastBarrel.power - 8, 1, 3);
        }

        // -1 sets every bit, so all layers render again, undoing the mask set in EnteredBarrel.
        Camera.main.cullingMask = -1;
        Utilities.GetComponent<Light>(myTransform).enabled = false;

        if(Director.game != null)
        {
            Director.game.PlaySound("flame", 100);
            Director.game.PlaySound("launch yell", 20);
        }

        // The launch direction is the barrel's local up axis in world space.
        shootDirection = lastBarrel.myTransform.up;
        AdjustPlayerRotation();

        // The timer and flying start only after this frame ends, so Fly's first step happens in a
        // later Update.
        yield return new WaitForEndOfFrame();
        
        shootTimer = Time.time;
        flying = true;

        inBarrel = false;
    }

    // Called from Barrel
    public void AdjustPlayerRotation(float zRot = 1337)
    {	
        float x = 0;
        float y = 0;
        float z = 0;

        // Only shots pointing mostly left (x below -0.5) flip 180 on x, and a strong up or down
        // component then adds 90 or -90 on z.
        if(shootDirection.x < -0.5f)
        {
            x = 180;
            
            if(shootDirection.y < -0.5f)
            {
                z = -90;
            }
            else if(shootDirection.y > 0.5f)
            {
                z = 90;
            }
        }

        // 1337 means no z angle was passed, so the barrel's own z angle is used; for example,
        // direction (-0.7, 0.7, 0) gives (180, 0, barrel z + 90).
        if(zRot == 1337)
        {
            zRot = lastBarrel.myTransform.eulerAngles.z;
        }

        myTransform.eulerAngles = new Vector3(x, y, zRot + z);
    }

    public void CanShoot(bool active = true)
    {
        canShoot = active;

        if(Director.game != null)
        {
            // Only show the lines if we've decided to load them at level start screen (via options)
            if(Director.game.showTrajectory)
            {
                // The lines follow canShoot only when the game's showTrajectory is on; without a
                // game they are left as they are.
                lines.SetActiveRecursively(canShoot);
            }
        }
    }

    void Fly()
    {
        // If something else turned gravity on, such as a kill volume handing the player back to
        // physics, powered flight simply ends.
        if(rigid.useGravity)
        {
            flying = false;
            return;
        }

        // Powered flight lasts five times the barrel's gravityTimer; a gravityTimer of 0.4 gives 2
        // seconds after shootTimer.
        if(Time.time - shootTimer > lastBarrel.gravityTimer * 5)
        {
            flying = false;
            StartGravityTimer();
            return;
        }

        float slowTimeMod = 1;
        if(Director.game != null && Director.game.slowTime)
        {
            slowTimeMod = 2;
        }

        // Per second, the player moves power × 1.7 units along shootDirection, doubled while the
        // game's slowTime is on.
        Vector3 translate = shootDirection * (lastBarrel.power * slowTimeMod) * 1.7f * Time.deltaTime;
        myTransform.Translate(translate, Space.World);
    }

    void StartGravityTimer()
    {
        if(Director.game != null)
        {
            Director.game.PlaySound("flame stop", 100);
            Director.game.PlaySound("flame stop voice", 20);
            Director.game.StopSound("flame");
        }

        rigid.useGravity = true;
        rigid.isKinematic = false;
		// The body leaves with a velocity of power × 1.9125 along shootDirection, carrying the
		// launch into the fall.
		rigid.velocity = shootDirection * lastBarrel.power * 1.9125f;

        if(particleEmitter1 != null)
        {
            smokeEmitter.enableEmission = true;
            particleEmitter1.enableEmission = false;
            particleEmitter2.enableEmission = false;
        }

        // Physics.gravity is global, so zeroing it here and ramping it back in Fall affects every
        // rigidbody in the scene.
        Physics.gravity = Vector3.zero;
        falling = true;
    }

    void Fall()
    {
        float originalGravity;

        // In case we aren't starting from Main scene
        if(Director.game == null)
        {
            // -20 is the fallback gravity when there is no game.
            originalGravity = -20f;
        }
        else
        {
            originalGravity = Utilities.originalGravity;
        }

        if(Physics.gravity.y <= originalGravity)
        {
            Physics.gravity = new Vector3(0, originalGravity, 0);
            falling = false;
            return;
        }

        // Each call adds originalGravity / gravityLoops; with -20 and 5 loops, gravity goes 0, -4,
        // -8, -12, -16, -20, and the next call clamps it and stops falling.
        float fallAmount = originalGravity / gravityLoops + Physics.gravity.y;
        Physics.gravity = new Vector3(0, fallAmount, 0);
    }

    public void Reset()
    {
        // Clearing lastBarrel makes Update return early until a barrel is entered again.
        lastBarrel = null;

        lines.SetActiveRecursively(false);

        shootDirection = Vector3.zero;
        shootTimer = 0f;
        watchingEvent = false;
        inBarrel = false;
        canShoot = false;
        inEndingBarrel = false;
        flying = false;
        falling = false;
        gravityLoops = 5;

        rigid.useGravity = true;
        rigid.isKinematic = false;
        rigid.velocity = Vector3.zero;

        Camera.main.cullingMask = -1;

        myTransform.position = origPosition;
        myTransform.eulerAngles = origRotation;

        VikingHelmet[] helmets = Utilities.GetComponentsInChildren<VikingHelmet>(myTransform);

        foreach(VikingHelmet helmet in helmets)
        {
            if(helmet.gameObject.active)
            {
                // An active helmet child is hidden unless Director.player still reports having a
                // Viking helmet.
                if(!Director.player.HasVikingHelmet())
                {
                    helmet.gameObject.SetActiveRecursively(false);
                }
            }
        }
    }
}
