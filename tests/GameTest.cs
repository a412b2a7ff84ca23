using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a save file of its own, and drives it with the
/// example's commands.
/// </summary>
public abstract class GameTest : IDisposable {
	
	protected readonly string prefs = Path.GetTempFileName();
	protected readonly StringWriter log = new StringWriter();
	
	protected GameTest() : this(RuntimePlatform.IPhonePlayer) { }
	
	protected GameTest(RuntimePlatform platform) {
		File.Delete(prefs);
		Restart(platform);
	}
	
	/// <summary>A new start of the program on the same save.</summary>
	protected void Restart(RuntimePlatform platform = RuntimePlatform.IPhonePlayer) {
		foreach (FieldInfo f in typeof(Director).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
			// The paid or free version is the source's own setting.
			if (f.Name == "freeVersion") continue;
			f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}
		Director.musicOn = Director.soundOn = true;
		Director.worlds = new List<World>();
		Utilities.modTimeScale = 0f;
		Engine.Output = log;
		Host.Start(platform, prefs, 1024, 768);
	}
	
	public void Dispose() { File.Delete(prefs); }
	
	protected void Do(params string[] commands) {
		foreach (string c in commands) Host.Command(c);
	}
	
	protected bool Shows(string content) { return Engine.Drawn.Any(d => d.content == content); }
	
	/// <summary>Clicks a button that the screen shows, and fails if it shows none.</summary>
	protected void Click(string content) {
		Assert.True(Shows(content), "no button " + content + " in: " + string.Join(", ", Engine.Drawn));
		Do("click " + content);
	}
	
	protected string Log { get { return log.ToString(); } }
	
	/// <summary>From the title screen into the first level, the intro pan waited out and the player
	/// fallen into the first barrel.</summary>
	protected void PlayFirstLevel() {
		Click("playButton");
		Click("icon");
		Click("levelOrb");
		Do("frames 120");
	}
	
	/// <summary>Shoots, then waits until the next barrel or the end goal has caught the player.</summary>
	protected void Shoot() { Do("touch 500 300", "frames 20"); }
	
	protected Vector3 Where(string name) { return Engine.Find(name).transform.position; }
}
