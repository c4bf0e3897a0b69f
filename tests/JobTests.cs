/*
 * Each test plays one part of the game on the scene that the base class SceneTest provides,
 * driving it with Program's Run and Post and with the scene's Hit. Each test then checks
 * positions, emission, life and the described notes in the order they were posted. scene, notes,
 * PlayerPosition, Tilt, RunIntro and the event counters come from SceneTest. Time advances in
 * frames of 1/30 s, so Run(0.5f) is 15 frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

/// <summary>
/// One test a job, as the example plays it.
/// </summary>
public class JobTests : SceneTest {
	[Fact]
	public void IntroSlidesThePlayerInWithAWobbleAndPostsOnIntroDoneOnce(){
		// Starting from z -6, the player has gone halfway to the gameplay position at z 0 after 2
		// s and reaches it by 5 s; OnIntroDone is posted only then.
		Run(2);
		Assert.Equal(-3, PlayerPosition.z, 2);
		// A nonzero z component shows the wobble.
		Assert.NotEqual(0, scene.Player.transform.rotation.z);
		Assert.Empty(notes);
		Run(3);
		Assert.Equal(0, PlayerPosition.z, 3);
		Assert.Equal(new[] { "OnIntroDone " }, notes);
	}

	[Fact]
	public void TiltSteersYawsRollsTheCharacterAndTheCameraFollows(){
		RunIntro();
		Tilt(0.1f);
		Run(0.5f);
		// 40 x 0.1 = 4 units a second; yaw toward 30 x 0.1 and roll toward -40 x 0.1 degrees.
		Assert.Equal(2, PlayerPosition.x, 2);
		Assert.Equal(3, scene.Player.transform.eulerAngles.y, 1);
		// A roll of -4 degrees reads as 356, because eulerAngles runs from 0 to 360.
		Assert.Equal(356, scene.Character.transform.eulerAngles.z, 0);
		// The camera lags behind the player, which is at x 2.
		Assert.InRange(scene.Controls.GameCamera.transform.position.x, 1, 1.9f);
	}

	[Fact]
	public void AccelTouchSwitchesTheEnginesAndTurboSmoke(){
		Run(0.1f);
		Post(NotificationType.OnTouchedScreenAccel, true);
		AssertEmission(true, scene.Controls.Engine, scene.Controls.SecondEngine);
		// The turbo smoke emits 80 to 240 while accelerating and 20 to 60 otherwise.
		Assert.Equal(80, scene.Controls.TurboSmoke.minEmission);
		Assert.Equal(240, scene.Controls.TurboSmoke.maxEmission);
		Post(NotificationType.OnTouchedScreenAccel, false);
		AssertEmission(false, scene.Controls.Engine, scene.Controls.SecondEngine);
		Assert.Equal(20, scene.Controls.TurboSmoke.minEmission);
		Assert.Equal(60, scene.Controls.TurboSmoke.maxEmission);
	}

	[Fact]
	public void FireTouchSwitchesTheCannonsAndSpawnsBulletsFromWhereTheyAreNow(){
		Run(1);
		Post(NotificationType.OnTouchedScreenFire, true);
		AssertEmission(true, scene.Controls.LeftFire, scene.Controls.RightFire);
		// The player is at z -4.5 after 1 s, and the cannon offsets give -4.5 + 0.5 = -4.0.
		Assert.Equal("OnSpawnBullets Player speed 15 damage 5 from (-0.60, 0.50, -4.00) and (0.60, 0.50, -4.00)", notes[1]);
		Post(NotificationType.OnTouchedScreenFire, false);
		AssertEmission(false, scene.Controls.LeftFire, scene.Controls.RightFire);
	}

	[Fact]
	public void EnemyHitsFromTheSideAndFromBehindDealTheirDamage(){
		RunIntro();
		EnemyBehaviour side = scene.Hit(1, false);
		// A side hit costs 10 life, taking it from 100 to 90; the back hit below costs 25, taking
		// it from 90 to 65.
		Assert.Equal(90, scene.Controls.PlayerLife);
		Assert.Equal(new[] { "OnPlayerReceiveDamage (1.50, 0.00, 0.00)", "OnPlayerHitFromSide 10" }, notes.Skip(1));
		// The enemy stands at x 1.5, which is not below 0, so ForceSide pushes it +10 along x. The
		// rigidbody has unit mass here.
		Assert.Equal(new Vector3(10, 0, 0), side.GetComponent<Rigidbody>().velocity);
		EnemyBehaviour back = scene.Hit(2, true);
		Assert.Equal(65, scene.Controls.PlayerLife);
		Assert.Equal(new[] { "OnPlayerReceiveDamage (0.00, 0.00, -1.50)", "OnPlayerHitFromBack 25" }, notes.Skip(3));
		// The enemy stands behind at x 0, so ForceSide pushes it +10 along x, and HitPlayer adds
		// -10 along z.
		Assert.Equal(new Vector3(10, 0, -10), back.GetComponent<Rigidbody>().velocity);
		// Each hit spawns one HitSound clone.
		Assert.Equal(2, Engine.objects.Count(obj => obj.name == "HitSound(Clone)"));
	}

	[Fact]
	public void BulletHitsDamageAndAKillWrecksNoEnemy(){
		RunIntro();
		EnemyBehaviour enemy = scene.Hit(1, false);
		scene.Controls.ReceiveDamageByBullet(30, new Vector3(1, 2, 3));
		// A 30-damage bullet takes life from 90 to 60, and the next 60 damage reaches 0.
		Assert.Equal(60, scene.Controls.PlayerLife);
		Assert.Equal(new[] { "OnPlayerReceiveDamage (1.00, 2.00, 3.00)", "OnPlayerHitFromSide 30" }, notes.Skip(3));
		scene.Controls.ReceiveDamageByBullet(60, PlayerPosition);
		Assert.Equal("OnPlayerDestroyed ", notes.Last());
		Assert.Equal(1, carDestroyedEvents);
		// The killing blow came from a bullet, so no enemy is marked as the wrecker.
		Assert.False(enemy.Dead);
	}

	[Fact]
	public void DestructionStopsEverythingWrecksTheEnemyAndStopsSteering(){
		RunIntro();
		Post(NotificationType.OnTouchedScreenAccel, true);
		Post(NotificationType.OnTouchedScreenFire, true);
		// Four back hits of 25 take life from 100 to 0, and enemy 1 deals the last one.
		for (int i = 0; i < 4; i++)
			scene.Hit(1, true);
		Assert.Equal(1, carDestroyedEvents);
		Assert.Equal("OnPlayerDestroyed ", notes.Last());
		AssertEmission(false, scene.Controls.Engine, scene.Controls.SecondEngine, scene.Controls.LeftFire, scene.Controls.RightFire);
		Assert.Equal(20, scene.Controls.TurboSmoke.minEmission);
		Assert.False(scene.Controls.ShadowTexture.activeSelf);
		Assert.True(scene.Enemies[1].Dead);
		Assert.Single(Engine.objects, obj => obj.name == "Explosion(Clone)");
		Assert.False(scene.Player.GetComponent<AudioSource>().isPlaying);
		Rigidbody body = scene.Player.GetComponent<Rigidbody>();
		Assert.True(body.useGravity);
		Assert.Equal(RigidbodyConstraints.FreezePositionZ, body.constraints);
		Assert.InRange(body.velocity.y, 8, 15);
		Assert.True(scene.Controls.Fire.emit);
		Assert.True(scene.Character.GetComponent<Animator>().GetBool("hasDead"));
		// On death the Character drops to yvalueend.
		Assert.Equal(0.1f, scene.Character.transform.localPosition.y);
		int count = notes.Count;
		Tilt(1);
		Run(0.5f);
		scene.Hit(1, false);
		// After death a tilt no longer moves the player, and a further hit posts no notes.
		Assert.Equal(0, PlayerPosition.x);
		Assert.Equal(count, notes.Count);
	}

	[Fact]
	public void PlayAgainRestoresThePlayerAndBlinksWhileTheColliderIsOffForSixSeconds(){
		RunIntro();
		Tilt(0.5f);
		Run(0.5f);
		scene.Controls.ReceiveDamageByBullet(100, PlayerPosition);
		NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnPressedPlayAgain));
		Assert.Equal(100, scene.Controls.PlayerLife);
		// Play-again puts the player back at the origin.
		Assert.Equal(Vector3.zero, PlayerPosition);
		Assert.True(scene.Controls.ShadowTexture.activeSelf);
		Assert.True(scene.Player.GetComponent<AudioSource>().isPlaying);
		Assert.False(scene.Controls.Fire.emit);
		Assert.False(scene.Character.GetComponent<Animator>().GetBool("hasDead"));
		Assert.Equal(0.5f, scene.Character.transform.localPosition.y);
		Collider collider = scene.Player.GetComponent<Collider>();
		Renderer renderer = scene.Character.GetComponent<Renderer>();
		LensFlare flare = scene.Player.GetComponentsInChildren<LensFlare>()[0];
		Tilt(0);
		Run(0.1f);
		// 0.1 s after play-again the renderer, the flare and the collider are all off; by 0.3 s
		// the renderer and the flare are back on, so the player blinks.
		Assert.False(renderer.enabled || flare.enabled || collider.enabled);
		Run(0.2f);
		Assert.True(renderer.enabled && flare.enabled);
		Run(5.5f);
		Assert.False(collider.enabled);
		// 0.1 + 0.2 + 5.5 s is 3 + 6 + 165 = 174 frames, so the counter grew by one each frame.
		Assert.Equal(174, playAgainEvents);
		Run(0.3f);
		// The collider is back by 6.1 s, and the counter stops.
		Assert.True(collider.enabled && renderer.enabled);
		int events = playAgainEvents;
		Run(0.3f);
		Assert.Equal(events, playAgainEvents);
	}

	[Fact]
	public void SceneFadesInOnAwakeAndOutToOnFadeOutDoneButAFadeInPostsNothing(){
		Run(1);
		// One second in, the alpha has dropped from 1 by a third.
		Assert.Equal(2 / 3f, scene.FadeTexture.alpha, 2);
		Assert.False(scene.LoadingText.activeSelf);
		Run(2.1f);
		Assert.Equal(0, scene.FadeTexture.alpha);
		scene.Fade.FadeOut(1);
		Run(0.5f);
		scene.Fade.StopFading();
		Run(0.5f);
		// FadeOut(1) stopped halfway holds the alpha at 0.5.
		Assert.Equal(0.5f, scene.FadeTexture.alpha, 2);
		scene.Fade.FadeOutWithoutReset();
		Run(0.6f);
		// FadeOutWithoutReset goes on from 0.5 up to 1.
		Assert.Equal(1, scene.FadeTexture.alpha);
		scene.Fade.ShowLoadingText = true;
		scene.Fade.FadeOut();
		Assert.True(scene.LoadingText.activeSelf);
		// The fade-ins post no notes.
		Assert.Equal(new[] { "OnIntroDone ", "OnFadeOutDone True" }, notes);
	}

	[Fact]
	public void RefreshUIBroadcastsUpdateThroughThePanelOnceAtStart(){
		GameObject label = new GameObject("Label");
		label.transform.parent = scene.Fade.transform.parent;
		UpdateCounter counter = label.AddComponent<UpdateCounter>();
		Run(1 / 30f);
		// The label counts two updates on the first frame: one from the engine and one through
		// RefreshUI's broadcast. After that it counts one a frame.
		Assert.Equal(2, counter.updates);
		Run(1 / 30f);
		Assert.Equal(3, counter.updates);
	}

	class UpdateCounter : MonoBehaviour {
		public int updates;
		void Update(){ updates++; }
	}

	[Fact]
	public void DestroyedScriptsNoLongerListen(){
		Run(0.1f);
		// Destroy calls OnDestroy on every script of the Player.
		UnityEngine.Object.Destroy(scene.Player);
		// A plain note would throw in a PlayerControls handler that still listened.
		NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnTouchedScreenAccel));
		NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnTouchedScreenFire));
		NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnPlayerDestroyed));
		// hasDead stays false, so no destroyed script handled OnPlayerDestroyed.
		Assert.False(scene.Character.GetComponent<Animator>().GetBool("hasDead"));
	}
}
