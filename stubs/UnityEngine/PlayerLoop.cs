// Stand-in for Unity's player loop, time, input and coroutines; Unity itself can't run here.
// The host calls RunFrame once a frame and holds and releases keys through Input.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float timeScale = 1.0f;
	}

	public enum KeyCode
	{
		W, A, S, D, R, UpArrow, DownArrow, LeftArrow, RightArrow, Escape, Mouse0
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> up = new HashSet<KeyCode>();

		public static void Hold(KeyCode key)
		{
			if (held.Add(key))
				down.Add(key);
		}

		public static void Release(KeyCode key)
		{
			if (held.Remove(key))
				up.Add(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return down.Contains(KeyCode.Mouse0 + button);
		}

		public static bool anyKeyDown
		{
			get { return down.Count > 0; }
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public string name;
		public int frame;
		public float wake;
		public bool endOfFrame;
	}

	public static class PlayerLoop
	{
		/// <summary>
		/// Each frame lasts exactly this long here, so unscaledDeltaTime is always 0.02 and
		/// deltaTime 0.02 × timeScale. Unity instead measures the real time between frames.
		/// </summary>
		public const float frameTime = 0.02f;
		internal static List<Routine> routines = new List<Routine>();
		internal static List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
		static int frame;
		static bool beforeEndOfFrame;
		static float fixedTime;

		// Clears the whole engine for a new scene: objects, coroutines, time, input, physics and the loaded prefs.
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all.ToArray())
				DestroyNow(g);
			routines.Clear();
			destroys.Clear();
			Time.time = fixedTime = 0;
			Time.timeScale = AudioListener.volume = 1;
			Input.held.Clear();
			Input.down.Clear();
			Input.up.Clear();
			Physics.ignored.Clear();
			Physics.touching.Clear();
			PlayerPrefs.prefs = null;
			Resources.assets.Clear();
			RenderSettings.skybox = null;
			Application.hasQuit = false;
		}

		public static void RunFrame()
		{
			frame++;
			beforeEndOfFrame = true;
			Time.unscaledDeltaTime = frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Send("Start");
			for (fixedTime += Time.deltaTime; fixedTime > frameTime - 0.0001f; fixedTime -= frameTime)
			{
				Send("FixedUpdate");
				Physics.Step(frameTime);
			}
			Send("Update");
			Resume(false);
			beforeEndOfFrame = false;
			Resume(true);
			foreach (KeyValuePair<GameObject, float> entry in destroys.ToArray())
			{
				if (entry.Value <= Time.time)
				{
					destroys.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
			Input.down.Clear();
			Input.up.Clear();
		}

		// Start goes to enabled behaviours on active objects that have not started; other methods to those that have.
		static void Send(string method)
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject g in GameObject.all.ToArray())
				foreach (Component c in g.components)
					if (c is MonoBehaviour)
						behaviours.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in behaviours)
			{
				if (b && b.enabled && b.gameObject.activeInHierarchy && b.started != (method == "Start"))
				{
					b.started = true;
					b.Send(method);
				}
			}
		}

		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken)
				{
					b.awoken = true;
					b.Send("Awake");
				}
			}
			foreach (Transform child in g.transform)
				Wake(child.gameObject);
		}

		static void DestroyNow(GameObject g)
		{
			g.destroyed = true;
			g.activeSelf = false;
			foreach (Component c in g.components)
				c.destroyed = true;
			foreach (Transform child in g.transform)
				DestroyNow(child.gameObject);
			g.transform.SetParent(null, false);
			GameObject.all.Remove(g);
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			Routine r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Step(r);
		}

		// null and WaitForSeconds resume in a later frame, WaitForEndOfFrame at the end of this one.
		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.endOfFrame == endOfFrame && (endOfFrame ? r.frame <= frame : r.frame < frame && r.wake <= Time.time))
					Step(r);
		}

		static void Step(Routine r)
		{
			// A routine here ends only when its owner is destroyed or its body finishes. Unity
			// also stops a MonoBehaviour's coroutines when its GameObject is deactivated.
			if (!r.owner || !r.body.MoveNext())
			{
				routines.Remove(r);
				return;
			}
			object wait = r.body.Current;
			r.endOfFrame = wait is WaitForEndOfFrame;
			r.frame = r.endOfFrame && !beforeEndOfFrame ? frame + 1 : frame;
			r.wake = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds : 0;
		}
	}
}
