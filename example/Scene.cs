/*
 * Builds the object tree the scripts expect. The Player has a rigidbody, a collider, playing audio
 * and PlayerControls; its children are a Character with an animator and a renderer, plus the
 * engine, cannon, smoke, fire, shadow and flare objects. The scene also gets a camera, start and
 * gameplay positions, inactive explosion and hit-sound templates, a SceneBehavior that initialises
 * the player, and a UI root with the fade texture and loading text. Public fields keep handles for
 * Program and the tests. Hit fakes a collision by placing an enemy and sending OnCollisionEnter to
 * the player's scripts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the scene out as the game's scene file would; the example and the tests play on it.
/// </summary>
public class Scene {
	public GameObject Player, Character, LoadingText;
	public PlayerControls Controls;
	public SceneFade Fade;
	public UITexture FadeTexture;
	public Dictionary<int, EnemyBehaviour> Enemies = new Dictionary<int, EnemyBehaviour>();

	public Scene(){
		Player = new GameObject("Player");
		// Gravity is off while the player lives; the destruction test expects it to be on
		// afterwards.
		Player.AddComponent<Rigidbody>().useGravity = false;
		Player.AddComponent<Collider>();
		// Audio is playing from the start; the tests check that destruction stops it and
		// play-again starts it again.
		Player.AddComponent<AudioSource>().Play();
		Controls = Player.AddComponent<PlayerControls>();
		Controls.CharacterRoll = true;
		Controls.PlayerExplodeWhenDead = true;

		// The Character starts 0.5 above the player, matching yvaluebegin; the tests expect 0.1
		// (yvalueend) after death and 0.5 again after play-again.
		Character = Child(Player, "Character", new Vector3(0, 0.5f, 0));
		Character.AddComponent<Animator>();
		PlayerAnimatorController animation = Character.AddComponent<PlayerAnimatorController>();
		animation.yvaluebegin = 0.5f;
		animation.yvalueend = 0.1f;
		Character.AddComponent<Renderer>();
		Controls.character = Character;
		// Every particle system starts with emission off; the accel and fire touches switch them
		// on.
		Controls.Engine = Particles(Player, "Engine", new Vector3(0, 0.3f, -1));
		Controls.SecondEngine = Particles(Player, "SecondEngine", new Vector3(0, 0.6f, -1));
		// Positions follow the parent by translation only. With the player at z -4.5, the cannons
		// sit at (-0.6, 0.5, -4.0) and (0.6, 0.5, -4.0), as the fire test expects.
		Controls.LeftFire = Particles(Player, "LeftFire", new Vector3(-0.6f, 0.5f, 0.5f));
		Controls.RightFire = Particles(Player, "RightFire", new Vector3(0.6f, 0.5f, 0.5f));
		Controls.TurboSmoke = Child(Player, "TurboSmoke", new Vector3(0, 0.6f, -1.2f)).AddComponent<ParticleEmitter>();
		Controls.Fire = Child(Player, "Fire", new Vector3(0, 0.5f, 0)).AddComponent<ParticleEmitter>();
		Controls.ShadowTexture = Child(Player, "Shadow", Vector3.zero);
		Child(Player, "Flare", new Vector3(0, 0.5f, 1)).AddComponent<LensFlare>();

		Controls.GameCamera = new GameObject("Camera").AddComponent<Camera>();
		Controls.GameCamera.transform.position = new Vector3(0, 3, -8);
		// The intro runs from z -6 to GamePlayPosition, which is left at the origin.
		Controls.StartPosition = new GameObject("StartPosition").transform;
		Controls.StartPosition.position = new Vector3(0, 0, -6);
		Controls.GamePlayPosition = new GameObject("GamePlayPosition").transform;
		Controls.ExplosionPrefab = new GameObject("Explosion").transform;
		Controls.HitSoundPrefab = new GameObject("HitSound").transform;
		// The templates are inactive, so Engine.Frame skips them; Instantiate copies only their
		// name and tag.
		Controls.ExplosionPrefab.gameObject.SetActive(false);
		Controls.HitSoundPrefab.gameObject.SetActive(false);
		// A straight line from (0, 0) to (1, 1), held at both ends.
		Controls.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		// SceneBehavior calls Init on the player from its Start, which runs on the first frame.
		new GameObject("Scene").AddComponent<SceneBehavior>().Player = Controls;

		GameObject ui = new GameObject("UI Root");
		ui.AddComponent<UIPanel>();
		ui.AddComponent<RefreshUI>().NGUIPanel = ui;
		GameObject fader = Child(ui, "Fade", Vector3.zero);
		FadeTexture = fader.AddComponent<UITexture>();
		Fade = fader.AddComponent<SceneFade>();
		// With PlayOnAwake the fade starts by itself: the fade test reads an alpha of 2/3 after 1
		// s with no call.
		Fade.PlayOnAwake = true;
		Fade.LoadingText = LoadingText = Child(fader, "LoadingText", Vector3.zero);
	}//end Scene

	/// <summary>
	/// The child is parented before its local position is set, so the position is relative to the
	/// parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 localPosition){
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	// A particle system with one child particle system, both not emitting.
	static ParticleSystem Particles(GameObject parent, string name, Vector3 localPosition){
		GameObject obj = Child(parent, name, localPosition);
		// The Flame child is created and switched off before its parent's own system, so both
		// start off.
		Child(obj, name + "Flame", Vector3.zero).AddComponent<ParticleSystem>().enableEmission = false;
		ParticleSystem particles = obj.AddComponent<ParticleSystem>();
		particles.enableEmission = false;
		return particles;
	}

	/// <summary>
	/// Enemy n, made on first use, comes beside or behind the player and collides with it, if the
	/// player's collider is on.
	/// </summary>
	public EnemyBehaviour Hit(int n, bool back){
		// Enemies are keyed by number and reused, so repeated hits with the same n move one
		// object, and its velocity adds up every impulse it gets.
		if (!Enemies.ContainsKey(n)){
			GameObject obj = new GameObject("Enemy" + n);
			obj.tag = "Enemy";
			obj.AddComponent<Rigidbody>();
			Enemies[n] = obj.AddComponent<EnemyBehaviour>();
		}
		EnemyBehaviour enemy = Enemies[n];
		// The enemy goes 1.5 units right of the player or 1.5 behind; with the player at the
		// origin, a back hit puts it at (0, 0, -1.5).
		enemy.transform.position = Player.transform.position + (back ? new Vector3(0, 0, -1.5f) : new Vector3(1.5f, 0, 0));
		ContactPoint contact = new ContactPoint();
		contact.point = enemy.transform.position;
		// The normal points from the enemy toward the player.
		contact.normal = back ? new Vector3(0, 0, -1) : new Vector3(-1, 0, 0);
		// With the collider off, as after play-again, the enemy is still placed and returned, but
		// no collision is sent.
		if (Player.GetComponent<Collider>().enabled)
			Player.SendMessage("OnCollisionEnter", new Collision { gameObject = enemy.gameObject, contacts = new[] { contact } });
		return enemy;
	}//end Hit
}//end Scene class
