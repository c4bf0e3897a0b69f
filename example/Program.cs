/*
 * Reads commands from standard input one per line and turns each into frames of play, a tilt, a
 * posted touch, a collision or bullet hit on the scene, or a fade call, then prints the player's
 * state. Main builds one Scene and subscribes Print to every NotificationType and to
 * PlayerControls.OnCarDestroyed, so each note and each destruction is echoed under the command
 * that caused it. Blank lines and lines starting with # are skipped without output. An unknown
 * command or an argument that fails to parse prints the usage and skips the status line. Time
 * moves only inside Run, in whole frames.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the engine's part: lays the scene out, runs the frames and feeds the touches and tilt read
/// from standard input, one command a line.
/// </summary>
public static class Program {
	const string Usage = "commands: run SECONDS | tilt X | accel on|off | fire on|off | playagain | hit side|back N | bullet DAMAGE | fadein [SECONDS] | fadeout [SECONDS] | stopfade";

	public static void Main(){
		// Invariant culture makes float.Parse read "0.5" with a point and makes the printed
		// numbers use a point, whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene scene = new Scene();
		foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
			NotificationCenter.defaultCenter.addListener(Print, type);
		PlayerControls.OnCarDestroyed += () => Console.WriteLine("  event OnCarDestroyed");
		Console.WriteLine(Usage);

		string line;
		while ((line = Console.ReadLine()) != null){
			// Empty entries are dropped, so "run  2" still gives two words.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			EnemyBehaviour enemy = null;
			// A missing argument leaves value null, and float.Parse(null) throws
			// ArgumentNullException, which the catch below turns into the usage line.
			string value = words.Length > 1 ? words[1] : null;
			try {
				switch (words[0]){
					case "run": Run(float.Parse(value)); break;
					case "tilt": Input.acceleration = new Vector3(float.Parse(value), 0, 0); break;
					// Only the word "on" posts true; "off", any other word or no word posts false.
					case "accel": Post(NotificationType.OnTouchedScreenAccel, value == "on"); break;
					case "fire": Post(NotificationType.OnTouchedScreenFire, value == "on"); break;
					case "playagain": NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnPressedPlayAgain)); break;
					// Needs both a side word and a number; "hit 2" falls through to default. Any
					// word but "back" means a side hit, e.g. "hit back 2" puts enemy 2 behind the
					// player.
					case "hit" when words.Length == 3: enemy = scene.Hit(int.Parse(words[2]), value == "back"); break;
					case "bullet": scene.Controls.ReceiveDamageByBullet(float.Parse(value), scene.Player.transform.position); break;
					// With no seconds given, SceneFade's own default duration is used.
					case "fadein" when value == null: scene.Fade.FadeIn(); break;
					case "fadein": scene.Fade.FadeIn(float.Parse(value)); break;
					case "fadeout" when value == null: scene.Fade.FadeOut(); break;
					case "fadeout": scene.Fade.FadeOut(float.Parse(value)); break;
					case "stopfade": scene.Fade.StopFading(); break;
					// continue leaves the loop step here, so no status line follows the usage.
					default: Console.WriteLine(Usage); continue;
				}
			} catch (Exception e) when (e is FormatException || e is ArgumentNullException) {
				Console.WriteLine(Usage);
				continue;
			}
			// enemy is set only by "hit", so the enemy line appears only after a hit.
			Status(scene, enemy);
		}
	}//end Main

	/// <summary>
	/// Runs frames of Time.deltaTime for the given seconds.
	/// </summary>
	public static void Run(float seconds){
		// The frame count is rounded. At 1/30 s a frame, "run 0.5" gives 15 frames, while 0.01 s
		// gives 0.3, which rounds to 0, and no time passes.
		for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
			Engine.Frame();
	}

	// A touch, as the screen's buttons post it.
	public static void Post(NotificationType type, bool on){
		NotificationCenter.defaultCenter.postNotification(new BoolNotification(type, on));
	}

	static void Print(Notification note){
		Console.WriteLine("  note " + Describe(note));
	}

	/// <summary>
	/// A note's type and values as the example prints them.
	/// </summary>
	public static string Describe(Notification note){
		// A plain Notification prints its type and a trailing space, e.g. "OnIntroDone ".
		string values = "";
		if (note is BoolNotification boolNote)
			values = boolNote.varBool.ToString();
		else if (note is FloatNotification floatNote)
			values = floatNote.varFloat.ToString();
		else if (note is Vector3Notification vectorNote)
			values = vectorNote.varVector3.ToString();
		else if (note is BulletNotification bullets)
			values = string.Format("{0} speed {1} damage {2} from {3} and {4}", bullets.layer, bullets.speed, bullets.damage, bullets.firstPoint, bullets.secondPoint);
		return note.type + " " + values;
	}

	static void Status(Scene scene, EnemyBehaviour enemy){
		Transform player = scene.Player.transform;
		// eulerAngles runs from 0 to 360, so a turn of 3 degrees left reads 357 and is printed as
		// -3.
		float yaw = player.eulerAngles.y > 180 ? player.eulerAngles.y - 360 : player.eulerAngles.y;
		Console.WriteLine("  t={0:F2} pos={1} yaw={2:F1} life={3} engines={4} cannons={5} collider={6} renderers={7} hasDead={8} fade={9:F2} loading={10}",
			Time.time, player.position, yaw, scene.Controls.PlayerLife, OnOff(scene.Controls.Engine.enableEmission),
			OnOff(scene.Controls.LeftFire.enableEmission), OnOff(scene.Player.GetComponent<Collider>().enabled),
			scene.Character.GetComponent<Renderer>().enabled ? "shown" : "hidden", scene.Character.GetComponent<Animator>().GetBool("hasDead"),
			scene.FadeTexture.alpha, scene.LoadingText.activeSelf ? "shown" : "hidden");
		if (enemy != null)
			Console.WriteLine("  {0} dead={1} velocity={2}", enemy.gameObject.name, enemy.Dead, enemy.GetComponent<Rigidbody>().velocity);
	}

	static string OnOff(bool on){
		return on ? "on" : "off";
	}
}//end Program class
