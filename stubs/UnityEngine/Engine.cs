// Stand-in for the Unity engine (not Unity itself): the player loop that the host drives.
// The host registers each scene's builder under its name, loads the first one and calls Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 0.02f;
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Action<string> Output = Console.WriteLine;
		public static List<string> errors = new List<string>();
		public static string loadedLevel, pendingLevel;
		public static int frameCount;
		internal static List<GameObject> created = new List<GameObject>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building, makingAssets;

		/// Empties the engine: no objects, fresh time, input, prefs and random numbers.
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear(); created.Clear(); destroyQueue.Clear(); coroutines.Clear(); errors.Clear();
			scenes.Clear();
			loadedLevel = pendingLevel = null;
			frameCount = 0;
			Time.Reset(); Input.Reset(); GUI.Reset(); PlayerPrefs.Reset(); Physics.Reset();
			// Reseeding with 1 makes each reset draw the same numbers in the same order, unlike
			// Unity, whose generator starts from a seed that differs between runs.
			Random.rng = new System.Random(1);
			Application.Reset(); Screen.Reset(); AudioListener.volume = 1; AudioListener.pause = false;
		}

		public static void Print(string line) { if (Output != null) Output(line); }

		/// Objects made inside build() are assets (prefabs): never in the scene, never woken.
		public static T Asset<T>(Func<T> build)
		{
			bool was = makingAssets;
			makingAssets = true;
			try { return build(); } finally { makingAssets = was; }
		}

		/// Runs a scene builder as a scene load: every object is made, then all are woken.
		public static void Build(Action build)
		{
			bool was = building;
			building = true;
			int from = created.Count;
			try { build(); } finally { building = was; }
			var made = created.Skip(from).Where(g => !g.asset).ToList();
			foreach (GameObject go in made) foreach (Component c in go.components) Deserialize(c);
			Wake(made);
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			Adopt();
			return objects.Where(g => !g.destroyed).ToList();
		}

		static void Adopt()
		{
			if (created.Count == 0 || building) return;
			foreach (GameObject go in created) if (!go.asset && !go.destroyed) objects.Add(go);
			created.Clear();
		}

		internal static void Wake(IEnumerable<GameObject> gos)
		{
			if (building) return;
			Adopt();
			foreach (GameObject go in gos.ToList())
				foreach (Component c in go.components.ToList())
				{
					var mb = c as MonoBehaviour;
					if (mb == null || mb.awoken || !go.self || go.destroyed) continue;
					mb.awoken = true;
					Send(mb, "Awake");
					if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
				}
		}

		// --- messages -------------------------------------------------------------------------
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Find(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[key] = m;
		}

		public static bool Has(Component c, string name) { return Find(c.GetType(), name) != null; }

		/// Calls a script message as Unity does: any access level, an IEnumerator result runs as a
		/// coroutine, and an exception is printed and does not stop the loop.
		public static bool Send(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { Fail(c.GetType().Name + "." + name, e.InnerException); }
			return true;
		}

		public static void Fail(string where, Exception e)
		{
			string line = "Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim();
			errors.Add(line);
			Print(line);
		}

		/// The page's SendMessage: calls METHOD on every script of the named object.
		public static bool SendMessage(string objectName, string method, object arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) return false;
			bool any = false;
			foreach (Component c in go.components.ToList()) any |= c is MonoBehaviour && Send(c, method, arg);
			return any;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in SceneObjects())
				if (go.self)
					foreach (Component c in go.components.ToList())
					{
						var mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && mb.enabled && !mb.destroyed && !go.destroyed && go.self) yield return mb;
					}
		}

		static void Each(string name, bool started = true)
		{
			foreach (MonoBehaviour mb in Live().ToList())
				if ((!started || mb.started) && mb.enabled && mb.gameObject.self && !mb.destroyed) Send(mb, name);
		}

		static void RunStarts()
		{
			for (int guard = 0; guard < 10; guard++)
			{
				var todo = Live().Where(m => !m.started).ToList();
				if (todo.Count == 0) return;
				foreach (MonoBehaviour mb in todo) { mb.started = true; Send(mb, "Start"); }
			}
		}

		// --- the frame ------------------------------------------------------------------------
		public static void LoadFirst(string scene) { Application.LoadLevel(scene); LoadPending(); }

		public static void Frame()
		{
			frameCount++;
			Time.Advance();
			Input.BeginFrame();
			RunStarts();
			for (int i = Time.FixedSteps(); i > 0; i--)
			{
				Each("FixedUpdate");
				Physics.Step();
			}
			Each("Update");
			RunCoroutines();
			RunStarts();
			Each("LateUpdate");
			GUI.Frame(Live);
			Input.EndFrame();
			Screen.EndFrame();
			RunDestroys();
			LoadPending();
		}

		static void LoadPending()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			Action scene;
			if (!scenes.TryGetValue(name, out scene)) { pendingLevel = null; Print("LoadLevel: no scene named " + name); return; }
			foreach (GameObject go in SceneObjects()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
			loadedLevel = name;
			pendingLevel = null;
			Build(scene);
		}

		static void RunDestroys()
		{
			var due = destroyQueue.Where(p => p.Key <= Time.time).ToList();
			foreach (var p in due) { destroyQueue.Remove(p); DestroyNow(p.Value); }
			objects.RemoveAll(g => g.destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (GameObject g in go.Tree()) foreach (Component c in g.components) Kill(c);
				foreach (GameObject g in go.Tree()) g.destroyed = true;
				if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
				return;
			}
			var comp = obj as Component;
			if (comp != null) { Kill(comp); comp.gameObject.components.Remove(comp); return; }
			obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !c.destroyed)
			{
				if (mb.enabled && mb.gameObject.self) Send(mb, "OnDisable");
				Send(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// --- coroutines -----------------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			var co = new Coroutine { owner = owner, routine = e };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; coroutines.Remove(co); return; }
				co.wait = co.routine.Current;
				if (co.wait is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)co.wait).seconds;
			}
			catch (Exception e) { co.done = true; coroutines.Remove(co); Fail(co.owner.GetType().Name + " coroutine", e); }
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.owner.destroyed) { coroutines.Remove(co); continue; }
				if (!co.owner.gameObject.self || co.done) continue;
				if (co.wait is WaitForSeconds && Time.time < co.until) continue;
				if (co.wait is WWW && !((WWW)co.wait).isDone) continue;
				if (co.wait is Coroutine && !((Coroutine)co.wait).done) continue;
				Step(co);
			}
		}

		// --- the serializer -------------------------------------------------------------------
		/// As Unity's serializer does for scene objects and added components: null fields of
		/// [Serializable] classes, null elements of arrays of them and null strings are filled.
		internal static void Deserialize(object o, int depth = 0)
		{
			if (depth > 6) return;
			foreach (FieldInfo f in SerializedFields(o.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(o);
				if (t == typeof(string)) { if (v == null) f.SetValue(o, ""); }
				else if (t.IsArray)
				{
					var a = (Array)v;
					if (a == null) f.SetValue(o, a = Array.CreateInstance(t.GetElementType(), 0));
					if (Serial(t.GetElementType()))
						for (int i = 0; i < a.Length; i++)
						{
							if (a.GetValue(i) == null) a.SetValue(New(t.GetElementType()), i);
							Deserialize(a.GetValue(i), depth + 1);
						}
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (v == null) f.SetValue(o, Activator.CreateInstance(t));
				}
				else if (Serial(t))
				{
					if (v == null) f.SetValue(o, v = New(t));
					Deserialize(v, depth + 1);
				}
			}
		}

		// Public or [SerializeField] fields, not [NonSerialized] or readonly, declared by the game's classes.
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type k = type; k != typeof(object) && k.Assembly != typeof(Engine).Assembly; k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)) yield return f;
		}

		/// As Instantiate does: serialized fields are copied, arrays, lists and [Serializable] classes
		/// as new copies and engine objects by reference; fields of other types are left.
		internal static void CopySerialized(object from, object to, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				if (Copyable(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, depth));
		}

		static bool Copyable(Type t)
		{
			Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (e != null) return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Copyable(e);
			return Shared(t) || Serial(t);
		}

		// Values, engine objects and the stand-in's own classes (curves, styles) keep their reference.
		static bool Shared(Type t)
		{
			return t.IsValueType || t == typeof(string) || t.Assembly == typeof(Engine).Assembly || typeof(Object).IsAssignableFrom(t);
		}

		static object Copy(object v, Type t, int depth)
		{
			if (v == null || Shared(t)) return v;
			if (depth > 6) return null;
			if (t.IsArray)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), t.GetElementType(), depth + 1), i);
				return a;
			}
			if (t.IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) l.Add(Copy(x, t.GetGenericArguments()[0], depth + 1));
				return l;
			}
			object n = New(t);
			CopySerialized(v, n, depth + 1);
			return n;
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		static bool Serial(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && t.IsSerializable
				&& !t.IsArray && !t.IsAbstract && !(t.Namespace ?? "").StartsWith("System");
		}

		/// After Instantiate: references into the copied hierarchy point at the copies.
		internal static void Remap(Object o, Dictionary<Object, Object> map)
		{
			if (!(o is Component)) return;
			for (Type t = o.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.DeclaringType.Assembly == typeof(Engine).Assembly) continue;
					object v = f.GetValue(o);
					Object to;
					if (v is Object && map.TryGetValue((Object)v, out to)) f.SetValue(o, to);
					else if (v is Object[] && f.FieldType.GetElementType() != null)
					{
						var a = (Object[])v;
						for (int i = 0; i < a.Length; i++) if (a[i] != null && map.TryGetValue(a[i], out to)) a[i] = to;
					}
				}
		}
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal bool done;
	}
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
