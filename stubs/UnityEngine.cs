// Stand-in for the Unity engine: not a rebuild, only the calls the game's scripts make and the
// lifecycle they rely on (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, coroutines, invokes,
// scene loading). Host is what the start (example/) needs to play Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Num = System.Numerics;

namespace UnityEngine {

	public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

	public enum KeyCode { None, Escape }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y){ this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Unlike Unity's Vector3.Lerp, which clamps t to the range 0 to 1, this stub extrapolates
		/// when t is outside that range.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){ return a + (b - a) * t; }
		public override string ToString(){ return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
		internal Num.Vector3 N { get { return new Num.Vector3(x, y, z); } }
		internal static Vector3 From(Num.Vector3 v){ return new Vector3(v.X, v.Y, v.Z); }
	}

	public static class Time {
		public static float timeScale = 1.0f;
		public static float deltaTime = Host.frameTime;
		public static float time;
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max){ return random.Next(min, max); }
		/// <summary>
		/// Here max is never returned, because NextDouble is always below 1; Unity's float Range
		/// can return max.
		/// </summary>
		public static float Range(float min, float max){ return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Input {
		internal static KeyCode pressed = KeyCode.None;
		public static bool GetKeyDown(KeyCode key){ return key == pressed; }
	}

	public static class Debug {
		public static void Log(object message){ Console.WriteLine(message); }
	}

	public static class Resources {
		/// <summary>
		/// Does nothing in this stub; Unity frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets(){ }
	}

	public static class Application {
		/// <summary>
		/// Settable here so Program can choose Android; in Unity, Application.platform is
		/// read-only.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static void LoadLevel(string name){ Host.pendingLevel = name; }
	}

	/// <summary>
	/// Ints and strings in one file; each Set writes it, so values last from one run to the next.
	/// The folder is PLAYERPREFS_DIR, else the user's local data folder.
	/// </summary>
	public static class PlayerPrefs {
		static string folder = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HuntingGame");
		static Dictionary<string, string> values;

		public static string Folder {
			get { return folder; }
			set { folder = value; values = null; }
		}
		static string FilePath { get { return Path.Combine(folder, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if(values == null){
					values = new Dictionary<string, string>();
					if(File.Exists(FilePath)){
						foreach(string line in File.ReadAllLines(FilePath)){
							int tab = line.IndexOf('\t');
							values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key){
			string value;
			return Values.TryGetValue(key, out value) ? int.Parse(value) : 0;
		}
		public static string GetString(string key){
			string value;
			return Values.TryGetValue(key, out value) ? value : string.Empty;
		}
		public static void SetInt(string key, int value){ SetString(key, value.ToString()); }
		/// <summary>
		/// Every Set rewrites the whole file here. Unity keeps changes in memory and writes them on
		/// PlayerPrefs.Save or when the application quits.
		/// </summary>
		public static void SetString(string key, string value){
			Values[key] = value;
			Directory.CreateDirectory(folder);
			File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "\t" + pair.Value));
		}
	}

	public class Object {
		internal bool destroyed;
		public string name { get; set; }

		static bool Alive(Object o){ return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b){
			if(!Alive(a) || !Alive(b))
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b){ return !(a == b); }
		public override bool Equals(object other){ return ReferenceEquals(this, other); }
		public override int GetHashCode(){ return base.GetHashCode(); }

		public static T FindObjectOfType<T>() where T : Component { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Component {
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		/// <summary>
		/// Copies the object's whole hierarchy; references to objects inside it point at their copies.
		/// </summary>
		public static Object Instantiate(Object original){
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach(var pair in map){
				if(pair.Key is Behaviour)
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			if(copy.activeInHierarchy)
				copy.ActivateHierarchy(true);
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map){
			var copy = new GameObject(source.name);
			copy.active = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			// Components other than Behaviours, apart from the Transform handled above, come out
			// with default values here; Unity copies every component's serialized data.
			foreach(Component component in source.components.Skip(1)){
				var clone = (Component)Activator.CreateInstance(component.GetType());
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[component] = clone;
			}
			foreach(Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		// Copies the public fields, as Unity copies the serialized ones.
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map){
			((Behaviour)copy).enabled = ((Behaviour)source).enabled;
			foreach(FieldInfo field in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)){
				object value = field.GetValue(source);
				Array array = value as Array;
				// Arrays of non-Object elements, and lists, end up shared between the original and
				// the copy here; Unity's serialization gives the copy its own.
				if(array != null && value is Object[]){
					array = (Array)array.Clone();
					for(int i = 0; i < array.Length; i++)
						array.SetValue(Remap(array.GetValue(i), map), i);
					value = array;
				}
				field.SetValue(copy, Remap(value, map));
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map){
			Object found;
			Object key = value as Object;
			if(!ReferenceEquals(key, null) && map.TryGetValue(key, out found))
				return found;
			return value;
		}

		/// <summary>
		/// Destruction happens at once here, with OnDisable and OnDestroy running before Destroy
		/// returns; Unity delays destruction until after the current frame's updates.
		/// </summary>
		public static void Destroy(Object target){
			if(!Alive(target))
				return;
			GameObject go = target as GameObject;
			if(go != null){
				foreach(Transform child in go.transform.children.ToArray())
					Destroy(child.gameObject);
				bool wasActive = go.activeInHierarchy;
				go.destroyed = true;
				foreach(Component component in go.components.ToArray())
					component.Remove(wasActive);
				go.transform.parent = null;
				Host.objects.Remove(go);
			}
			else {
				Component component = (Component)target;
				component.Remove(component.gameObject.activeInHierarchy);
				component.gameObject.components.Remove(component);
			}
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;

		public GameObject(string name){
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value){
			if(value == active)
				return;
			bool was = activeInHierarchy;
			active = value;
			if(was != activeInHierarchy)
				ActivateHierarchy(!was);
		}

		// Runs Awake and OnEnable, or OnDisable, through the part of the hierarchy that follows.
		internal void ActivateHierarchy(bool nowActive){
			if(Host.loading || active != nowActive)
				return;
			foreach(Behaviour behaviour in components.OfType<Behaviour>().ToArray())
				behaviour.Activate(nowActive);
			foreach(Transform child in transform.children.ToArray())
				child.gameObject.ActivateHierarchy(nowActive);
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Behaviour behaviour = component as Behaviour;
			if(behaviour != null && activeInHierarchy && !Host.loading)
				behaviour.Activate(true);
			return component;
		}

		/// <summary>
		/// A name with no matching method does nothing here; by default, Unity's SendMessage logs
		/// an error when no receiver is found.
		/// </summary>
		public void SendMessage(string methodName){
			foreach(Behaviour behaviour in components.OfType<Behaviour>().ToArray())
				behaviour.Call(methodName);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		internal virtual void Remove(bool wasActive){ destroyed = true; }
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localEulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if(parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null)
					value.children.Add(this);
				position = world;
			}
		}
		public Transform root { get { return parent == null ? this : parent.root; } }
		public Transform GetChild(int index){ return children[index]; }

		internal Num.Quaternion rotation {
			get {
				const float toRadians = (float)(Math.PI / 180.0);
				var local = Num.Quaternion.CreateFromYawPitchRoll(localEulerAngles.y * toRadians, localEulerAngles.x * toRadians, localEulerAngles.z * toRadians);
				return parent == null ? local : parent.rotation * local;
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set {
				localPosition = parent == null ? value
					: Vector3.From(Num.Vector3.Transform((value - parent.position).N, Num.Quaternion.Inverse(parent.rotation)));
			}
		}

		public Vector3 TransformPoint(Vector3 point){
			return position + Vector3.From(Num.Vector3.Transform(point.N, rotation));
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		internal bool awoken, started;
		List<IEnumerator> coroutines = new List<IEnumerator>();
		List<Invoke> invokes = new List<Invoke>();
		class Invoke { public string method; public float next, repeat; }
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public bool enabled {
			get { return isEnabled; }
			set {
				if(value == isEnabled)
					return;
				isEnabled = value;
				if(awoken && gameObject.activeInHierarchy)
					Call(value ? "OnEnable" : "OnDisable");
			}
		}

		internal void Call(string methodName){
			string key = GetType().FullName + "." + methodName;
			MethodInfo method;
			if(!methods.TryGetValue(key, out method)){
				method = null;
				for(Type type = GetType(); method == null && type != null; type = type.BaseType)
					method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = method;
			}
			if(method != null){
				try {
					method.Invoke(this, null);
				}
				catch(TargetInvocationException e){
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		internal void Activate(bool nowActive){
			if(nowActive){
				if(!awoken){
					awoken = true;
					Call("Awake");
				}
				if(isEnabled)
					Call("OnEnable");
			}
			else {
				if(isEnabled && awoken)
					Call("OnDisable");
				coroutines.Clear();
			}
		}

		internal override void Remove(bool wasActive){
			if(destroyed)
				return;
			if(wasActive)
				Activate(false);
			destroyed = true;
			if(awoken)
				Call("OnDestroy");
		}

		/// <summary>
		/// One frame: Start before the first Update, then Update, coroutines and invokes.
		/// </summary>
		internal void Tick(){
			if(isEnabled && !started){
				started = true;
				Call("Start");
			}
			if(isEnabled && !destroyed)
				Call("Update");
			foreach(IEnumerator routine in coroutines.ToArray()){
				if(destroyed || !gameObject.activeInHierarchy)
					return;
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				if(wait != null && Time.time < wait.until)
					continue;
				coroutines.Remove(routine);
				StartCoroutine(routine);
			}
			foreach(Invoke invoke in invokes.ToArray()){
				if(invokes.Contains(invoke) && Time.time >= invoke.next){
					invoke.next += invoke.repeat;
					Call(invoke.method);
				}
			}
		}

		public void StartCoroutine(IEnumerator routine){
			if(routine.MoveNext())
				coroutines.Add(routine);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate){
			invokes.Add(new Invoke { method = methodName, next = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke(){ invokes.Clear(); }

		public static void print(object message){ Debug.Log(message); }
	}

	public class MonoBehaviour : Behaviour { }

	public class Camera : Behaviour {
		/// <summary>
		/// Any camera on an active object counts here; Unity's Camera.main is the first enabled
		/// camera tagged "MainCamera".
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
	}

	public class WaitForSeconds {
		internal float until;
		public WaitForSeconds(float seconds){ until = Time.time + seconds; }
	}

	public class AudioClip : Object {
		public AudioClip(string name){ this.name = name; }
	}

	/// <summary>
	/// The audio device's stand-in: a sound that plays prints its clip's name.
	/// </summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public void Play(){ Debug.Log("sound: " + clip.name + (loop ? " (loop)" : string.Empty)); }
		public void PlayOneShot(AudioClip sound){ Debug.Log("sound: " + sound.name); }
	}

	/// <summary>
	/// What the host needs and Unity has no public call for: the scenes' builders, frames, keys.
	/// </summary>
	public static class Host {
		public static float frameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		internal static string pendingLevel;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static void AddScene(string name, Action build){ scenes[name] = build; }

		/// <summary>
		/// Replaces the whole scene: its objects are all made, then Awake and OnEnable run on the
		/// active ones, and one frame runs.
		/// </summary>
		public static void LoadLevel(string name){
			pendingLevel = null;
			foreach(GameObject go in objects.Where(g => g.transform.parent == null).ToArray())
				Object.Destroy(go);
			objects.Clear();
			loading = true;
			scenes[name]();
			loading = false;
			Application.loadedLevelName = name;
			foreach(GameObject go in objects.Where(g => g.transform.parent == null && g.activeSelf).ToArray())
				go.ActivateHierarchy(true);
			Frame();
		}

		/// <summary>
		/// A click, a shot or a message: the call, then the scene it loaded.
		/// </summary>
		public static void Click(Action action){
			action();
			if(pendingLevel != null)
				LoadLevel(pendingLevel);
		}

		public static void Run(float seconds){
			for(float t = 0; t < seconds - 0.0001f; t += frameTime)
				Frame();
		}

		public static void PressKey(KeyCode key){
			Input.pressed = key;
			Frame();
		}

		static void Frame(){
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach(Behaviour behaviour in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToArray()){
				if(!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
					behaviour.Tick();
			}
			Input.pressed = KeyCode.None;
			if(pendingLevel != null)
				LoadLevel(pendingLevel);
		}
	}
}
