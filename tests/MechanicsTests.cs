/*
 * Builds small scenes by hand with Scenes.Make and the helpers below, adds one gameplay component
 * at a time, and runs frames with Do to check positions, velocities, angles and active states.
 * Most tests build straight into the title scene that GameTest starts; some first play the first
 * level to use its player and barrels, and some build inside Engine.Build. Triggers are boxes of
 * edge 2 at x 0, and bodies are unit boxes with a kinematic rigidbody. So a body placed at x 0
 * overlaps a trigger, and one moved to x 50 or 100 has left it.
 */
using UnityEngine;
using Xunit;
using Kind = Trigger.TriggerType;

/// <summary>Movement and hazards, each placed in the running game as a scene would place it.</summary>
public class MechanicsTests : GameTest {
	
	/// <summary>
	/// Makes a named object at (x, y), optionally under a parent, with a cube collider of the given
	/// edge that is a trigger unless told otherwise.
	/// </summary>
	static GameObject Box(string name, float x, float y, float size, bool trigger = true, Transform parent = null) {
		GameObject go = Scenes.Make(name, parent, x, y);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = Vector3.one * size;
		box.isTrigger = trigger;
		return go;
	}
	
	// Something that moves into triggers: a kinematic rigidbody with a box.
	static GameObject Body(string name, float x, float y, string tag = "Untagged") {
		GameObject go = Box(name, x, y, 1);
		go.tag = tag;
		go.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}
	
	/// <summary>
	/// Picks the action by its index in the trigger's own action list and stores that index in b; a
	/// name not in the list gives -1. The y offset keeps start triggers apart from the bodies
	/// placed at y 0.
	/// </summary>
	static Trigger Trig(Kind type, string action, Object target, float y = 0) {
		Trigger t = Box("Trigger " + action, 0, y, 2).AddComponent<Trigger>();
		t.triggeredBy = type;
		t.b = System.Array.IndexOf(t.action, action);
		t.objectToTrigger = target;
		return t;
	}
	
	/// <summary>
	/// Turns on the delay and sets its length in seconds; the behaviour is stored in c and is 0
	/// unless given.
	/// </summary>
	static Trigger Delayed(Trigger t, float delay, int behaviour = 0) {
		t.delayAction = true;
		t.timeDelay = delay;
		t.c = behaviour;
		return t;
	}
	
