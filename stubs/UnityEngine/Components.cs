// A plain stand-in for the Unity engine: the components the scripts set, keeping what is set on them.
using System.Collections.Generic;

namespace UnityEngine {
	public class ParticleSystem : Component {
		public bool enableEmission = true;
	}

	public class ParticleEmitter : Component {
		public float minEmission, maxEmission;
		public bool emit;
	}

	[System.Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezePosition = 14, FreezeRotation = 112 }
	public enum ForceMode { Impulse }
	public enum Space { Self }
	public enum SendMessageOptions { DontRequireReceiver }

	// Of unit mass: an impulse adds itself to the velocity.
	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
		public bool useGravity = true;
		public Vector3 velocity;

		/// <summary>
		/// The mode is ignored and the mass is taken as one, unlike Unity, which divides an impulse
		/// by the body's mass.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
		/// <summary>
		/// The position is ignored here, so no spin is added, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
	}

	public class Collider : Behaviour { }
	public class Renderer : Behaviour { }
	public class LensFlare : Behaviour { }
	public class Camera : Behaviour { }

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint {
		public Vector3 point, normal;
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
