/*
 * Checks the movement, damage and notification rules on the shared scene, driving time with Run
 * and the accelerometer with Tilt after the intro has finished; the last test instead uses a fresh
 * hub that counts its calls in a field.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest {
	[Fact]
	public void TiltWithinTheDeadZoneDoesNotMoveAndSpeedAndLaneAreCapped(){
		RunIntro();
		// A tilt of ±0.003 falls inside the dead zone, so the player must stay at x = 0.
		Tilt(0.003f);
		Run(0.5f);
		Tilt(-0.003f);
		Run(0.5f);
		Assert.Equal(0, PlayerPosition.x);
		Tilt(1);
		Run(0.2f);
		Assert.Equal(2.8f, PlayerPosition.x, 2);
		Run(1);
		// One more second would carry the player past 4 if the lane were not capped.
		Assert.Equal(4, PlayerPosition.x);
		Tilt(-1);
		Run(1);
		Assert.Equal(-4, PlayerPosition.x);
	}

	[Fact]
	public void ADeadEnemyIsPushedAsideButDealsNoDamage(){
		RunIntro();
		EnemyBehaviour enemy = scene.Hit(1, false);
		enemy.Destroyed();
		scene.Hit(1, true);
		Assert.Equal(90, scene.Controls.PlayerLife);
		Assert.Equal("OnPlayerReceiveDamage (0.00, 0.00, -1.50)", notes.Last());
		Assert.Equal(new Vector3(20, 0, 0), enemy.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void HubCallsOnlyListenersOfTheTypeAndRemovesOneGivenAsANewDelegate(){
		NotificationCenter hub = new NotificationCenter();
		hub.addListener(new OnNotificationDelegate(Count), NotificationType.OnIntroDone);
		hub.postNotification(new Notification(NotificationType.OnFadeOutDone));
		hub.postNotification(new Notification(NotificationType.OnIntroDone));
		// This removal matches because delegates compare equal by target and method, not by
		// instance.
		hub.removeListener(new OnNotificationDelegate(Count), NotificationType.OnIntroDone);
		hub.postNotification(new Notification(NotificationType.OnIntroDone));
		// Only the OnIntroDone post made before the removal reaches Count.
		Assert.Equal(1, counted);
	}

	int counted;
	void Count(Notification note){ counted++; }
}