	static void Put(GameObject go, float x, float y) { go.transform.position = new Vector3(x, y, 0); }
	static void Turn(GameObject go, float z) { go.transform.eulerAngles = new Vector3(0, 0, z); }
	static void At(float x, float y, GameObject go) { Assert.Equal(new Vector3(x, y, 0), go.transform.position); }
	/// <summary>
	/// Allows 0.05 either way for values built up frame by frame in floating point.
	/// </summary>
	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.05f, expected + 0.05f); }
	/// <summary>
	/// Targets sit at (50, 50), away from the triggers, so only the trigger aimed at them acts on
	/// them.
	/// </summary>
	static GameObject Target(string name, bool active = true) { GameObject go = Scenes.Make(name, null, 50, 50); go.active = active; return go; }
	
	[Fact]
	public void TriggerFiresByItsTypeAndDelay() {
		// The Player-tagged runner starts at x 100, outside the triggers at x 0.
		GameObject body = Body("Runner", 100, 0, "Player");
		GameObject near = Target("Near"), stay = Target("Stay"), button = Target("Button"), exit = Target("Exit"), later = Target("Later"), kept = Target("Kept");
		Rotate rotate = Target("Wheel").AddComponent<Rotate>();
		rotate.enabled = false;
		// The start trigger enables the Rotate component after the first frame, without any body
		// entering it.
		Trig(Kind.Start, "Enable", rotate, 100);
		Trig(Kind.Proximity, "Disable", near);
		Trig(Kind.Stay, "Disable", stay);
		Trig(Kind.Button, "Destroy", button).inputKeyName = "e";
		Trig(Kind.Exit, "Disable", exit);
		Delayed(Trig(Kind.Proximity, "Disable", later), 1f);
		// With behaviour 1 the test expects the target to stay active after the delay and the
		// trigger itself to be disabled.
		Trigger stopped = Delayed(Trig(Kind.Proximity, "Disable", kept), 0.5f, 1);
		Do("frames 1");
		Assert.True(rotate.enabled);
		
		Put(body, 0, 0);
		Do("frames 1");
		// Entering fires the proximity and stay triggers at once. The button trigger waits for its
		// key, the exit trigger for leaving, and the delayed one for its second to pass.
		Assert.True(!near.active && !stay.active && button && exit.active && later.active);
		Do("key e");
		// Destroy removes the object, so Unity's overloaded bool test on it turns false.
		Assert.False(button);
		Do("frames 30");
		Assert.True(!later.active && kept.active && !stopped.enabled);
		
		// Both targets are switched back on for a second entry. The test expects the proximity
		// trigger to disable its target again and the stay trigger not to.
		near.SetActiveRecursively(true);
		stay.SetActiveRecursively(true);
		Put(body, 100, 0);
		Do("frames 1");
		// Leaving the box fires the exit trigger.
		Assert.False(exit.active);
		Put(body, 0, 0);
		Do("frames 1");
		Assert.True(!near.active && stay.active);
	}
	
	[Fact]
	public void TriggerActionsCallSpawnAndAnimate() {
		PlayFirstLevel();
		GameObject barrel = GameObject.Find("Barrel 1");
		// With the Auto Shoot tag, the Call Function trigger fires Barrel 1, so the player leaves
		// without a touch.
		barrel.tag = "Auto Shoot";
		Trig(Kind.Start, "Call Function", barrel, 100);
		
		GameObject hidden = Target("Hidden");
		// A None trigger acts only when something calls its Activate, here by name through Call
		// Function.
		Trigger relay = Trig(Kind.None, "Disable", hidden, 110);
		Trig(Kind.Start, "Call Function", relay, 120).functionName = "Activate";
		
		GameObject crate = Target("Crate", false);
		// The inactive crate is copied active at the spawn point, and the proximity trigger is its
		// extra action.
		Trigger spawn = Trig(Kind.Start, "Spawn Object", crate, 130);
		spawn.spawnPoint = Scenes.Make("Spawn Point", null, 5, 5).transform;
		spawn.doActionToSpawnedObject = true;
		spawn.spawnedObjectAction = Trig(Kind.Proximity, "Enable", null, 140);
		
		// Play, then pause, resume and stop, each the last one's delayed action.
		Animation anim = Target("Windmill").AddComponent<Animation>();
		anim.playAutomatically = false;
		anim.AddClip(Scenes.Clip("Idle", 1f), "Idle");
		anim.AddClip(Scenes.Clip("Spin", 4f), "Spin");
		Trigger play = Trig(Kind.Start, "Play Animation", anim.gameObject, 150);
		play.animations = new string[] { "Spin" };
		play.animationSpeed = 2f;
		// Each link is a half-second delayed trigger with no type of its own, so it acts only when
		// the one before it hands over.
		Trigger pause = play.delayedAction = Delayed(Trig(Kind.None, "Pause Animation", null, 160), 0.5f);
		Trigger resume = pause.delayedAction = Delayed(Trig(Kind.None, "Resume Animation", null, 170), 0.5f);
		resume.animationSpeed = 2f;
		resume.delayedAction = Delayed(Trig(Kind.None, "Stop Animation", null, 180), 0.5f);
		
		Do("frames 10");
		Assert.True(Where("Player").x > 3, "the Auto Shoot barrel fired");
		Assert.False(hidden.active);
		GameObject copy = Engine.Find("Crate(Clone)");
		Assert.True(copy.activeInHierarchy);
		At(5, 5, copy);
		// Play applies animationSpeed, so Spin runs at 2.
		Assert.Equal(2f, anim["Spin"].speed);
		
		Do("frames 8");
		// Pause sets the clip speed to 0, so its time stays put over the next ten frames. Resume
		// sets the speed back, and time moves on.
		Assert.Equal(0f, anim["Spin"].speed);
		float paused = anim["Spin"].time;
		Do("frames 10");
		Assert.Equal(paused, anim["Spin"].time);
		Do("frames 10");
		Assert.True(anim["Spin"].time > paused);
		Do("frames 15");
		// The last delay stops the animation.
		Assert.False(anim.isPlaying);
	}
	
	[Fact]
	public void ConveyorBeltCarriesBodiesAlongTheirOwnAxes() {
		// The belt is a trigger of edge 4 around the origin. The crate starts at its centre turned
		// 90 degrees, so the belt's x speed moves it along its local x, which points up: after 16
		// frames it is at (0, 1.5). On the belt the crate is kinematic without gravity, and
		// turnOnGravity gives the Player-tagged rider gravity.
		ConveyorBelt belt = Box("Belt", 0, 0, 4).AddComponent<ConveyorBelt>();
		belt.xSpeed = 3;
		belt.turnOnGravity = true;
		GameObject crate = Box("Crate", 0, 0, 1, false);
		Turn(crate, 90);
		Rigidbody r = crate.AddComponent<Rigidbody>(), rider = Body("Rider", 1, 0, "Player").rigidbody;
		Do("frames 16");
		Assert.True(r.isKinematic && !r.useGravity && rider.useGravity);
		Near(0, crate.transform.position.x);
		Near(1.5f, crate.transform.position.y);
		// Fourteen more frames carry the crate past the belt's top edge at y 2, where it is
		// dynamic again and falling.
		Do("frames 14");
		Assert.True(!r.isKinematic && r.useGravity && r.velocity.y < 0, "off the belt it falls again");
	}
	
	[Fact]
	public void TrampolineBouncesWhatLandsOnIt() {
		Box("Trampoline", 0, 0, 4).AddComponent<Trampoline>().bounce = 10;
		Rigidbody ball = Box("Ball", 0, 1, 1, false).AddComponent<Rigidbody>();
		ball.velocity = new Vector3(2, -5, 0);
		Rigidbody parcel = Body("Parcel", 1, 0).rigidbody;
		Do("frames 1");
		// The ball keeps its x velocity and gets the bounce of 10 on y. The kinematic parcel gets
		// 10 on both axes and is made dynamic with gravity.
		Assert.Equal(new Vector3(2, 10, 0), ball.velocity);
		Assert.Equal(new Vector3(10, 10, 0), parcel.velocity);
		Assert.True(!parcel.isKinematic && parcel.useGravity);
	}
	
	[Fact]
	public void TeleportPairsAndOneWay() {
		// The pads are made inside Engine.Build and the bodies after it, so each body already
		// stands on pad A, C or E when the first frames run.
		Engine.Build(() => {
			Box("Pad A", 0, 0, 2).AddComponent<Teleport>().otherTeleporter = Box("Pad B", 10, 0, 2).AddComponent<Teleport>().transform;
			Teleport c = Box("Pad C", 0, 10, 2).AddComponent<Teleport>();
			c.otherTeleporter = Box("Pad D", 10, 10, 2).AddComponent<Teleport>().transform;
			c.isOneWay = true;
			Teleport e = Box("Pad E", 0, 20, 2).AddComponent<Teleport>();
			e.otherTeleporter = Box("Pad F", 10, 20, 2).AddComponent<Teleport>().transform;
			// Pad F is turned -90 degrees, so the pilot arriving there is expected to face 270
			// degrees and shoot along +x.
			Turn(e.otherTeleporter.gameObject, -90);
		});
		GameObject two = Body("Traveller", 0, 0), one = Body("Tourist", 0, 10), pilot = Body("Pilot", 0, 20, "Player");
		Scenes.Make("Lines", pilot.transform, 0, 20);
		Player player = pilot.AddComponent<Player>();
		Do("frames 3");
		At(10, 0, two);
		At(10, 10, one);
		At(10, 20, pilot);
		Assert.Equal(Vector3.right, player.shootDirection);
		Near(270, pilot.transform.eulerAngles.z);
		// Moving the bodies off and back onto pads B and D checks the way back: the pair returns
		// the traveller to A, but one-way pad D keeps the tourist.
		Put(two, 20, 0);
		Put(one, 20, 10);
		Do("frames 1");
		Put(two, 10, 0);
		Put(one, 10, 10);
		Do("frames 2");
		At(0, 0, two);
		At(10, 10, one);
	}
	
	[Fact]
	public void JumpWaypointSendsAlongACurve() {
		// The frog is sent from the pad to the landing 10 to the right with height 4. After 16
		// frames the test expects it at x 5 and y 2. After 20 more the MoveAlongCurve used for the
		// jump is gone and the frog is near the landing.
		JumpWaypoint jump = Box("Jump Pad", 0, 0, 2).AddComponent<JumpWaypoint>();
		jump.nextWaypoint = Scenes.Make("Landing", null, 10, 0);
		jump.height = 4;
		GameObject frog = Body("Frog", 0, 0);
		Do("frames 16");
		Near(5, frog.transform.position.x);
		Near(2, frog.transform.position.y);
		Do("frames 20");
		Assert.True(frog.GetComponent<MoveAlongCurve>() == null);
		Assert.InRange(frog.transform.position.x, 9f, 10f);
	}
	
	[Fact]
	public void MovingObjectGoesBetweenStartAndEnd() {
		Transform looping = null, once = null;
		Engine.Build(() => {
			foreach (bool loop in new[] { true, false }) {
				// Two rails, one looping and one not, each with Start at x 0 and End at x 1 at its
				// own height.
				GameObject rail = Scenes.Make("Rail", null, 0, loop ? 0 : 10);
				Scenes.Make("Start", rail.transform, 0, rail.transform.position.y);
				Scenes.Make("End", rail.transform, 1, rail.transform.position.y);
				MovingObject m = rail.AddComponent<MovingObject>();
				m.objectToMove = Scenes.Make("Lift", null, 7, 7).transform;
				m.speed = 0.25f;
				m.loop = loop;
				if (loop) looping = m.objectToMove; else once = m.objectToMove;
			}
		});
		// The lift is moved from (7, 7) to Start as soon as the build ends. Speed 0.25 takes it to
		// End in four frames; the looping lift comes back in four more, while the other stays at
		// End.
		Assert.Equal(Vector3.zero, looping.position);
		Do("frames 4");
		Assert.Equal(new Vector3(1, 0, 0), looping.position);
		Do("frames 4");
		Assert.Equal(Vector3.zero, looping.position);
		Assert.Equal(new Vector3(1, 10, 0), once.position);
	}
	
	[Fact]
	public void MoverSimpleMoveAndRotate() {
		GameObject walker = Scenes.Make("Walker", null, 0, 0), drifter = Scenes.Make("Drifter", null, 0, 10);
		// Both are turned 90 degrees. Mover still goes along world x to (3, 0), SimpleMove goes
		// along its turned y to (-2, 10), and the unturned wheel gains 60 degrees in 30 frames.
		Turn(walker, 90);
		Turn(drifter, 90);
		walker.AddComponent<Mover>().speed = 3;
		drifter.AddComponent<SimpleMove>().velocity = new Vector3(0, 2, 0);
		GameObject wheel = Scenes.Make("Wheel", null, 0, 20);
		wheel.AddComponent<Rotate>().rotationSpeed = new Vector3(0, 0, 2);
		Do("frames 30");
		At(3, 0, walker);
		At(-2, 10, drifter);
		Near(60, wheel.transform.eulerAngles.z);
	}
	
	[Fact]
	public void XMoversPushThePlayer() {
		// Wind is a trigger of edge 20 around the origin. It pushes the runner one unit in 11
		// frames and stops pushing once the runner's renderer is off; the pilot turned 90 degrees
		// in the second gust moves up one unit instead.
		Box("Wind", 0, 0, 20).AddComponent<XMover>().speed = 5;
		GameObject runner = Body("Runner", 0, 0, "Player");
		runner.AddComponent<MeshRenderer>();
		Box("Gust", 0, 40, 20).AddComponent<XMoverTheSecond>().speed = 5;
		GameObject pilot = Body("Pilot", 0, 40, "Player");
		Turn(pilot, 90);
		Scenes.Make("Lines", pilot.transform, 0, 40);
		pilot.AddComponent<Player>();
		Do("frames 11");
		At(1, 0, runner);
		At(0, 41, pilot);
		runner.renderer.enabled = false;
		Do("frames 10");
		At(1, 0, runner);
	}
	
	[Fact]
	public void RotationLockAndLockAtRotationHoldTheAngle() {
		// The barrel is occupied and, once no longer rotating, holds the 45 degrees it had against
		// a later turn to 10. Once the visitor has moved out to x 50, the turn to 10 stays.
		GameObject barrel = Box("Locked Barrel", 0, 0, 2);
		Barrel b = barrel.AddComponent<Barrel>();
		b.rotating = true;
		barrel.AddComponent<RotationLock>();
		GameObject visitor = Body("Visitor", 0, 0, "Player");
		Do("frames 1");
		Turn(barrel, 45);
		b.rotating = false;
		Do("frames 1");
		Turn(barrel, 10);
		Do("frames 1");
		Near(45, barrel.transform.eulerAngles.z);
		Put(visitor, 50, 0);
		Do("frames 1");
		Turn(barrel, 10);
		Do("frames 1");
		Near(10, barrel.transform.eulerAngles.z);
		
		GameObject wheel = Scenes.Make("Wheel", null, 0, 20);
		wheel.AddComponent<Rotate>().rotationSpeed = new Vector3(0, 0, 5);
		// The seat is a child of the wheel: the wheel turns 50 degrees in ten frames while
		// LockAtRotation keeps the seat at 30.
		GameObject seat = Box("Seat", 0, 23, 1, false, wheel.transform);
		seat.AddComponent<LockAtRotation>().lockedRotation = new Vector3(0, 0, 30);
		Do("frames 10");
		Near(50, wheel.transform.eulerAngles.z);
		Near(30, seat.transform.eulerAngles.z);
	}
	
	[Fact]
	public void MakeCharacterBounceHopsAndLands() {
		// Ground is a 40 by 1 slab whose top is at y 0. The standing guy keeps hopping, with a
		// highest point between 1.1 and 1.5; the dropped one lands at y 1 and loses its
		// MakeCharacterBounce.
		Box("Ground", 0, -0.5f, 1, false).GetComponent<BoxCollider>().size = new Vector3(40, 1, 10);
		GameObject standing = Scenes.Make("Standing", null, 0, 1), dropped = Scenes.Make("Dropped", null, 10, 2.65f);
		foreach (GameObject guy in new[] { standing, dropped }) {
			guy.AddComponent<CharacterController>();
			guy.AddComponent<MakeCharacterBounce>();
		}
		float top = 0;
		for (int i = 0; i < 30; i++) {
			Do("frames 1");
			top = Mathf.Max(top, standing.transform.position.y);
		}
		Assert.InRange(top, 1.1f, 1.5f);
		Assert.InRange(standing.transform.position.y, 1f, 1.3f);
		Assert.True(dropped.GetComponent<MakeCharacterBounce>() == null);
		At(10, 1, dropped);
	}
	
	[Fact]
	public void DestroyDestroyAllAndDestroyAfterDuration() {
		// The rock entering the mine removes the mine itself and keeps the rock; the stone
		// entering the pit is removed while the pit stays.
		GameObject mine = Box("Mine", 0, 0, 1).AddComponent<Destroy>().gameObject, pit = Box("Pit", 10, 0, 1).AddComponent<DestroyAll>().gameObject;
		GameObject rock = Body("Rock", 0, 0), stone = Body("Stone", 10, 0), spark = Scenes.Make("Spark", null, 20, 0);
		spark.AddComponent<DestroyAfterDuration>().duration = 1f;
		Do("frames 1");
		Assert.True(!mine && rock && pit && !stone);
		// The one-second spark is still there after 26 frames and gone after 36.
		Do("frames 25");
		Assert.True(spark);
		Do("frames 10");
		Assert.False(spark);
	}
	
	[Fact]
	public void ProjectileLauncherShotsEndThePlayer() {
		PlayFirstLevel();
		// The cannon at x 6 fires copies of the inactive bullet at -10 on x; the KillVolume count
		// shows the copies carry that tag. A 0.3 second lifetime ends each copy after about 3
		// units, before it reaches the player, and keeps at most one alive. A 1 second lifetime
		// gives 10 units, so a copy reaches the player and ends the game.
		ProjectileLauncher gun = Scenes.Make("Cannon", null, 6, 0).AddComponent<ProjectileLauncher>();
		gun.projectile = Box("Bullet", 0, 0, 0.5f);
		gun.projectile.active = false;
		gun.velocity = new Vector3(-10, 0, 0);
		gun.frequency = 0.5f;
		gun.lifeTime = 0.3f;
		Do("frames 3");
		Assert.Single(GameObject.FindGameObjectsWithTag("KillVolume"));
		Do("frames 60");
		Assert.True(GameObject.FindGameObjectsWithTag("KillVolume").Length <= 1);
		Assert.Equal(GameManager.States.Playing, Director.game.state);
		gun.lifeTime = 1f;
		Do("frames 30");
		Assert.Equal(GameManager.States.GameOver, Director.game.state);
	}
	
	[Fact]
	public void ExplodingBarrelShootsExplodesAndIsDestroyed() {
		PlayFirstLevel();
		GameObject barrel = GameObject.Find("Barrel 1");
		// Crumble is a 3 second clip with an Explode event at 2 seconds; it is held at speed 0
		// until the barrel fires.
		AnimationClip crumble = Scenes.Clip("Crumble", 3f, "Destroyed");
		crumble.AddEvent(new AnimationEvent { functionName = "Explode", time = 2f });
		Animation own = barrel.AddComponent<Animation>();
		own.clip = crumble;
		ExplodingBarrel e = barrel.AddComponent<ExplodingBarrel>();
		// Each part is a child of the barrel. A part given a length gets an animation that does
		// not play automatically, with a clip of that length.
		System.Func<string, float, GameObject> part = (name, length) => {
			GameObject go = Scenes.Make(name, barrel.transform, 0, 0);
			if (length > 0) { go.AddComponent<Animation>().playAutomatically = false; go.animation.clip = Scenes.Clip(name, length); }
			return go;
		};
		e.ExplodingMESH = part("Whole", 0);
		e.ShootingMESH = part("Firing", 0);
		e.ExplodingANIM = part("Blast", 1f);
		e.ShootingANIM = part("Recoil", 0.5f);
		Do("frames 1");
		// The touch fires Barrel 1, so the firing mesh and recoil show. After the half-second
		// recoil the whole mesh is back and the crumble runs; 60 frames later the collider is off
		// and the blast plays, and 30 more hide the whole mesh.
		Do("touch 500 300");
		Assert.True(e.ShootingMESH.active && !e.ExplodingMESH.active && e.ShootingANIM.animation.isPlaying);
		Assert.Equal(0f, own["Crumble"].speed);
		Do("frames 15");
		Assert.True(!e.ShootingMESH.active && e.ExplodingMESH.active && !e.ShootingANIM.animation.isPlaying);
		Assert.Equal(1f, own["Crumble"].speed);
		Do("frames 60");
		Assert.False(barrel.collider.enabled);
		Assert.True(e.ExplodingANIM.animation.isPlaying && e.ExplodingMESH.active);
		Do("frames 30");
		Assert.False(e.ExplodingMESH.active);
	}
}
