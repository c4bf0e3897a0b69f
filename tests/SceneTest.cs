using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;
using static Program;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays on the example's scene, records each note as the example prints it, and leaves the engine
/// clean: its objects destroyed and its own listeners removed.
/// </summary>
public abstract class SceneTest : IDisposable {
	protected Scene scene = new Scene();
	protected List<string> notes = new List<string>();
	protected int carDestroyedEvents, playAgainEvents;

	protected SceneTest(){
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
			NotificationCenter.defaultCenter.addListener(Record, type);
		PlayerControls.OnCarDestroyed += CountCarDestroyed;
		PlayerControls.OnPlayAgain += CountPlayAgain;
	}

	public void Dispose(){
		foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
			NotificationCenter.defaultCenter.removeListener(Record, type);
		PlayerControls.OnCarDestroyed -= CountCarDestroyed;
		PlayerControls.OnPlayAgain -= CountPlayAgain;
		foreach (GameObject obj in Engine.objects.ToArray())
			if (obj)
				UnityEngine.Object.Destroy(obj);
		Input.acceleration = Vector3.zero;
	}

	void Record(Notification note){ notes.Add(Program.Describe(note)); }
	void CountCarDestroyed(){ carDestroyedEvents++; }
	void CountPlayAgain(){ playAgainEvents++; }

	// The intro takes 4 s: 1.5 units a second over the 6 from StartPosition to GamePlayPosition.
	protected static void RunIntro(){
		Run(4.2f);
	}

	protected static void Tilt(float x){
		Input.acceleration = new Vector3(x, 0, 0);
	}

	protected static void AssertEmission(bool expected, params ParticleSystem[] systems){
		foreach (ParticleSystem system in systems)
			Assert.All(system.GetComponentsInChildren<ParticleSystem>(), particles => Assert.Equal(expected, particles.enableEmission));
	}

	protected Vector3 PlayerPosition { get { return scene.Player.transform.position; } }
}
