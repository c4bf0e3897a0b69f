// A plain stand-in for the Unity engine: the frame loop that its host drives, with time and input.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float time;
		public static float deltaTime = 1f / 30;
	}

	public static class Input {
		public static Vector3 acceleration;		// set by the device's part
	}

	public static class Engine {
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		// One frame: Start once on new scripts of active objects, Update on all of them, then the
		// coroutines whose wait is over.
		public static void Frame() {
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject obj in objects.ToArray())
				if (obj.activeInHierarchy)
					scripts.AddRange(obj.components.OfType<MonoBehaviour>());
			foreach (MonoBehaviour script in scripts)
				if (!script.started && script) {
					script.started = true;
					Call(script, "Start", null);
				}
			foreach (MonoBehaviour script in scripts)
				if (script)
					Call(script, "Update", null);
			foreach (Routine routine in routines.ToArray())
				if (!routine.owner)
					routines.Remove(routine);
				else if (Time.time >= routine.resumeAt) {
					routines.Remove(routine);
					Run(routine.owner, routine.steps);
				}
		}

		// Runs a coroutine up to its next yield, and waits as its WaitForSeconds says.
		internal static void Run(MonoBehaviour owner, IEnumerator steps) {
			if (steps.MoveNext()) {
				WaitForSeconds wait = steps.Current as WaitForSeconds;
				routines.Add(new Routine { owner = owner, steps = steps, resumeAt = Time.time + (wait == null ? 0 : wait.seconds) });
			}
		}

		internal static object Call(object target, string methodName, object value) {
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return null;
			return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}
}
