// A stand-in for the Unity engine: only the members that the scripts in src/ call, and the few
// that the start and the tests need to drive it (Scene, Input.down, Application.quit).
// Nothing is rendered and no sound is played (an AudioSource only keeps its state); there is no
// physics, no parent and child objects, and a Quaternion is always the identity.
using System;
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine {

	public class Object {
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			// Unlike Unity, this stub ignores the rotation argument and gives components a shallow
			// memberwise copy without child objects. The clone is always active, even from an
			// inactive prefab, where Unity keeps the source's state.
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component n = (Component)c.MemberwiseClone();
				n.gameObject = copy;
				copy.components.Add(n);
			}
			copy.transform.position = position;
			return (T)(original is GameObject ? copy : (Object)copy.GetComponent(original.GetType()));
		}

		public static void Destroy (Object obj) {
			// Destroying a component removes nothing here, while Unity would remove it; only
			// GameObjects leave the scene.
			Scene.dead.Add(obj);
		}
	}

	public class GameObject : Object {
		public string name;
		public bool activeSelf = true;
		public Transform transform;
		public List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Scene.objects.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent (Type type) {
			return components.Find(type.IsInstanceOfType);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public static GameObject Find (string name) {
			return Scene.objects.Find(g => g.activeSelf && g.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }

		public Component GetComponent (Type type) {
			return gameObject.GetComponent(type);
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine (IEnumerator routine) {
			// Yielded values are ignored, so any wait lasts exactly one frame, unlike Unity.
			if (routine.MoveNext()) Scene.routines.Add(routine);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Scene.invokes.Add(new Scene.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}

		public static void print (object message) {
			Console.WriteLine(message);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 eulerAngles;

		public void Translate (Vector3 v) {
			N.Vector3 d = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), N.Quaternion.CreateFromYawPitchRoll(eulerAngles.y * Mathf.Deg2Rad, eulerAngles.x * Mathf.Deg2Rad, eulerAngles.z * Mathf.Deg2Rad));
			position = position + new Vector3(d.X, d.Y, d.Z);
		}

		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) / Mathf.Deg2Rad;
			float yaw = MathF.Atan2(d.x, d.z) / Mathf.Deg2Rad;
			eulerAngles = new Vector3((pitch + 360) % 360, (yaw + 360) % 360, 0);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

		public static float Distance (Vector3 a, Vector3 b) {
			return MathF.Sqrt((a - b).sqrMagnitude);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp(t, 0, 1);
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180;
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Sin (float f) { return MathF.Sin(f); }
		public static float Round (float f) { return MathF.Round(f); }
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static float value { get { return (float)generator.NextDouble(); } }
		public static int Range (int min, int max) { return generator.Next(min, max); }
		public static void InitState (int seed) { generator = new System.Random(seed); }
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	public static class Input {
		// The key held down, if any.
		public static string down;
		public static bool GetKey (string name) { return name == down; }
	}

	public static class Application {
		public static bool quit;
		public static void Quit () { quit = true; }
	}

	public static class RenderSettings {
		public static float fogDensity;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float pitch = 1;
		float loudness = 1;
		public bool isPlaying;
		// The time, in seconds of Time.time, at which the last Play begins to sound.
		public float playsAt;

		public float volume {
			get { return loudness; }
			set { loudness = Mathf.Clamp(value, 0, 1); }
		}

		public void Play (ulong delay) {
			isPlaying = true;
			playsAt = Time.time + delay / 44100f;
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			GameObject g = new GameObject("One shot audio");
			g.transform.position = position;
			AudioSource source = g.AddComponent<AudioSource>();
			source.clip = clip;
			// The one-shot object is never destroyed, whereas Unity removes it after the clip.
			source.Play(0);
		}
	}

	public class CharacterController : Component {
		public Vector3 velocity;
		public float height = 2;

		public void Move (Vector3 motion) {
			// There are no collisions: the move is always applied in full.
			transform.position = transform.position + motion;
			velocity = motion * (1 / Time.deltaTime);
		}
	}

	public class Camera : Component {
		public float fieldOfView = 60;
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Material : Object {
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public float GetFloat (string name) { return floats.GetValueOrDefault(name); }
		public void SetFloat (string name, float value) { floats[name] = value; }
	}

	// The engine's loop: the scene's objects and one call that runs a frame.
	public static class Scene {
		internal class Invoke {
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}

		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> dead = new List<Object>();
		internal static List<IEnumerator> routines = new List<IEnumerator>();
		internal static List<Invoke> invokes = new List<Invoke>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		public static void Clear () {
			objects.Clear(); dead.Clear(); routines.Clear(); invokes.Clear(); started.Clear();
			Time.time = 0; Time.deltaTime = 0; Input.down = null; Application.quit = false; RenderSettings.fogDensity = 0;
		}

		static void Call (MonoBehaviour b, string name) {
			b.GetType().GetMethod(name, Type.EmptyTypes)?.Invoke(b, null);
		}

		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			IEnumerator[] waiting = routines.ToArray();
			foreach (GameObject g in objects.ToArray()) {
				foreach (Component c in g.components.ToArray()) {
					if (!(c is MonoBehaviour b) || !g.activeSelf) continue;
					// Awake runs at the first frame together with Start, not at creation as in
					// Unity.
					if (started.Add(b)) {
						Call(b, "Awake");
						Call(b, "Start");
					}
					Call(b, "Update");
				}
			}
			foreach (IEnumerator r in waiting) {
				if (!r.MoveNext()) routines.Remove(r);
			}
			foreach (Invoke i in invokes.ToArray()) {
				if (i.owner.gameObject.activeSelf && objects.Contains(i.owner.gameObject) && Time.time >= i.next) {
					i.next += i.rate;
					Call(i.owner, i.method);
				}
			}
			foreach (Object o in dead) objects.Remove(o as GameObject);
			dead.Clear();
		}
	}
}
