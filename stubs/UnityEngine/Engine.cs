// Stand-in for the game engine (UnityEngine): the host-facing entry. A host program loads its
// scene through Load, sets input and runs frames with Step. It sends the lifecycle messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnMouseDown) by reflection, runs
// coroutines and destroys objects at the end of the frame, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static int loading, frame;
		static bool mouseWasDown;

		// Exceptions thrown by scripts: logged as errors and kept here, as the engine goes on.
		public static readonly List<Exception> errors = new List<Exception>();

		public static void Reset()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); errors.Clear();
			loading = frame = 0;
			mouseWasDown = false;
			Time.time = Time.deltaTime = 0; Time.timeScale = 1;
			Input.touchList.Clear(); Input.axes.Clear();
			Input.mousePosition = Vector3.zero; Input.mouseDown = false;
			PlayerPrefs.prefs.Clear(); Resources.loaded.Clear();
			AudioListener.volume = 1;
			Screen.width = 1024; Screen.height = 768; Screen.dpi = 96;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.internetReachability = NetworkReachability.NotReachable;
			Application.isQuitting = false; Application.loadedLevel = null;
		}

		// Builds a scene: components get Awake and OnEnable once the whole build has run, so the
		// host can set their inspector fields first.
		public static void Load(Action build)
		{
			loading++;
			try { build(); } finally { loading--; }
			foreach (GameObject go in objects.ToList()) foreach (Component c in go.components.ToList()) Refresh(c);
		}

		public static void Step(float dt)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live().Where(b => !b.started).ToList())
			{
				if (!b.live) continue;
				b.started = true;
				IEnumerator routine = Call(b, "Start") as IEnumerator;
				if (routine != null) StartCoroutine(b, routine, null);
			}
			if (Input.mouseDown && !mouseWasDown && Camera.main != null)
			{
				RaycastHit hit;
				if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) hit.collider.gameObject.SendMessage("OnMouseDown");
			}
			mouseWasDown = Input.mouseDown;
			// Only Start, Update and LateUpdate run each frame; this stub never sends FixedUpdate
			// or OnGUI, whereas Unity calls them on every enabled behaviour.
			foreach (MonoBehaviour b in Live().ToList()) if (b.live && b.started) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
				if (!c.done && c.resumeFrame <= frame && Time.time >= c.resumeTime && (c.waitFor == null || c.waitFor.done)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in Live().ToList()) if (b.live && b.started) Call(b, "LateUpdate");
			foreach (KeyValuePair<float, Object> d in destroyQueue.Where(d => d.Key <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				if (d.Value is GameObject) DestroyNow((GameObject)d.Value);
				else if (d.Value) DestroyComponent((Component)d.Value);
			}
		}

		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			Input.touchList.Clear();
			Input.touchList.Add(new Touch { position = position, phase = phase });
		}
		public static void ClearTouches() { Input.touchList.Clear(); }
		public static void SetMouse(Vector2 position, bool leftButtonDown) { Input.mousePosition = position; Input.mouseDown = leftButtonDown; }
		public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

		static IEnumerable<MonoBehaviour> Live() { return objects.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.live); }

		internal static void Change(GameObject go, Action change)
		{
			change();
			RefreshTree(go.transform);
		}
		static void RefreshTree(Transform t)
		{
			foreach (Component c in t.gameObject.components.ToList()) Refresh(c);
			foreach (Transform child in t.children.ToList()) RefreshTree(child);
		}

		internal static void Refresh(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || loading > 0) return;
			bool active = b.gameObject.activeInHierarchy;
			if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			bool live = b.gameObject.activeInHierarchy && b.enabled;
			if (live && !b.live) { b.live = true; Call(b, "OnEnable"); }
			else if (!live && b.live) { b.live = false; Call(b, "OnDisable"); }
			if (!b.gameObject.activeInHierarchy) foreach (Coroutine co in coroutines) if (co.owner == b) co.done = true;
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			// Destroying an object here sends each live script OnDisable but never OnDestroy,
			// unlike Unity, which also sends OnDestroy to every script of a destroyed object.
			foreach (Component c in go.components.ToList()) DestroyComponent(c);
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}
		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.live) { b.live = false; Call(b, "OnDisable"); }
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
			foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true;
		}

		internal static object Call(object target, string method, params object[] args)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
				if (m == null) continue;
				try { return m.Invoke(target, args); }
				catch (TargetInvocationException e) { Report(e.InnerException); return null; }
			}
			return null;
		}

		static void Report(Exception e)
		{
			errors.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { Report(e); c.done = true; return; }
			object y = c.routine.Current;
			c.resumeFrame = frame + 1;
			c.resumeTime = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
			c.waitFor = y as Coroutine;
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		// Copies an object tree with its components' field values, pointing references inside the
		// tree at the copies, as the engine's Instantiate does.
		internal static GameObject Clone(GameObject original, Action<GameObject> place = null)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy;
			loading++;
			try
			{
				copy = CopyTree(original, null, map);
				copy.name = original.name + "(Clone)";
				if (place != null) place(copy);
				foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is MonoBehaviour))
					foreach (FieldInfo f in Fields(pair.Value.GetType()))
					{
						object value = f.GetValue(pair.Value);
						Object target;
						if (value is Object && map.TryGetValue((Object)value, out target)) f.SetValue(pair.Value, target);
						Array array = value as Array;
						if (array != null)
							for (int i = 0; i < array.Length; i++)
								if (array.GetValue(i) is Object && map.TryGetValue((Object)array.GetValue(i), out target)) array.SetValue(target, i);
					}
			}
			finally { loading--; }
			Change(copy, () => {});
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, activeSelf = src.activeSelf };
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Skip(1))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				foreach (FieldInfo f in Fields(c.GetType()))
				{
					object value = f.GetValue(c);
					f.SetValue(copy, value is Array ? ((Array)value).Clone() : value);
				}
				if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				if (c is Renderer) ((Renderer)copy).ownsMaterial = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		// A script's saved fields (public or [SerializeField], of types the engine saves); every
		// instance field of the engine's own components.
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			bool script = typeof(MonoBehaviour).IsAssignableFrom(type);
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!script || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && Saved(f.FieldType)))
						yield return f;
		}

		static bool Saved(Type t)
		{
			// Unity also saves List<T> fields and fields of [Serializable] classes, and
			// deep-copies them on Instantiate. Here such script fields are not copied, so a clone
			// keeps the values its constructor and field initializers gave them.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsArray && Saved(t.GetElementType()));
		}

		// The serializer leaves no string or array of a script null.
		internal static void SerializerDefaults(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
				if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				string[] strings = f.GetValue(c) as string[];
				if (strings != null) for (int i = 0; i < strings.Length; i++) if (strings[i] == null) strings[i] = "";
			}
		}
	}
}
